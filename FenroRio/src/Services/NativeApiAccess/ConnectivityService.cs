/*
 * Checks network state through Xamarin.Essentials and shows a toast when there is no internet
 * access. Constructing any subclass subscribes to connectivity changes, so each later change
 * reruns the check and can raise the toast.
 */
using Acr.UserDialogs;
using System.Linq;
using Xamarin.Essentials;

namespace FenroRio.Services.NativeApiAccess
{
    public abstract class ConnectivityService
    {
        public static IUserDialogs Dialog => UserDialogs.Instance;

        public ConnectivityService()
        {
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            IsConnect();
        }

        /// <summary>
        /// Only full internet access counts, so local or constrained access also returns false and
        /// shows the toast.
        /// </summary>
        public static bool IsConnect()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                return true;
            else
            {
                Dialog.Toast("Sem conexão com a internet");
                return false;
            }
        }

        public static bool IsConnectOnWifi()
        {
            return Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
        }
    }
}
