/*
 * DocumentIdentity holds a CPF string. Person holds first and last names and an email, and
 * FullName joins the two names with a space through Text.Join and is never serialized.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class DocumentIdentity : ObservableModel
	{
		string _cpf; public string Cpf { get => _cpf; set => Set(ref _cpf, value); }
	}

	public class Person : EntityBaseExtended
	{
		string _firstName; public string FirstName { get => _firstName; set => Set(ref _firstName, value); }
		string _lastName; public string LastName { get => _lastName; set => Set(ref _lastName, value); }
		[JsonIgnore] public string FullName => Text.Join(" ", FirstName, LastName);
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
	}
}
