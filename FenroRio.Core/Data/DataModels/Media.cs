/*
 * Image data whose WideImageUriWithPlaceholder falls back to placeholder.png when the URI is null
 * or empty, but not when it contains only whitespace.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class MediaImageData : ObservableModel
	{
		string _wideImageUri; public string WideImageUri { get => _wideImageUri; set => Set(ref _wideImageUri, value); }
		[JsonIgnore] public string WideImageUriWithPlaceholder => string.IsNullOrEmpty(WideImageUri) ? "placeholder.png" : WideImageUri;
	}
}
