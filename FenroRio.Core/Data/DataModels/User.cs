/*
 * Two small observable value holders: one pairs an application id with the user's id inside that
 * application, the other ties a client type to that creator information.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class CreatedByApplicationInfo : ObservableModel
	{
		string _applicationId; public string ApplicationId { get => _applicationId; set => Set(ref _applicationId, value); }
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
	}

	public class UserReference : ObservableModel
	{
		UserReferenceType _clientType; public UserReferenceType ClientType { get => _clientType; set => Set(ref _clientType, value); }
		CreatedByApplicationInfo _userApplicationInfo; public CreatedByApplicationInfo UserApplicationInfo { get => _userApplicationInfo; set => Set(ref _userApplicationInfo, value); }
	}
}
