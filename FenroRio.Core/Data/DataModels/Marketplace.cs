/*
 * A marketplace links a data store, a salesman user and a default financial origin by id strings,
 * and it carries Iugu settings and payment info.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class Marketplace : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _salesmanUserId; public string SalesmanUserId { get => _salesmanUserId; set => Set(ref _salesmanUserId, value); }
		string _defaultFinancialOriginId; public string DefaultFinancialOriginId { get => _defaultFinancialOriginId; set => Set(ref _defaultFinancialOriginId, value); }
		/// <summary>
		/// Holds the Iugu settings; the only setting is the InTest flag.
		/// </summary>
		MarketplaceIugu _iugu; public MarketplaceIugu Iugu { get => _iugu; set => Set(ref _iugu, value); }
		DataItemPaymentInfo _paymentInfo; public DataItemPaymentInfo PaymentInfo { get => _paymentInfo; set => Set(ref _paymentInfo, value); }
	}

	public class MarketplaceIugu : ObservableModel
	{
		bool _inTest; public bool InTest { get => _inTest; set => Set(ref _inTest, value); }
	}
}
