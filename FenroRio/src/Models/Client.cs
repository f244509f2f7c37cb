/*
 * Name, email and image URL of a client, on an MvvmLight ObservableObject base.
 */
using GalaSoft.MvvmLight;

namespace FenroRio.Models
{
    public class Client : ObservableObject
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string ImageUrl { get; set; }
    }
}
