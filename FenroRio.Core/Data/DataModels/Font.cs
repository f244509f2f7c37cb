/*
 * A font icon pairs a source string with FontInfo, which names the font and its type through the
 * FontNameType and FontType enums.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class FontIcon : ObservableModel
	{
		string _source; public string Source { get => _source; set => Set(ref _source, value); }
		FontInfo _fontInfo; public FontInfo FontInfo { get => _fontInfo; set => Set(ref _fontInfo, value); }
	}

	public class FontInfo : ObservableModel
	{
		FontNameType _name; public FontNameType Name { get => _name; set => Set(ref _name, value); }
		FontType _type; public FontType Type { get => _type; set => Set(ref _type, value); }
	}
}
