/*
 * Social media links grouped by network, each a SocialMediaLink holding a single URI string. Any
 * network left unset stays null.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class SocialMedia : ObservableModel
	{
		SocialMediaLink _instagram; public SocialMediaLink Instagram { get => _instagram; set => Set(ref _instagram, value); }
		SocialMediaLink _facebook; public SocialMediaLink Facebook { get => _facebook; set => Set(ref _facebook, value); }
		SocialMediaLink _twitter; public SocialMediaLink Twitter { get => _twitter; set => Set(ref _twitter, value); }
		SocialMediaLink _linkedin; public SocialMediaLink Linkedin { get => _linkedin; set => Set(ref _linkedin, value); }
	}

	public class SocialMediaLink : ObservableModel
	{
		string _uri; public string Uri { get => _uri; set => Set(ref _uri, value); }
	}
}
