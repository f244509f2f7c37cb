/*
 * Defines request bags for Soldevo: changing a clinic's or a responsible's password, each naming
 * the account by id with the old and new password, creating a collect request for a clinic with
 * requester name and observation, and filtering medical reports. Every setter goes through the
 * inherited Set helper with its backing field.
 */
namespace FenroRio.Core.Data.Commands.Custom.Soldevo
{
	public class SoldevoClinicPasswordCommand : ObservableModel
	{
		string _clinicId; public string ClinicId { get => _clinicId; set => Set(ref _clinicId, value); }
		string _newPassword; public string NewPassword { get => _newPassword; set => Set(ref _newPassword, value); }
		string _oldPassword; public string OldPassword { get => _oldPassword; set => Set(ref _oldPassword, value); }
	}

	public class SoldevoCollectCreateCommand : ObservableModel
	{
		string _requesterName; public string RequesterName { get => _requesterName; set => Set(ref _requesterName, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		string _clinicId; public string ClinicId { get => _clinicId; set => Set(ref _clinicId, value); }
	}

	/// <summary>
	/// Amount and Start are ints defaulting to 0; PetName and ResponsibleName are text filters
	/// carried alongside TargetId.
	/// </summary>
	public class SoldevoMedicalReportFilterCommand : ObservableModel
	{
		string _targetId; public string TargetId { get => _targetId; set => Set(ref _targetId, value); }
		int _amount; public int Amount { get => _amount; set => Set(ref _amount, value); }
		int _start; public int Start { get => _start; set => Set(ref _start, value); }
		string _petName; public string PetName { get => _petName; set => Set(ref _petName, value); }
		string _responsibleName; public string ResponsibleName { get => _responsibleName; set => Set(ref _responsibleName, value); }
	}

	/// <summary>
	/// Same shape as SoldevoClinicPasswordCommand, keyed by ResponsibleId instead of ClinicId.
	/// </summary>
	public class SoldevoResponsiblePasswordCommand : ObservableModel
	{
		string _responsibleId; public string ResponsibleId { get => _responsibleId; set => Set(ref _responsibleId, value); }
		string _newPassword; public string NewPassword { get => _newPassword; set => Set(ref _newPassword, value); }
		string _oldPassword; public string OldPassword { get => _oldPassword; set => Set(ref _oldPassword, value); }
	}
}
