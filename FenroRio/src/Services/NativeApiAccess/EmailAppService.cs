/*
 * Two static helpers wrap Xamarin.Essentials email composition: each builds an EmailMessage from
 * subject and body and hands it to the platform composer.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenroRio.Services.Dialog;
using Xamarin.Essentials;

namespace FenroRio.Services.NativeApiAccess
{
	public abstract class EmailAppService
	{
		/// <summary>
		/// Compose errors are shown in a dialog, not thrown, so callers cannot tell if it failed.
		/// </summary>
		public static async Task SendEmail(string subject, string body)
		{
			try
			{
				var message = new EmailMessage
				{
					Subject = subject,
					Body = body
				};

				await Xamarin.Essentials.Email.ComposeAsync(message);
			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
			}
		}

		/// <summary>
		/// Same flow as the two-argument overload, except that the recipient list becomes the
		/// message's To field, so the composer opens with those addresses filled in.
		/// </summary>
		public static async Task SendEmail(string subject, string body, List<string> recipients)
		{
			try
			{
				var message = new EmailMessage
				{
					Subject = subject,
					Body = body,
					To = recipients
				};

				await Xamarin.Essentials.Email.ComposeAsync(message);
			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
			}
		}
	}
}
