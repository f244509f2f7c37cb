/*
 * Login result that pairs an authentication flag with the SoldevoClinic model from the Soldevo
 * services namespace.
 */
using FenroRio.Services.Custom.Soldevo.Models;

namespace FenroRio.Core.Data.DataModels
{
	public class SoldevoResponseLogin : ObservableModel
	{
		bool _authenticated; public bool Authenticated { get => _authenticated; set => Set(ref _authenticated, value); }
		SoldevoClinic _clinic; public SoldevoClinic Clinic { get => _clinic; set => Set(ref _clinic, value); }
	}
}
