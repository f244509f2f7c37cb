/*
 * Kinds of shared auxiliary content: more, store, WhatsApp, or the user's bookings and orders.
 */
namespace FenroRio.ViewModels
{
    public enum SharedAuxType
    {
        More,
        Store,
        WhatsApp,
        BookingApplicationUser,
        SalesOrderApplicationUser
    }
}
