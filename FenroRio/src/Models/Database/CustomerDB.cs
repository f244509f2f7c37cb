/*
 * SQLite row for a customer, keyed by the Id inherited from EntityBaseDB. It holds identity
 * document, phone, address, name, email, image and city fields, an Edited flag and a DataStoreId.
 */
namespace FenroRio.Models.Database
{
    public class CustomerDB : EntityBaseDB
    {
        public string IdentityDocument { get; set; }
        public string PhoneNumber { get; set; }
        public string FullAddress { get; set; }
        public bool Edited { get; set; }
        public string DataStoreId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string FullName { get; set; }

        public string Email { get; set; }

        public string ImageUri { get; set; }

        public string City { get; set; }
    }
}
