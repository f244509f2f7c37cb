/*
 * Holds the shapes for an exchange with an Evrodex service. Credentials go out in
 * EvrodexParammeters, and the reply comes back in ResponseEvrodex with a URL, an error message and
 * a list of menu entries.
 */
using System.Collections.Generic;

namespace FenroRio.Core.Data.DataModels
{
	public class EvrodexMenuItens : ObservableModel
	{
		int _initialModule; public int InitialModule { get => _initialModule; set => Set(ref _initialModule, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
		string _url; public string Url { get => _url; set => Set(ref _url, value); }
		string _iconSource; public string IconSource { get => _iconSource; set => Set(ref _iconSource, value); }
	}

	public class EvrodexParammeters : ObservableModel
	{
		/// <summary>
		/// The parameterless constructor lets serializers create an empty instance. The second
		/// constructor fills both credentials in one step.
		/// </summary>
		public EvrodexParammeters() { }
		public EvrodexParammeters(string username, string password) { Username = username; Password = password; }
		string _username; public string Username { get => _username; set => Set(ref _username, value); }
		string _password; public string Password { get => _password; set => Set(ref _password, value); }
	}

	public class ResponseEvrodex : ObservableModel
	{
		/// <summary>
		/// Authenticated is an int rather than a bool, and nothing here defines its values.
		/// </summary>
		int _authenticated; public int Authenticated { get => _authenticated; set => Set(ref _authenticated, value); }
		string _url; public string Url { get => _url; set => Set(ref _url, value); }
		/// <summary>
		/// ListMenu has no initial value, so it stays null until it is assigned or deserialized.
		/// </summary>
		List<EvrodexMenuItens> _listMenu; public List<EvrodexMenuItens> ListMenu { get => _listMenu; set => Set(ref _listMenu, value); }
		string _errorMessage; public string ErrorMessage { get => _errorMessage; set => Set(ref _errorMessage, value); }
	}
}
