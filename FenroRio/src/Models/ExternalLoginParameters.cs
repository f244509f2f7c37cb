/*
 * Labels for the username and password entries of an external login, the keyboard to use, and an
 * enum naming the two entry kinds.
 */
using Xamarin.Forms;

namespace FenroRio.Models
{
    public class ExternalLoginParameters
    {
        public string UsernameDescription { get; set; }
        public string PasswordDescription { get; set; }

        public Keyboard KeyboardType { get; set; }

        public enum ExternalLoginEntryType
        {
            username,
            password
        }
    }
}
