// Stand-in for Acr.UserDialogs: alerts, confirms, prompts, action sheets, loading, progress and toasts shown through DialogHost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
	public enum MaskType { Black, Clear, Gradient, None }

	public enum InputType { Default, Name, Number }

	public static class UserDialogs
	{
		public static IUserDialogs Instance { get; set; } = new UserDialogsImpl();

		/// <summary>
		/// The factory is ignored in this stub, while the library's Android Init keeps it to find
		/// the current activity its dialogs are shown on.
		/// </summary>
		public static void Init(Func<object> topActivityFactory) { }
	}

	public interface IUserDialogs
	{
		IDisposable Alert(string message, string title = null, string okText = null);
		IDisposable Alert(AlertConfig config);
		Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
		Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
		IDisposable ActionSheet(ActionSheetConfig config);
		Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
		Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
		Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
		Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null);
		void ShowLoading(string title = null, MaskType? maskType = null);
		void HideLoading();
		IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
		IDisposable Toast(string title, TimeSpan? dismissTimer = null);
	}

	public interface IProgressDialog : IDisposable
	{
		string Title { get; set; }
		int PercentComplete { get; set; }
		void Show();
		void Hide();
	}

	public class AlertConfig
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string OkText { get; set; } = UserDialogsImpl.Ok;
	}

	public class ConfirmConfig
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string OkText { get; set; } = UserDialogsImpl.Ok;
		public string CancelText { get; set; } = UserDialogsImpl.Cancel;
	}

	public class PromptConfig
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string OkText { get; set; } = UserDialogsImpl.Ok;
		public string Placeholder { get; set; }
		public InputType InputType { get; set; }
		public int? MaxLength { get; set; }
		public bool IsCancellable { get; set; } = true;
	}

	public class PromptResult
	{
		/// <summary>
		/// Only the text is carried here, so a cancelled prompt gives null text, while the
		/// library's result also carries an Ok flag.
		/// </summary>
		public PromptResult(string text) => Text = text;

		public string Text { get; }
	}

	public class ActionSheetOption
	{
		/// <summary>
		/// The icon is dropped in this stub, while the library's option keeps it as ItemIcon.
		/// </summary>
		public ActionSheetOption(string text, Action action = null, string itemIcon = null)
		{
			Text = text;
			Action = action;
		}

		public string Text { get; }
		public Action Action { get; }
	}

	public class ActionSheetConfig
	{
		public static bool DefaultUseBottomSheet { get; set; }

		public string Title { get; set; }
		public bool UseBottomSheet { get; set; } = DefaultUseBottomSheet;
		public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();

		public ActionSheetConfig SetTitle(string title)
		{
			Title = title;
			return this;
		}

		public ActionSheetConfig Add(string text, Action action = null, string itemIcon = null)
		{
			Options.Add(new ActionSheetOption(text, action, itemIcon));
			return this;
		}
	}

	sealed class Closer : IDisposable
	{
		readonly Action close;
		public Closer(Action close) => this.close = close;
		public void Dispose() => close?.Invoke();
	}

	sealed class ProgressDialog : IProgressDialog
	{
		string title;
		bool shown;

		public string Title
		{
			get => title;
			set { title = value; if (shown) DialogHost.SetLoading(this, value ?? UserDialogsImpl.LoadingText); }
		}

		public int PercentComplete { get; set; }

		public void Show()
		{
			shown = true;
			DialogHost.SetLoading(this, title ?? UserDialogsImpl.LoadingText);
		}

		public void Hide()
		{
			shown = false;
			DialogHost.SetLoading(this, null);
		}

		public void Dispose() => Hide();
	}

	class UserDialogsImpl : IUserDialogs
	{
		internal const string Ok = "OK", Cancel = "Cancelar", LoadingText = "Carregando...";
		static readonly object loadingOwner = new object();

		static IDisposable Open(string kind, string title, string message, params string[] options)
		{
			var dialog = DialogHost.Show(kind, title, message, options);
			return new Closer(() => dialog.Close(null, true));
		}

		public IDisposable Alert(string message, string title = null, string okText = null) => Open("alert", title, message, okText ?? Ok);

		public IDisposable Alert(AlertConfig config) => Open("alert", config.Title, config.Message, config.OkText ?? Ok);

		public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null) =>
			DialogHost.Show("alert", title, message, new[] { okText ?? Ok }, null, cancelToken).Answer;

		public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null) =>
			AlertAsync(config.Message, config.Title, config.OkText, cancelToken);

		public IDisposable ActionSheet(ActionSheetConfig config)
		{
			var options = config.Options.ToList();
			var dialog = DialogHost.Show("actionsheet", config.Title, null, options.Select(o => o.Text).Concat(new[] { Cancel }));
			dialog.Answer.ContinueWith(t => options.FirstOrDefault(o => o.Text == t.Result)?.Action?.Invoke(),
				CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
			return new Closer(() => dialog.Close(null, true));
		}

		public async Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
		{
			var options = buttons.Concat(new[] { destructive, cancel });
			return await DialogHost.Show("actionsheet", title, null, options, null, cancelToken).Answer;
		}

		public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null) =>
			ConfirmAsync(new ConfirmConfig { Message = message, Title = title, OkText = okText ?? Ok, CancelText = cancelText ?? Cancel }, cancelToken);

		public async Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
		{
			var okText = config.OkText ?? Ok;
			var tapped = await DialogHost.Show("confirm", config.Title, config.Message, new[] { okText, config.CancelText ?? Cancel }, null, cancelToken).Answer;
			return tapped == okText;
		}

		public async Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
		{
			var okText = config.OkText ?? Ok;
			var dialog = DialogHost.Show("prompt", config.Title, config.Message, new[] { okText, config.IsCancellable ? Cancel : null }, config.Placeholder, cancelToken);
			if (await dialog.Answer != okText)
				return new PromptResult(null);
			var text = dialog.Text ?? string.Empty;
			if (config.InputType == InputType.Number)
				text = new string(text.Where(char.IsDigit).ToArray());
			if (config.MaxLength is int max && text.Length > max)
				text = text.Substring(0, max);
			return new PromptResult(text);
		}

		public void ShowLoading(string title = null, MaskType? maskType = null) => DialogHost.SetLoading(loadingOwner, title ?? LoadingText);

		public void HideLoading() => DialogHost.SetLoading(loadingOwner, null);

		/// <summary>
		/// The cancel action, cancel text and mask are ignored and PercentComplete is only stored,
		/// unlike the library, which shows the percent and a cancel button that calls onCancel.
		/// </summary>
		public IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
		{
			var progress = new ProgressDialog { Title = title };
			if (show)
				progress.Show();
			return progress;
		}

		/// <summary>
		/// The dismiss timer is ignored and disposing the result does nothing, where the library
		/// hides the toast.
		/// </summary>
		public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
		{
			DialogHost.AddToast(title);
			return new Closer(null);
		}
	}
}
