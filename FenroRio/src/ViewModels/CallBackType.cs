/*
 * Callback kinds; connectivity is the only one defined.
 */
namespace FenroRio.ViewModels
{
    public enum CallBackType
    {
        Connectivity
    }
}
