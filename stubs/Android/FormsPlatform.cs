// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init on a single-threaded main loop, the app-compat activity, renderer bases.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using AActivity = Android.App.Activity;
using AColor = Android.Graphics.Color;
using AContext = Android.Content.Context;
using AEditText = Android.Widget.EditText;
using AIntent = Android.Content.Intent;
using AListView = Android.Widget.ListView;
using ASearchView = Android.Widget.SearchView;
using AUiMode = Android.Content.Res.UiMode;
using AView = Android.Views.View;
using AWebView = Android.Webkit.WebView;
using Bundle = Android.OS.Bundle;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static AContext Context { get; private set; }
		public static bool IsInitialized { get; private set; }

		public static void Init(AContext activity, Bundle bundle)
		{
			Context = activity;
			if (IsInitialized) return;
			Platform.Android.MainLoop.Attach();
			Device.PlatformServices = new Platform.Android.LoopPlatformServices();
			Device.Info = new Platform.Android.PhoneInfo();
			// The idiom is fixed to Phone here; Xamarin.Forms chooses Phone or Tablet from the
			// device's smallest screen width.
			Device.SetIdiom(TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			IsInitialized = true;
		}
	}

	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}
}

namespace Xamarin.Forms.Platform.Android
{
	// The UI thread's message queue: whatever posts here (BeginInvokeOnMainThread, timers, await continuations)
	// runs on the thread that pumps it with RunPending/RunUntilIdle.
	public static class MainLoop
	{
		static readonly Queue<Action> queue = new Queue<Action>();
		static readonly HashSet<Timer> timers = new HashSet<Timer>();
		public static Thread Thread { get; private set; }
		public static SynchronizationContext Context { get; } = new LoopContext();
		public static bool IsMainThread => Thread.CurrentThread == Thread;
		// Errors thrown by posted work (e.g. async void); without a handler they reach the pump's caller, like a crash.
		public static event Action<Exception> UnhandledException;

		public static void Attach()
		{
			Thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(Context);
		}

		public static void Post(Action action)
		{
			lock (queue) { queue.Enqueue(action); Monitor.PulseAll(queue); }
		}

		public static int RunPending()
		{
			if (!IsMainThread) Attach();
			int count = 0;
			while (true)
			{
				Action action;
				lock (queue) { if (queue.Count == 0) return count; action = queue.Dequeue(); }
				count++;
				try { action(); }
				catch (Exception e) when (UnhandledException != null) { UnhandledException(e); }
			}
		}

		// Blocks until work is queued or the time is up; true when there is work.
		public static bool WaitForWork(int timeoutMs)
		{
			lock (queue) return queue.Count > 0 || Monitor.Wait(queue, timeoutMs);
		}

		// Pumps until nothing was posted for quietMs (true) or timeoutMs passed (false).
		public static bool RunUntilIdle(int quietMs = 300, int timeoutMs = 60000)
		{
			var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			do
			{
				RunPending();
				if (!WaitForWork(quietMs)) return true;
			} while (DateTime.UtcNow < end);
			return false;
		}

		public static void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => Post(() =>
			{
				if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
				else lock (timers) { timers.Remove(timer); timer.Dispose(); }
			}));
			lock (timers) timers.Add(timer);
			timer.Change(interval, Timeout.InfiniteTimeSpan);
		}

		sealed class LoopContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state)
			{
				if (IsMainThread) { d(state); return; }
				using var done = new ManualResetEventSlim();
				MainLoop.Post(() => { try { d(state); } finally { done.Set(); } });
				done.Wait();
			}
			public override SynchronizationContext CreateCopy() => this;
		}
	}

	sealed class LoopTicker : Ticker
	{
		Timer timer;
		protected override void EnableTimer() => timer ??= new Timer(_ => MainLoop.Post(() => SendSignals()), null, 0, 16);
		protected override void DisableTimer() { timer?.Dispose(); timer = null; }
	}

	sealed class PhoneInfo : DeviceInfo
	{
		/// <summary>
		/// These sizes and the scaling factor are fixed in this stub, while Xamarin.Forms reads
		/// them from the device's display.
		/// </summary>
		public override Size PixelScreenSize => new Size(1080, 2160);
		public override Size ScaledScreenSize => new Size(360, 720);
		public override double ScalingFactor => 3;
	}

	sealed class SystemResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources()
		{
			var sizes = new Dictionary<string, double>
			{
				[Device.Styles.TitleStyleKey] = 24, [Device.Styles.SubtitleStyleKey] = 16, [Device.Styles.BodyStyleKey] = 14,
				[Device.Styles.CaptionStyleKey] = 12, [Device.Styles.ListItemTextStyleKey] = 16, [Device.Styles.ListItemDetailTextStyleKey] = 14
			};
			var resources = new ResourceDictionary();
			foreach (var size in sizes)
				resources[size.Key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size.Value } } };
			return resources;
		}
	}

	sealed class LoopPlatformServices : IPlatformServices
	{
		static readonly HttpClient http = new HttpClient();

		public bool IsInvokeRequired => !MainLoop.IsMainThread;
		public string RuntimePlatform => Device.Android;
		public OSAppTheme RequestedTheme =>
			(Forms.Context?.Resources.Configuration.UiMode & AUiMode.NightMask) == AUiMode.NightYes ? OSAppTheme.Dark : OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);
		public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.StartTimer(interval, callback);
		public Ticker CreateTicker() => new LoopTicker();
		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
		public string GetHash(string input) => GetMD5Hash(input);
		public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
		public Color GetNamedColor(string name) => Color.Default;
		public void OpenUriAction(Uri uri) => (AActivity.Current ?? Forms.Context)?.StartActivity(new AIntent(AIntent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
		public void QuitApplication() => (Forms.Context as AActivity)?.Finish();
		/// <summary>
		/// Every view measures as zero here; Xamarin.Forms measures the native view against the
		/// given constraints.
		/// </summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
		public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
		{
			NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Body => 16,
			NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16, _ => 14
		};

		/// <summary>
		/// Only loopback URIs are fetched in this stub, and any other URI yields a null stream;
		/// Xamarin.Forms downloads any URI over HTTP.
		/// </summary>
		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
			uri.IsLoopback ? http.GetStreamAsync(uri, cancellationToken) : Task.FromResult<Stream>(null);

		sealed class FolderStore : IIsolatedStorageFile
		{
			readonly string root = Path.Combine(global::Android.OS.Environment.DeviceDirectory, "isolated");
			string Full(string path) => Path.Combine(root, path);
			public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
			public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
			public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
			public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
				Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
		}
	}

	public class FormsAppCompatActivity : AActivity
	{
		public static int ToolbarResource { get; set; }
		public static int TabLayoutResource { get; set; }

		Application application;
		bool started, sleeping;

		protected void LoadApplication(Application application)
		{
			// This stub only records the application; Xamarin.Forms also builds the native views
			// for its main page and shows them in the activity.
			this.application = application ?? throw new ArgumentNullException(nameof(application));
			Xamarin.Forms.Application.Current = application;
		}

		protected override void OnStart()
		{
			base.OnStart();
			if (!started) { started = true; application?.SendStart(); }
			else if (sleeping) { sleeping = false; application?.SendResume(); }
		}

		protected override void OnStop()
		{
			base.OnStop();
			if (!sleeping) { sleeping = true; application?.SendSleep(); }
		}

		// Hardware back: the top modal page, then the main page handle it; otherwise the activity finishes.
		public override void OnBackPressed()
		{
			var main = application?.MainPage;
			var modal = main?.Navigation.ModalStack.LastOrDefault();
			if (modal != null)
			{
				if (!modal.SendBackButtonPressed()) main.Navigation.PopModalAsync();
				return;
			}
			if (main?.SendBackButtonPressed() == true) return;
			base.OnBackPressed();
		}
	}

	public static class ColorExtensions
	{
		static int Byte(double v) => (int)Math.Round(Math.Clamp(v, 0, 1) * 255);
		public static AColor ToAndroid(this Color color) =>
			new AColor(Byte(color.A) << 24 | Byte(color.R) << 16 | Byte(color.G) << 8 | Byte(color.B));
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	// A renderer pairs a Forms view (Element) with the native view (Control) it creates.
	public abstract class ViewRenderer<TView, TNativeView> : AView where TView : View where TNativeView : AView
	{
		protected ViewRenderer() : base(Forms.Context) { }
		protected ViewRenderer(AContext context) : base(context) { }

		public TView Element { get; private set; }
		public TNativeView Control { get; private set; }

		public void SetElement(TView element)
		{
			var old = Element;
			if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
			{
				// In this stub, SetElement creates the native control before OnElementChanged
				// runs, whereas in Xamarin.Forms the built-in renderers create it in
				// OnElementChanged and hand it to SetNativeControl.
				Control ??= CreateNativeControl();
				element.PropertyChanged += OnElementPropertyChanged;
			}
			OnElementChanged(new ElementChangedEventArgs<TView>(old, element));
		}

		protected abstract TNativeView CreateNativeControl();
		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
	}

	public class EntryRenderer : ViewRenderer<Entry, AEditText>
	{
		protected override AEditText CreateNativeControl() => new AEditText(Context);
	}

	public class SearchBarRenderer : ViewRenderer<SearchBar, ASearchView>
	{
		protected override ASearchView CreateNativeControl() => new ASearchView(Context);
	}

	public class ListViewRenderer : ViewRenderer<ListView, AListView>
	{
		protected override AListView CreateNativeControl() => new AListView(Context);
	}

	public class WebViewRenderer : ViewRenderer<WebView, AWebView>
	{
		public WebViewRenderer(AContext context) : base(context) { }
		protected override AWebView CreateNativeControl() => new AWebView(Context);
	}
}
