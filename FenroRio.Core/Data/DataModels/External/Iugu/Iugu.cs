/*
 * Observable records for Iugu invoice and line-item data; the invoice due date, total and status
 * are kept as raw strings.
 */
namespace FenroRio.Core.Data.DataModels.External.Iugu
{
	public class IuguInvoice : ObservableModel
	{
		string _secureUrl; public string SecureUrl { get => _secureUrl; set => Set(ref _secureUrl, value); }
		string _dueDate; public string DueDate { get => _dueDate; set => Set(ref _dueDate, value); }
		string _total; public string Total { get => _total; set => Set(ref _total, value); }
		/// <summary>
		/// FinancialRequestFinancialStatus reads this value and compares it to paid and pending,
		/// ignoring case.
		/// </summary>
		string _status; public string Status { get => _status; set => Set(ref _status, value); }
	}

	public class IuguItemModel : ObservableModel
	{
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		int _quantity; public int Quantity { get => _quantity; set => Set(ref _quantity, value); }
		/// <summary>
		/// Holds whole cents. ToIuguItem fills it, so 19.99 becomes 1999.
		/// </summary>
		int _priceCents; public int PriceCents { get => _priceCents; set => Set(ref _priceCents, value); }
	}
}
