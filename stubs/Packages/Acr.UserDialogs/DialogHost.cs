// Stand-in for Acr.UserDialogs' on-screen state: open dialogs, loading and toasts, answered by whoever plays the phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Acr.UserDialogs
{
	public static class DialogHost
	{
		static readonly object gate = new object();
		static readonly List<PendingDialog> open = new List<PendingDialog>();
		static readonly List<string> toasts = new List<string>();
		static object loadingOwner;

		public static IReadOnlyList<PendingDialog> Open { get { lock (gate) return open.ToArray(); } }
		public static string Loading { get; private set; }
		public static IReadOnlyList<string> Toasts { get { lock (gate) return toasts.ToArray(); } }
		public static event Action Changed;

		public static void ClearToasts()
		{
			lock (gate) toasts.Clear();
			Changed?.Invoke();
		}

		internal static void AddToast(string text)
		{
			lock (gate) toasts.Add(text);
			Changed?.Invoke();
		}

		internal static void SetLoading(object owner, string title)
		{
			if (title == null && loadingOwner != owner)
				return;
			loadingOwner = title == null ? null : owner;
			Loading = title;
			Changed?.Invoke();
		}

		/// <summary>
		/// Nothing is drawn in this stub: the dialog only joins the open list until Tap or its
		/// cancel token closes it, where the library shows a native dialog.
		/// </summary>
		internal static PendingDialog Show(string kind, string title, string message, IEnumerable<string> options, string placeholder = null, CancellationToken? cancelToken = null)
		{
			var dialog = new PendingDialog(kind, title, message, options.Where(o => o != null).ToArray(), placeholder);
			lock (gate) open.Add(dialog);
			cancelToken?.Register(() => dialog.Close(null, true));
			Changed?.Invoke();
			return dialog;
		}

		internal static bool Remove(PendingDialog dialog)
		{
			bool removed;
			lock (gate) removed = open.Remove(dialog);
			if (removed)
				Changed?.Invoke();
			return removed;
		}
	}

	public class PendingDialog
	{
		readonly TaskCompletionSource<string> answer = new TaskCompletionSource<string>();

		internal PendingDialog(string kind, string title, string message, IReadOnlyList<string> options, string placeholder)
		{
			Kind = kind;
			Title = title;
			Message = message;
			Options = options;
			Placeholder = placeholder;
		}

		public string Kind { get; }
		public string Title { get; }
		public string Message { get; }
		public IReadOnlyList<string> Options { get; }
		public string Placeholder { get; }
		public string Text { get; set; }
		internal Task<string> Answer => answer.Task;

		public bool Tap(string option) => Options.Contains(option) && Close(option, false);

		internal bool Close(string option, bool cancelled)
		{
			if (!DialogHost.Remove(this))
				return false;
			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (cancelled)
					answer.TrySetCanceled();
				else
					answer.TrySetResult(option);
			});
			return true;
		}
	}
}
