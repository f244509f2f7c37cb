/*
 * Defines refund solicitation requests: creating one for a user and financial request in a store,
 * and updating an existing one's description and status by Id. Status uses the type nested in
 * DataModels.Solicitation and takes its default when not set.
 */
namespace FenroRio.Core.Data.Commands.Solicitation
{
	public class RefundSolicitationCreateCommand : ObservableModel
	{
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _financialRequestId; public string FinancialRequestId { get => _financialRequestId; set => Set(ref _financialRequestId, value); }
		DataModels.Solicitation.SolicitationStatus _status; public DataModels.Solicitation.SolicitationStatus Status { get => _status; set => Set(ref _status, value); }
	}

	/// <summary>
	/// The update cannot change the user, store or financial request.
	/// </summary>
	public class RefundSolicitationUpdateCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		DataModels.Solicitation.SolicitationStatus _status; public DataModels.Solicitation.SolicitationStatus Status { get => _status; set => Set(ref _status, value); }
	}
}
