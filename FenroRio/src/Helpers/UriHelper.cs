/*
 * Turns contact data into URIs and hands them to the platform. FormatUrlAsEmbeded rewrites a video
 * URL into an embed URL, GenerateUri maps a DataItem's sponsor or speaker fields to a web, mail or
 * tel URI, and the remaining methods open email, WhatsApp or the store page. Where a native scheme
 * may be absent, Launcher.CanOpenAsync is checked first and a web URL is used otherwise.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;
using Plugin.Messaging;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenroRio.Helpers
{
    public class UriHelper
    {
        public enum UriType
        {
            generic,
            website,
            email,
            video,
            phone,
            linkedin
        }

        public static string FormatUrlAsEmbeded(string url)
        {
            // new Uri throws UriFormatException for a relative or malformed string. The id is
            // everything after the first 32 characters of the parsed URI's string form, so a
            // shorter string throws ArgumentOutOfRangeException, and the host is copied unchanged
            // into the embed URL.
            Uri videoUri = new Uri(url);

            string shortId = videoUri.ToString().Substring(32);

            string embededUrl = string.Format("https://{0}/embed/{1}?rel=0&autoplay=0", videoUri.Host, shortId);

            return embededUrl;
        }

        public static void SendEmail(string to = null, string subject = null, string message = null)
        {
            var platform = Device.RuntimePlatform;
            // On iOS the arguments go into the mailto URI unescaped, and null ones become empty;
            // on other platforms nothing happens when CanSendEmail is false.
            if (platform == Device.iOS)
            {
                Device.OpenUri(new Uri(string.Format("mailto:{0}?subject={1}&body={2}", to, subject, message)));
            }
            else
            {
                var email = CrossMessaging.Current.EmailMessenger;
                if (email.CanSendEmail)
                    email.SendEmail(to, subject, message);
            }
        }

        public static Uri GenerateUri(DataItem dt, UriType type)
        {
            string uri = "";
            switch (type)
            {
                case UriType.website:
                    {
                        // Only a Type of "sponsor", in any letter case, reads Sponsor; any other
                        // value reads Speaker, and the linkedin case always reads Speaker.
                        uri = dt.Type.ToLower().Equals("sponsor") ? dt.Sponsor.WebSiteUri : dt.Speaker.WebSiteUri;
                        break;
                    }
                case UriType.video:
                    {
                        uri = dt.Type.ToLower().Equals("sponsor") ? dt.Sponsor.VideoUri : dt.Speaker.VideoUri;
                        break;
                    }
                case UriType.email:
                    {
                        uri = dt.Type.ToLower().Equals("sponsor") ? dt.Sponsor.Email : dt.Speaker.Email;
                        uri = "mailto:" + uri;
                        break;
                    }
                case UriType.phone:
                    {
                        // DDD and PhoneNumber are joined without a separator; e.g. 11 and 12345678
                        // give tel:1112345678.
                        uri = dt.Type.ToLower().Equals("sponsor") ? dt.Sponsor.Phone.DDD + dt.Sponsor.Phone.PhoneNumber : dt.Speaker.Phone.DDD + dt.Speaker.Phone.PhoneNumber;
                        uri = "tel:" + uri;
                        break;
                    }
                case UriType.linkedin:
                    {
                        uri = dt.Speaker.LinkedinUri;
                        break;
                    }
                default:
                    return null;
            }

            if (type == UriType.website || type == UriType.video || type == UriType.linkedin)
            {
                if (!uri.Contains("http://") && !uri.Contains("https://"))
                {
                    uri = "http://" + uri;
                }
            }



            return new Uri(uri);

        }
        //Para se usar Whatsapp
        public static async Task SendWhatsApp(string phoneNumber, string text)
        {
            // Every failure, including the missing-number exception thrown below, is caught and
            // shown with DialogExceptionService instead of reaching the caller.
            try
            {
                if (string.IsNullOrEmpty(phoneNumber))
                {
                    throw new Exception("WhatsApp phonenumber not found" + text);
                }

                // Only formatting characters are stripped; e.g. "+55 (21) 9999-0000" becomes
                // 552199990000, while letters or dots stay in.
                phoneNumber = phoneNumber.Replace("+", "").Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "");
                string phoneAndText = $"send?phone={phoneNumber}&text={Uri.EscapeDataString(text)}";
                if (await Launcher.CanOpenAsync("whatsapp://"))
                {
                    Device.OpenUri(new Uri("whatsapp://" + phoneAndText));
                }
                else
                {
                    Device.OpenUri(new Uri("https://api.whatsapp.com/" + phoneAndText));
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        public static async Task OpenAppInStore()
        {
            if (await Launcher.CanOpenAsync("market://"))
            {
                Device.OpenUri(new Uri("market://details?id=" + App.AppInfo.Info.PackageName));
            }
            else
            {
                Device.OpenUri((new Uri((Device.RuntimePlatform == Device.Android) ? "http://play.google.com/store/apps/details?id=" + App.AppInfo.Info.PackageName : "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=" + App.AppInfo.Info.PackageName + "&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software")));
            }
        }
    }
}
