/*
 * Models a customer stored per data store, with name, contact, document and image; FullName is
 * built from the first and last names on read and left out of JSON.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Customer : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _firstName; public string FirstName { get => _firstName; set => Set(ref _firstName, value); }
		string _lastName; public string LastName { get => _lastName; set => Set(ref _lastName, value); }
		[JsonIgnore] public string FullName => Text.Join(" ", FirstName, LastName);
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		string _identityDocument; public string IdentityDocument { get => _identityDocument; set => Set(ref _identityDocument, value); }
		/// <summary>
		/// Phone and Address start as empty objects, so their fields can be set directly on a new
		/// customer. Edited is a plain flag with no logic attached in this class.
		/// </summary>
		PhoneComplex _phone = new PhoneComplex(); public PhoneComplex Phone { get => _phone; set => Set(ref _phone, value); }
		AddressComplex _address = new AddressComplex(); public AddressComplex Address { get => _address; set => Set(ref _address, value); }
		bool _edited; public bool Edited { get => _edited; set => Set(ref _edited, value); }
		string _imageUri; public string ImageUri { get => _imageUri; set => Set(ref _imageUri, value); }
	}
}
