/*
 * Observable models for product variations: a variation picks one option from each grid, carries
 * its own price and stock count and may point to a data item. Two computed, unserialized titles
 * build display text from the chosen options and the item's title.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Variation : EntityBaseExtended
	{
		VariationStockInfo _stockInfo; public VariationStockInfo StockInfo { get => _stockInfo; set => Set(ref _stockInfo, value); }
		/// <summary>
		/// Joins option titles in list order with " / ", skipping null or whitespace titles and not
		/// trimming the rest; a null list gives empty text, so options "P", null, "Azul" give "P /
		/// Azul".
		/// </summary>
		[JsonIgnore] public string TitlePresentation => string.Join(" / ", (VariationsOptions ?? new List<VariationOption>()).Select(o => o.Title).Where(t => !string.IsNullOrWhiteSpace(t)));
		List<VariationOption> _variationsOptions; public List<VariationOption> VariationsOptions { get => _variationsOptions; set => Set(ref _variationsOptions, value); }
		Price _price; public Price Price { get => _price; set => Set(ref _price, value); }
		/// <summary>
		/// Text.Join drops blank parts and trims the rest, so with no DataItem title the result is
		/// only the option titles with no leading dash; "Camiseta" and "P / Azul" give "Camiseta -
		/// P / Azul".
		/// </summary>
		[JsonIgnore] public string TitleWithDataItemPresentation => Text.Join(" - ", DataItem?.Description?.Title, TitlePresentation);
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
	}

	public class VariationGrid : EntityBaseExtended
	{
		List<VariationOption> _options; public List<VariationOption> Options { get => _options; set => Set(ref _options, value); }
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
	}

	public class VariationOption : EntityBaseExtended
	{
		VariationGrid _variationGrid; public VariationGrid VariationGrid { get => _variationGrid; set => Set(ref _variationGrid, value); }
		bool _available; public bool Available { get => _available; set => Set(ref _available, value); }
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		string _variationGridId; public string VariationGridId { get => _variationGridId; set => Set(ref _variationGridId, value); }
	}

	public class VariationStockInfo : ObservableModel
	{
		int _quantity; public int Quantity { get => _quantity; set => Set(ref _quantity, value); }
	}
}
