/*
 * Solicitations carry a nested status enum. A refund solicitation refers to a financial request by
 * both object and id, and has a description, a status and a comment.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class RefundSolicitation : Solicitation
	{
		FinancialRequest _financialRequest; public FinancialRequest FinancialRequest { get => _financialRequest; set => Set(ref _financialRequest, value); }
		string _financialRequestId; public string FinancialRequestId { get => _financialRequestId; set => Set(ref _financialRequestId, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		Solicitation.SolicitationStatus _status; public Solicitation.SolicitationStatus Status { get => _status; set => Set(ref _status, value); }
		string _comment; public string Comment { get => _comment; set => Set(ref _comment, value); }
	}

	public class Solicitation : EntityBaseExtended
	{
		public enum SolicitationStatus
		{
			/// <summary>
			/// Solicitado is the first member, so a new RefundSolicitation starts with that status.
			/// </summary>
			Solicitado, Approved, Refused
		}
	}
}
