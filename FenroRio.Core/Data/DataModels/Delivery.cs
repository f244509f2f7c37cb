/*
 * Describes one delivery fee entry that ties a data item and a data store to a distance in
 * kilometers and a price. Id, timestamps, the deleted flag and the version are inherited from
 * EntityBaseExtended.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class DeliveryFee : EntityBaseExtended
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		double _kilometer; public double Kilometer { get => _kilometer; set => Set(ref _kilometer, value); }
		/// <summary>
		/// Price starts as a new instance, so its members can be set directly.
		/// </summary>
		Price _price = new Price(); public Price Price { get => _price; set => Set(ref _price, value); }
		bool _isLast; public bool IsLast { get => _isLast; set => Set(ref _isLast, value); }
	}
}
