/*
 * Holds the two strings for an SMS number verification request: company identity and destination
 * number.
 */
namespace FenroRio.Core.Data.Commands.ExternalDependence.Twilio
{
	public class CreateTwilioVerifyNumberSMSCommand : ObservableModel
	{
		string _identityCompany; public string IdentityCompany { get => _identityCompany; set => Set(ref _identityCompany, value); }
		string _toNumber; public string ToNumber { get => _toNumber; set => Set(ref _toNumber, value); }
	}
}
