namespace FenroRio.ViewModels
{
    /// <summary>
    /// The action to take when leaving the financial request screen.
    /// </summary>
    public enum FinancialRequestTypeNavigate
    {
        NavigateToPayment,
        CloseFinancialRequest,
        SendWhatsApp,
        TrackOrder,
        WhatsApp = SendWhatsApp,
        OrderByWhatsApp = SendWhatsApp,
        Done = SendWhatsApp,
        Normal = CloseFinancialRequest,
        Order = CloseFinancialRequest,
        Bookings = CloseFinancialRequest,
        Creation = CloseFinancialRequest,
        Default = CloseFinancialRequest
    }
}
