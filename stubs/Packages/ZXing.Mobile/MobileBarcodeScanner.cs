// Stand-in for ZXing.Net.Mobile's scanner: the code "read" is the text typed into a "pick" dialog.
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ZXing.Mobile
{
	public class MobileBarcodeScanner
	{
		public static void Initialize(object application) { }

		public string TopText { get; set; }

		public async Task<Result> Scan()
		{
			var text = await DeviceHost.PickAsync(TopText ?? "QR Code");
			return string.IsNullOrEmpty(text) ? null : new Result(text, null, null, BarcodeFormat.QR_CODE);
		}
	}
}
