/*
 * Defines two payment request bags under the Iugu namespace, one for bank slip and one for credit
 * card, which share store, data item ids, discount, due date, email, financial request id, an
 * IgnoreSendEmail flag and a list of IuguItemModel items. Only the bank slip version also carries
 * a PayerCustomer. Every setter goes through the inherited Set helper with its backing field.
 */
using System;
using System.Collections.Generic;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.DataModels.External.Iugu;

namespace FenroRio.Core.Data.Commands.ExternalDependence.Iugu
{
	public class CreateWithBankSlipCommand : ObservableModel
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		List<string> _dataItemIds; public List<string> DataItemIds { get => _dataItemIds; set => Set(ref _dataItemIds, value); }
		/// <summary>
		/// Discount is a decimal defaulting to 0 with no unit stated here; DueDate defaults to
		/// DateTimeOffset.MinValue when not set.
		/// </summary>
		decimal _discount; public decimal Discount { get => _discount; set => Set(ref _discount, value); }
		DateTimeOffset _dueDate; public DateTimeOffset DueDate { get => _dueDate; set => Set(ref _dueDate, value); }
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		string _financialRequestId; public string FinancialRequestId { get => _financialRequestId; set => Set(ref _financialRequestId, value); }
		bool _ignoreSendEmail; public bool IgnoreSendEmail { get => _ignoreSendEmail; set => Set(ref _ignoreSendEmail, value); }
		List<IuguItemModel> _items; public List<IuguItemModel> Items { get => _items; set => Set(ref _items, value); }
		PayerModel _payerCustomer; public PayerModel PayerCustomer { get => _payerCustomer; set => Set(ref _payerCustomer, value); }
	}

	public class CreateWithCreditCardCommand : ObservableModel
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		List<string> _dataItemIds; public List<string> DataItemIds { get => _dataItemIds; set => Set(ref _dataItemIds, value); }
		decimal _discount; public decimal Discount { get => _discount; set => Set(ref _discount, value); }
		DateTimeOffset _dueDate; public DateTimeOffset DueDate { get => _dueDate; set => Set(ref _dueDate, value); }
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		string _financialRequestId; public string FinancialRequestId { get => _financialRequestId; set => Set(ref _financialRequestId, value); }
		bool _ignoreSendEmail; public bool IgnoreSendEmail { get => _ignoreSendEmail; set => Set(ref _ignoreSendEmail, value); }
		/// <summary>
		/// Items and DataItemIds start null; unlike the bank slip command there is no payer field.
		/// </summary>
		List<IuguItemModel> _items; public List<IuguItemModel> Items { get => _items; set => Set(ref _items, value); }
	}
}
