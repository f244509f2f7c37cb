/*
 * A price whose FinalPrice falls back to InitialPrice until it is set explicitly.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Price : ObservableModel
	{
		decimal _initialPrice; public decimal InitialPrice { get => _initialPrice; set => Set(ref _initialPrice, value); }
		decimal? _finalPrice; public decimal FinalPrice { get => _finalPrice ?? InitialPrice; set => Set(ref _finalPrice, value); }
		/// <summary>
		/// Newtonsoft calls this method by naming convention, so FinalPrice is written to JSON only
		/// when it has been set. Otherwise readers see InitialPrice.
		/// </summary>
		public bool ShouldSerializeFinalPrice() => _finalPrice.HasValue;
		[JsonIgnore] public string FinalPricePresentation => Text.Currency(FinalPrice);
	}
}
