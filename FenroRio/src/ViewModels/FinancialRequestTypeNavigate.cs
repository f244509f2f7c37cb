/*
 * Only four distinct values exist, from 0 to 3; every other name is an alias. Example: Done,
 * WhatsApp and OrderByWhatsApp all equal SendWhatsApp, so a switch cannot treat them as separate
 * cases.
 */
namespace FenroRio.ViewModels
{
    public enum FinancialRequestTypeNavigate
    {
        NavigateToPayment,
        CloseFinancialRequest,
        SendWhatsApp,
        TrackOrder,
        WhatsApp = SendWhatsApp,
        OrderByWhatsApp = SendWhatsApp,
        Done = SendWhatsApp,
        Normal = NavigateToPayment,
        Bookings = NavigateToPayment,
        Creation = NavigateToPayment,
        Default = NavigateToPayment,
        Order = CloseFinancialRequest
    }
}
