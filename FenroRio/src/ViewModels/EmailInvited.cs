/*
 * Holds one email address as a plain settable value.
 */
namespace FenroRio.ViewModels
{
    public class EmailInvited
    {
        public string Email { get; set; }
    }
}
