/*
 * Models sales requests, their items, the financial documents and invoices attached to them, and
 * the payer data used for billing. Totals are derived on each read: item prices times quantities
 * are summed, the percentage discount from DiscountInRequest is taken off that sum, and the
 * delivery price is added. Payment state comes from walking FinancialDocuments to their invoices
 * and on to the Iugu invoice Status strings, which FinancialRequestFinancialStatus reduces to a
 * paid, pending or unpaid label. JsonIgnore properties are computed on read and left out of
 * Newtonsoft serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using FenroRio.Core.Data.DataModels.External.Iugu;

namespace FenroRio.Core.Data.DataModels
{
	public class DataStoreFinancialParameters : ObservableModel
	{
		int _maxDaysToRefund; public int MaxDaysToRefund { get => _maxDaysToRefund; set => Set(ref _maxDaysToRefund, value); }
	}

	/// <summary>
	/// Groups invoices under one document number. FinancialStatusPresentation skips documents whose
	/// FinancialInvoices list is null.
	/// </summary>
	public class FinancialDocument : EntityBaseExtended
	{
		List<FinancialInvoice> _financialInvoices; public List<FinancialInvoice> FinancialInvoices { get => _financialInvoices; set => Set(ref _financialInvoices, value); }
		FinancialDocumentNumber _documentNumber; public FinancialDocumentNumber DocumentNumber { get => _documentNumber; set => Set(ref _documentNumber, value); }
	}

	public class FinancialDocumentNumber : ObservableModel
	{
		string _numberAndSeriePresentation; public string NumberAndSeriePresentation { get => _numberAndSeriePresentation; set => Set(ref _numberAndSeriePresentation, value); }
	}

	public class FinancialInvoice : EntityBaseExtended
	{
		string _installmentNumber; public string InstallmentNumber { get => _installmentNumber; set => Set(ref _installmentNumber, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _interactionsByExternalModel; public string InteractionsByExternalModel { get => _interactionsByExternalModel; set => Set(ref _interactionsByExternalModel, value); }
		/// <summary>
		/// Start of the ExternalModel.Iugu.Invoice.Status path that FinancialStatusPresentation
		/// follows. Any null link along that path drops the invoice from the status.
		/// </summary>
		FinancialInvoiceExternalModel _externalModel; public FinancialInvoiceExternalModel ExternalModel { get => _externalModel; set => Set(ref _externalModel, value); }
	}

	public class FinancialInvoiceExternalModel : ObservableModel
	{
		FinancialInvoiceIuguInfo _iugu; public FinancialInvoiceIuguInfo Iugu { get => _iugu; set => Set(ref _iugu, value); }
	}

	public class FinancialInvoiceIuguInfo : ObservableModel
	{
		IuguInvoice _invoice; public IuguInvoice Invoice { get => _invoice; set => Set(ref _invoice, value); }
	}

	public class FinancialRequest : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		FinancialRequestStatus _status; public FinancialRequestStatus Status { get => _status; set => Set(ref _status, value); }
		/// <summary>
		/// Starts as an empty list, so TotalItemsWithDiscount sums to zero. If the list is set to
		/// null, that total also falls back to zero.
		/// </summary>
		List<FinancialRequestItem> _items = new List<FinancialRequestItem>(); public List<FinancialRequestItem> Items { get => _items; set => Set(ref _items, value); }
		decimal _deliveryPrice; public decimal DeliveryPrice { get => _deliveryPrice; set => Set(ref _deliveryPrice, value); }
		/// <summary>
		/// Starts as an empty discount, so DiscountInPercent is zero until one is set.
		/// </summary>
		FinancialRequestDiscount _discountInRequest = new FinancialRequestDiscount(); public FinancialRequestDiscount DiscountInRequest { get => _discountInRequest; set => Set(ref _discountInRequest, value); }
		/// <summary>
		/// Sum of each item's FinalPrice (unit price times quantity), taken before the request
		/// discount and delivery price are applied.
		/// </summary>
		[JsonIgnore] public decimal TotalItemsWithDiscount => Items?.Sum(x => x.FinalPrice) ?? 0;
		/// <summary>
		/// Worked example: items summing to 150.00 with a 10 percent discount and 12.50 delivery
		/// give 150.00 - 15.00 + 12.50 = 147.50.
		/// </summary>
		[JsonIgnore] public decimal TotalRequest => TotalItemsWithDiscount - Discount + DeliveryPrice;
		[JsonIgnore] public string TotalRequestPresentation => Text.Currency(TotalRequest);
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		[JsonIgnore] public string DeliveryPricePresentation => Text.Currency(DeliveryPrice);
		/// <summary>
		/// True for both New and Open; every other status counts as not open.
		/// </summary>
		[JsonIgnore] public bool StatusIsOpen => Status == FinancialRequestStatus.Open || Status == FinancialRequestStatus.New;
		[JsonIgnore] public bool StatusNotIsOpen => !StatusIsOpen;
		FinancialRequestExternalReference _externalReference = new FinancialRequestExternalReference(); public FinancialRequestExternalReference ExternalReference { get => _externalReference; set => Set(ref _externalReference, value); }
		[JsonIgnore] public string TotalItensPresentation => Text.Currency(TotalItemsWithDiscount);
		/// <summary>
		/// The percentage of the item total, rounded to two places with Math.Round's default
		/// to-even rounding, so 33.335 becomes 33.34 and 33.345 becomes 33.34. A null
		/// DiscountInRequest means no discount.
		/// </summary>
		[JsonIgnore] public decimal Discount => Math.Round(TotalItemsWithDiscount * (DiscountInRequest?.DiscountInPercent ?? 0) / 100, 2);
		FinancialRequestTrackingCode _trackingCode; public FinancialRequestTrackingCode TrackingCode { get => _trackingCode; set => Set(ref _trackingCode, value); }
		Customer _customer; public Customer Customer { get => _customer; set => Set(ref _customer, value); }
		List<FinancialDocument> _financialDocuments; public List<FinancialDocument> FinancialDocuments { get => _financialDocuments; set => Set(ref _financialDocuments, value); }
		/// <summary>
		/// Empty string when CreatedAt has no value; otherwise its local time formatted through
		/// Text.DateTime.
		/// </summary>
		[JsonIgnore] public string DateCreatedPresentation => CreatedAt.HasValue ? Text.DateTime(CreatedAt.Value.LocalDateTime) : string.Empty;
		/// <summary>
		/// Collects the Iugu status of every invoice across all documents, dropping null documents,
		/// null invoice lists and null statuses, and builds a new status object on each read. With
		/// no documents it passes null, which the constructor treats as an empty list.
		/// </summary>
		[JsonIgnore] public FinancialRequestFinancialStatus FinancialStatusPresentation => new FinancialRequestFinancialStatus(FinancialDocuments?.Where(d => d?.FinancialInvoices != null).SelectMany(d => d.FinancialInvoices).Select(i => i?.ExternalModel?.Iugu?.Invoice?.Status).Where(s => s != null).ToList());
		/// <summary>
		/// Joins a tracking code such as #000042 and the formatted total with a spaced hyphen.
		/// TrackingCode may be null.
		/// </summary>
		[JsonIgnore] public string TrackingCodeAndTotal => Text.Join(" - ", TrackingCode?.LetterAndNumberPresentation, TotalRequestPresentation);
	}

	public class FinancialRequestDiscount : ObservableModel
	{
		decimal _discountInPercent; public decimal DiscountInPercent { get => _discountInPercent; set => Set(ref _discountInPercent, value); }
	}

	public class FinancialRequestExternalReference : ObservableModel
	{
		string _referenceId; public string ReferenceId { get => _referenceId; set => Set(ref _referenceId, value); }
	}

	public class FinancialRequestFinancialStatus : ObservableModel
	{
		/// <summary>
		/// Leaves IsPaid false and both labels null.
		/// </summary>
		public FinancialRequestFinancialStatus() { }
		/// <summary>
		/// Paid takes precedence over pending: statuses pending and PAID give IsPaid true and Pago.
		/// Pending alone gives the waiting labels. Neither, including an empty or null list, gives
		/// the not-paid labels. Elements must be non-null because Equals is called on each.
		/// </summary>
		public FinancialRequestFinancialStatus(List<string> invoiceStatuses)
		{
			invoiceStatuses = invoiceStatuses ?? new List<string>();
			IsPaid = invoiceStatuses.Any(s => s.Equals("paid", StringComparison.OrdinalIgnoreCase));
			var pending = invoiceStatuses.Any(s => s.Equals("pending", StringComparison.OrdinalIgnoreCase));
			PresentationSimple = IsPaid ? "Pago" : pending ? "Aguardando pagamento" : "Não pago";
			Presentation = IsPaid ? "Pagamento confirmado" : pending ? "Pagamento aguardando confirmação" : "Pagamento não realizado";
		}

		bool _isPaid; public bool IsPaid { get => _isPaid; set => Set(ref _isPaid, value); }
		string _presentation; public string Presentation { get => _presentation; set => Set(ref _presentation, value); }
		string _presentationSimple; public string PresentationSimple { get => _presentationSimple; set => Set(ref _presentationSimple, value); }
	}

	public class FinancialRequestItem : EntityBaseExtended
	{
		Price _price; public Price Price { get => _price; set => Set(ref _price, value); }
		int _quantity; public int Quantity { get => _quantity; set => Set(ref _quantity, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		/// <summary>
		/// Unit FinalPrice times Quantity; for example, 12.50 times 3 gives 37.50. A missing Price
		/// counts as zero.
		/// </summary>
		[JsonIgnore] public decimal FinalPrice => (Price?.FinalPrice ?? 0) * Quantity;
		FinancialRequestItemFrom _fromItem; public FinancialRequestItemFrom FromItem { get => _fromItem; set => Set(ref _fromItem, value); }
		bool _canRemoveItem; public bool CanRemoveItem { get => _canRemoveItem; set => Set(ref _canRemoveItem, value); }
		bool _isEditableQuantity; public bool IsEditableQuantity { get => _isEditableQuantity; set => Set(ref _isEditableQuantity, value); }
		FinancialRequest _financialRequest; public FinancialRequest FinancialRequest { get => _financialRequest; set => Set(ref _financialRequest, value); }
		string _financialRequestId; public string FinancialRequestId { get => _financialRequestId; set => Set(ref _financialRequestId, value); }
		[JsonIgnore] public string TotalItemWithDiscountPresentation => Text.Currency(FinalPrice);
		string _tagId; public string TagId { get => _tagId; set => Set(ref _tagId, value); }
		MediaImageData _mediaImageData; public MediaImageData MediaImageData { get => _mediaImageData; set => Set(ref _mediaImageData, value); }
		/// <summary>
		/// Maps non-null items to Iugu items and converts the unit price to cents with to-even
		/// rounding, so 19.99 becomes 1999. Null input yields an empty list, and a cents value
		/// outside the int range makes the cast throw OverflowException.
		/// </summary>
		public static List<IuguItemModel> ToIuguItem(List<FinancialRequestItem> items) => items?.Where(x => x != null).Select(x => new IuguItemModel { Description = x.Description, Quantity = x.Quantity, PriceCents = (int)Math.Round((x.Price?.FinalPrice ?? 0) * 100) }).ToList() ?? new List<IuguItemModel>();
	}

	public class FinancialRequestItemFrom : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		FinancialRequestItemParentType _type; public FinancialRequestItemParentType Type { get => _type; set => Set(ref _type, value); }
	}

	public class FinancialRequestTrackingCode : ObservableModel
	{
		int _number; public int Number { get => _number; set => Set(ref _number, value); }
		/// <summary>
		/// Pads Number to six digits after a hash, so 42 gives #000042; longer numbers are not
		/// truncated.
		/// </summary>
		[JsonIgnore] public string LetterAndNumberPresentation => $"#{Number:D6}";
	}

	/// <summary>
	/// Billing contact data: name, email, CPF or CNPJ, a phone split into prefix and number, and an
	/// AddressModel.
	/// </summary>
	public class PayerModel : ObservableModel
	{
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		string _cpfOrCnpj; public string CpfOrCnpj { get => _cpfOrCnpj; set => Set(ref _cpfOrCnpj, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
		string _phonePrefix; public string PhonePrefix { get => _phonePrefix; set => Set(ref _phonePrefix, value); }
		string _phone; public string Phone { get => _phone; set => Set(ref _phone, value); }
		AddressModel _address; public AddressModel Address { get => _address; set => Set(ref _address, value); }
	}
}
