/*
 * Carries username, password and company for logging in; CompanyLogon has one member, Soldevo,
 * which is also Company's default.
 */
namespace FenroRio.Core.Data.Commands.Login
{
	public class LoginCommand : ObservableModel
	{
		public enum CompanyLogon
		{
			Soldevo
		}
		string _username; public string Username { get => _username; set => Set(ref _username, value); }
		string _password; public string Password { get => _password; set => Set(ref _password, value); }
		LoginCommand.CompanyLogon _company; public LoginCommand.CompanyLogon Company { get => _company; set => Set(ref _company, value); }
	}
}
