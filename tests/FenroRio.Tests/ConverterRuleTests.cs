using System.Globalization;
using FenroRio.Converters;
using Xunit;

namespace FenroRio.Tests
{
	// Rules that the price and fee entries rest on (item price, delivery fees).
	public class ConverterRuleTests
	{
		[Theory]
		[InlineData("R$ 12,34", 12.34)]
		[InlineData("", 0)]
		[InlineData("99999999999999999999", 0)]
		public void TypedPriceIsReadAsCents(string typed, double expected)
		{
			var value = new ValueFormatAsCurrencyConverter().ConvertBack(typed, typeof(decimal), null, CultureInfo.InvariantCulture);
			Assert.Equal((decimal)expected, value);
		}

		// The title block of an item's description or of the terms is taken out; the rest of the text stays whole.
		[Theory]
		[InlineData("[title]Novidades[/title]Venha conhecer as Novidades.", "Venha conhecer as Novidades.")]
		[InlineData("[title]Feira", "[title]Feira")]
		public void TitleBlockIsTakenOutOfTheText(string text, string expected)
		{
			Assert.Equal(expected, new LineBreakModeLabelConverter().Convert(text, typeof(string), null, CultureInfo.InvariantCulture));
		}
	}
}
