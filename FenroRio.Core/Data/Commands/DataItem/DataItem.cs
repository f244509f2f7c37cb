/*
 * Defines request bags around data items: attaching a media resource by URI, registering a lead
 * from an interested user for an item, and linking a user to a data item with a relation type.
 * Status and RelationType use types nested in DataItemUser, so both commands depend on that
 * model's definitions.
 */
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Core.Data.Commands.DataItem
{
	/// <summary>
	/// SpecialMediaType and DataItemMediaType are separate classifications carried side by side
	/// with the resource URI.
	/// </summary>
	public class CreateDataItemMediaCommand : ObservableModel
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _resourceUri; public string ResourceUri { get => _resourceUri; set => Set(ref _resourceUri, value); }
		SpecialMedia _specialMediaType; public SpecialMedia SpecialMediaType { get => _specialMediaType; set => Set(ref _specialMediaType, value); }
		DataItemMediaType _dataItemMediaType; public DataItemMediaType DataItemMediaType { get => _dataItemMediaType; set => Set(ref _dataItemMediaType, value); }
	}

	/// <summary>
	/// The interested user is given twice, as an application id and an application user id; Status
	/// takes the default of DataItemUser.Status when not set.
	/// </summary>
	public class CreateLeadCommand : ObservableModel
	{
		string _interestedItemId; public string InterestedItemId { get => _interestedItemId; set => Set(ref _interestedItemId, value); }
		string _interestedUserApplicationId; public string InterestedUserApplicationId { get => _interestedUserApplicationId; set => Set(ref _interestedUserApplicationId, value); }
		string _interestedUserApplicationUserId; public string InterestedUserApplicationUserId { get => _interestedUserApplicationUserId; set => Set(ref _interestedUserApplicationUserId, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		DataItemUser.Status _status; public DataItemUser.Status Status { get => _status; set => Set(ref _status, value); }
	}

	public class DataItemUserCreateCommand : ObservableModel
	{
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		DataItemUser.DataItemUserType _relationType; public DataItemUser.DataItemUserType RelationType { get => _relationType; set => Set(ref _relationType, value); }
	}
}
