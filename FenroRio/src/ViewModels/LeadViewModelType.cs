/*
 * Two values only: ConfirmLeadWhatsApp equals SendWhatsApp, and CaptureLead equals Default.
 */
namespace FenroRio.ViewModels
{
    public enum LeadViewModelType
    {
        Default,
        SendWhatsApp,
        ConfirmLeadWhatsApp = SendWhatsApp,
        CaptureLead = Default
    }
}
