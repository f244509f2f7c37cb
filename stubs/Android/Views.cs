// Stand-in for Android.Views, Android.Widget, Android.Graphics, Android.Text, Android.Util and Android.Webkit (Mono.Android): views kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Graphics
{
	public readonly struct Color
	{
		readonly int argb;
		public Color(int argb) { this.argb = argb; }
		public int ToArgb() => argb;
		public override string ToString() => "#" + argb.ToString("X8");
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable { }

	public enum ShapeType { Rectangle = 0 }

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; }
	}

	public class GradientDrawable : Drawable
	{
		public ShapeType Shape { get; private set; }
		public Color Color { get; private set; }
		public int StrokeWidth { get; private set; }
		public Color StrokeColor { get; private set; }
		public void SetShape(ShapeType shape) => Shape = shape;
		public void SetColor(Color color) => Color = color;
		public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color; }
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes { Null = 0, ClassText = 1 }
}

namespace Android.Util
{
	public interface IAttributeSet { }
}

namespace Android.Views
{
	public class Window
	{
		public Color StatusBarColor { get; private set; }
		public Color NavigationBarColor { get; private set; }
		public void SetStatusBarColor(Color color) => StatusBarColor = color;
		public void SetNavigationBarColor(Color color) => NavigationBarColor = color;
	}

	public enum KeyEventActions { Down = 0, Up = 1 }

	public enum Keycode { Back = 4, Del = 67, ForwardDel = 112 }

	public class KeyEvent
	{
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public class View : Java.Lang.Object
	{
		protected internal readonly List<View> Children = new List<View>();

		public View(Context context) { Context = context; }
		protected View(IntPtr javaReference, JniHandleOwnership transfer) { }

		public Context Context { get; }
		public int Id { get; set; }
		public Drawable Background { get; set; }
		public void SetBackground(Drawable background) => Background = background;
		public View FindViewById(int id) => Id == id ? this : Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
		public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
	}
}

namespace Android.Views.InputMethods
{
	public class EditorInfo
	{
		public InputTypes InputType { get; set; }
	}

	public interface IInputConnection
	{
		bool SendKeyEvent(KeyEvent e);
		bool DeleteSurroundingText(int beforeLength, int afterLength);
	}

	public class BaseInputConnection : Java.Lang.Object, IInputConnection
	{
		readonly View target;
		public BaseInputConnection(View targetView, bool fullEditor) { target = targetView; }
		protected BaseInputConnection(IntPtr javaReference, JniHandleOwnership transfer) { }

		/// <summary>
		/// Only key-down events reach the target's OnKeyDown here, and its result is returned;
		/// Android dispatches down and up events alike through the view.
		/// </summary>
		public virtual bool SendKeyEvent(KeyEvent e) => e.Action == KeyEventActions.Down && target != null && target.OnKeyDown(e.KeyCode, e);

		public virtual bool DeleteSurroundingText(int beforeLength, int afterLength)
		{
			if (target is not Android.Widget.EditText edit || edit.Text == null) return false;
			// This stub always deletes from the end of the text and ignores afterLength, while
			// Android deletes around the cursor or selection.
			edit.Text = edit.Text.Substring(0, Math.Max(0, edit.Text.Length - beforeLength));
			return true;
		}
	}
}

namespace Android.Widget
{
	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
	}

	public class LinearLayout : View
	{
		public LinearLayout(Context context) : base(context) { }
	}

	public class ListView : View
	{
		public ListView(Context context) : base(context) { }
	}

	public class EditText : View
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context) { }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context) { }
		protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public string Text { get; set; }
		public InputTypes InputType { get; set; } = InputTypes.ClassText;

		public virtual IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
		{
			outAttrs.InputType = InputType;
			return new BaseInputConnection(this, true);
		}
	}

	// The platform search view: an icon and the search plate behind the query field, found by their system ids.
	public class SearchView : LinearLayout
	{
		public SearchView(Context context) : base(context)
		{
			var res = Android.Content.Res.Resources.System;
			Children.Add(new ImageView(context) { Id = res.GetIdentifier("android:id/search_mag_icon", null, null) });
			Children.Add(new LinearLayout(context) { Id = res.GetIdentifier("android:id/search_plate", null, null) });
		}

		public InputTypes InputType { get; private set; }
		public bool Iconified { get; set; }
		public bool IconifiedByDefault { get; private set; } = true;
		public void SetInputType(InputTypes type) => InputType = type;
		public void SetIconifiedByDefault(bool iconified) { IconifiedByDefault = iconified; if (!iconified) Iconified = false; }
	}
}

namespace Android.Webkit
{
	public interface IDownloadListener
	{
		void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength);
	}

	public class WebView : View
	{
		public WebView(Context context) : base(context) { }
		public IDownloadListener DownloadListener { get; private set; }
		public void SetDownloadListener(IDownloadListener listener) => DownloadListener = listener;
	}

	// Cookies of the web views, per host.
	public class CookieManager
	{
		public static CookieManager Instance { get; } = new CookieManager();
		readonly Dictionary<string, Dictionary<string, string>> hosts = new Dictionary<string, Dictionary<string, string>>();

		static string Host(string url) => Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.Host : url;

		public void SetCookie(string url, string value)
		{
			// Only the first name=value pair is kept, per host, and path, domain and expiry
			// attributes are dropped; Android's cookie manager honours those attributes.
			var pair = value.Split(';')[0].Split(new[] { '=' }, 2);
			lock (hosts)
			{
				if (!hosts.TryGetValue(Host(url), out var cookies)) hosts[Host(url)] = cookies = new Dictionary<string, string>();
				cookies[pair[0].Trim()] = pair.Length > 1 ? pair[1].Trim() : "";
			}
		}

		public string GetCookie(string url)
		{
			lock (hosts)
				return hosts.TryGetValue(Host(url), out var cookies) && cookies.Count > 0 ? string.Join("; ", cookies.Select(c => c.Key + "=" + c.Value)) : null;
		}

		public void RemoveAllCookie() { lock (hosts) hosts.Clear(); }
	}

	public static class URLUtil
	{
		public static string GuessFileName(string url, string contentDisposition, string mimeType)
		{
			var marker = "filename=";
			var at = contentDisposition?.IndexOf(marker, StringComparison.OrdinalIgnoreCase) ?? -1;
			var name = at >= 0 ? contentDisposition.Substring(at + marker.Length).Split(';')[0].Trim('"', ' ')
				: Uri.UnescapeDataString(Path.GetFileName(url.Split('?', '#')[0]));
			if (string.IsNullOrEmpty(name)) name = "downloadfile";
			// The mimeType argument is ignored, so any name without a dot gets ".bin"; Android
			// derives the extension from the MIME type and falls back to ".bin" only when it has
			// none.
			return name.Contains('.') ? name : name + ".bin";
		}
	}

	public static class MimeTypeMap
	{
		public static string GetFileExtensionFromUrl(string url)
		{
			var name = Path.GetFileName((url ?? "").Split('?', '#')[0]);
			var dot = name.LastIndexOf('.');
			return dot >= 0 ? name.Substring(dot + 1) : "";
		}
	}
}
