// Stand-in for Xamarin.Essentials Email, Launcher, Share, TextToSpeech, Platform and MainThread: what would open is raised as DeviceHost.Opened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
	public class EmailMessage
	{
		public string Subject { get; set; }
		public string Body { get; set; }
		public List<string> To { get; set; } = new List<string>();
	}

	public static class Email
	{
		public static Task ComposeAsync(EmailMessage message)
		{
			DeviceHost.Open($"mailto:{string.Join(",", message.To ?? new List<string>())}?subject={Uri.EscapeDataString(message.Subject ?? "")}&body={Uri.EscapeDataString(message.Body ?? "")}");
			return Task.CompletedTask;
		}
	}

	public static class Launcher
	{
		static readonly string[] schemes = { "http", "https", "mailto", "tel" };

		public static Task<bool> CanOpenAsync(string uri) =>
			Task.FromResult(Uri.TryCreate(uri, UriKind.Absolute, out var parsed) && schemes.Contains(parsed.Scheme));
	}

	public class ShareTextRequest
	{
		public string Title { get; set; }
		public string Text { get; set; }
		public string Uri { get; set; }
	}

	public static class Share
	{
		public static Task RequestAsync(ShareTextRequest request)
		{
			DeviceHost.Open($"share \"{request.Title}\": {string.Join(" ", new[] { request.Text, request.Uri }.Where(s => !string.IsNullOrEmpty(s)))}");
			return Task.CompletedTask;
		}
	}

	public static class TextToSpeech
	{
		public static Task SpeakAsync(string text, CancellationToken cancelToken = default)
		{
			DeviceHost.Open("speech: " + text);
			return Task.CompletedTask;
		}
	}

	public static class Platform
	{
		public static void Init(object activity, object bundle) { }
	}

	public static class MainThread
	{
		public static void BeginInvokeOnMainThread(Action action)
		{
			try
			{
				Device.BeginInvokeOnMainThread(action);
			}
			catch (InvalidOperationException)
			{
				// Runs at once on the calling thread here; Xamarin.Essentials posts it to the main
				// thread.
				action();
			}
		}
	}
}
