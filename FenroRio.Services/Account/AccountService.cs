/*
 * Signs a user in through an implicit-flow identity callback and keeps the resulting Account as
 * CurrentAccount, with its token copied onto the shared client. NaylahCallbackLogin parses the
 * callback fragment into a new Account and hands it to Authenticate. Authenticate posts to a login
 * or refresh path and then fetches the current app user. On success, the account is saved to a
 * local JSON file and SignedIn is raised. SignInBackground restores that file and refreshes it,
 * and RefreshSignIn renews it only when expiry is near or when forced. The same service also reads
 * relationships and chat messages for the signed-in user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace FenroRio.Services.Account
{
    using FenroRio.Core.Data.DataModels;
    using FenroRio.Services.Application;
    using IdentityUser = Naylah.Core.Entities.Identity.User;

    public class AccountService : EntityService<ApplicationUser>, INotifyPropertyChanged
    {
        /// <summary>
        /// The FENRORIO_DEVICE_DIR variable, when set, replaces local app data as the base folder,
        /// giving base/FenroRio/account.json. The field is static readonly, so the variable is read
        /// once, and changing it later has no effect.
        /// </summary>
        static readonly string AccountFile = Path.Combine(Environment.GetEnvironmentVariable("FENRORIO_DEVICE_DIR") ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FenroRio", "account.json");

        readonly ApplicationService applicationService;

        public AccountService(FenroRioServiceClient client, ApplicationService applicationService) : base(client, "ApplicationUsers")
        {
            this.applicationService = applicationService;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler SignedIn;
        public event EventHandler SignedOut;

        public Account CurrentAccount { get; private set; }

        public void RaiseCurrentAccountChanged() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentAccount)));

        public string GetNaylahIdentityRedirectUrl() => new Uri(Client.IdentityUri, "callback").AbsoluteUri;

        public string GetNaylahIdentityAuthorizeUrl() => IdentityUrl("connect/authorize");

        public string GetNaylahClientIdCreateAccount() => IdentityUrl("account/register");

        /// <summary>
        /// Each call builds a fresh nonce and state from new GUIDs. A null client id becomes an
        /// empty client_id value. The response_type asks for both an id_token and an access token
        /// in the redirect fragment.
        /// </summary>
        string IdentityUrl(string page) => new Uri(Client.IdentityUri, page).AbsoluteUri
            + "?client_id=" + Uri.EscapeDataString(Client.NaylahIdentityClientId ?? "")
            + "&redirect_uri=" + Uri.EscapeDataString(GetNaylahIdentityRedirectUrl())
            + "&response_type=id_token%20token&scope=openid%20profile&nonce=" + Guid.NewGuid().ToString("N") + "&state=" + Guid.NewGuid().ToString("N");

        public async Task<bool> NaylahCallbackLogin(string callbackUrl)
        {
            // A null URL, or one with no '#', gives -1, so the method returns false without
            // touching any state.
            var hash = callbackUrl?.IndexOf('#') ?? -1;
            if (hash < 0)
                return false;
            // Each pair is split on its first '=' only, so values may contain '='. In values only,
            // '+' becomes a space before unescaping. For example,
            // "x#access_token=abc&expires_in=7200" gives access_token=abc and expires_in=7200. A
            // repeated key makes ToDictionary throw.
            var fragment = callbackUrl.Substring(hash + 1).Split('&').Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
            if (!fragment.TryGetValue("access_token", out var token) || string.IsNullOrEmpty(token))
                return false;
            var account = new Account
            {
                AccessToken = token,
                ExpiresAt = DateTimeOffset.UtcNow.AddSeconds(fragment.TryGetValue("expires_in", out var expires) && int.TryParse(expires, out var seconds) ? seconds : 3600)
            };
            // The whole parsed fragment, not just the token, is posted as the login body.
            if (!await Authenticate(account, "Account/Login", fragment))
                return false;
            await SaveAccount();
            SignedIn?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public async Task<bool> SignInBackground()
        {
            await LoadAccount();
            var account = CurrentAccount;
            // LoadAccount has already set CurrentAccount and the client token at this point, and
            // both stay in place when an expired account makes this return false.
            if (account == null || account.ExpiresAt <= DateTimeOffset.UtcNow)
                return false;
            if (!await Authenticate(account, "Account/Refresh", new Dictionary<string, string> { ["access_token"] = account.AccessToken }))
                return false;
            await SaveAccount();
            SignedIn?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public async Task RefreshSignIn(bool force)
        {
            var account = CurrentAccount;
            // When force is false and expiry is 10 minutes away, nothing happens. At 4 minutes it
            // refreshes. A failed refresh skips saving and raises no event.
            if (account == null || (!force && account.ExpiresAt > DateTimeOffset.UtcNow.AddMinutes(5)))
                return;
            if (await Authenticate(account, "Account/Refresh", new Dictionary<string, string> { ["access_token"] = account.AccessToken }))
                await SaveAccount();
        }

        /// <summary>
        /// The client token is switched to the account's token before both requests and is restored
        /// only on failure. A 401 or 403 gives false, and any other exception restores the token
        /// and is rethrown. After the calls succeed, the account becomes current even if either
        /// user came back null, in which case the result is false. Neither AccessToken nor
        /// ExpiresAt is changed here.
        /// </summary>
        async Task<bool> Authenticate(Account account, string path, Dictionary<string, string> tokens)
        {
            var previous = Client.AccessToken;
            Client.AccessToken = account.AccessToken;
            try
            {
                account.ServiceUser = await Client.Send<IdentityUser>(HttpMethod.Post, path, tokens);
                account.User = await Client.Send<ApplicationUser>(HttpMethod.Get, "ApplicationUsers/Me");
            }
            catch (ServiceException ex) when (ex.StatusCode == HttpStatusCode.Unauthorized || ex.StatusCode == HttpStatusCode.Forbidden)
            {
                Client.AccessToken = previous;
                return false;
            }
            catch
            {
                Client.AccessToken = previous;
                throw;
            }
            CurrentAccount = account;
            RaiseCurrentAccountChanged();
            return account.ServiceUser != null && account.User != null;
        }

        /// <summary>
        /// The in-memory state and the client token are cleared and the file is deleted before the
        /// events fire, so handlers see a signed-out service.
        /// </summary>
        public async Task SignOut()
        {
            CurrentAccount = null;
            Client.AccessToken = null;
            if (File.Exists(AccountFile))
                File.Delete(AccountFile);
            RaiseCurrentAccountChanged();
            SignedOut?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// When signed in, the whole Account, token included, is written as JSON and replaces any
        /// earlier file. The folder is created first, because WriteAllText needs it to exist.
        /// </summary>
        public async Task SaveAccount()
        {
            if (CurrentAccount == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(AccountFile));
            File.WriteAllText(AccountFile, JsonConvert.SerializeObject(CurrentAccount));
        }

        /// <summary>
        /// A missing file leaves the current state untouched. A file holding JSON null sets both
        /// CurrentAccount and the client token to null.
        /// </summary>
        public async Task LoadAccount()
        {
            if (!File.Exists(AccountFile))
                return;
            CurrentAccount = JsonConvert.DeserializeObject<Account>(File.ReadAllText(AccountFile));
            Client.AccessToken = CurrentAccount?.AccessToken;
            RaiseCurrentAccountChanged();
        }

        /// <summary>
        /// Scoped to the current application's id, which is null until ApplicationService has
        /// loaded one.
        /// </summary>
        public Task<List<ApplicationUser>> GetAllAccountsAsync() => Query(scope: ("ApplicationId", applicationService.CurrentApplication?.Id));

        /// <summary>
        /// Single quotes in ids are doubled for the filter literal, so O'Neil becomes 'O''Neil'. At
        /// most one row is requested, and a null response yields null.
        /// </summary>
        public async Task<ApplicationUserRelationship> GetRelationshipsByUserId(string otherUserId)
            => (await Client.Send<List<ApplicationUserRelationship>>(HttpMethod.Get, "ApplicationUserRelationships?" + Param("$filter", RelationshipFilter(otherUserId)) + "&$top=1"))?.FirstOrDefault();

        public Task CreateRelationship(string otherUserId)
            => Client.Send<ApplicationUserRelationship>(HttpMethod.Post, "ApplicationUserRelationships", new { UserId = CurrentAccount?.User?.Id, OtherUserId = otherUserId });

        string RelationshipFilter(string otherUserId) => $"UserId eq '{CurrentAccount?.User?.Id?.Replace("'", "''")}' and OtherUserId eq '{otherUserId?.Replace("'", "''")}'";

        /// <summary>
        /// Rows are ordered newest first. For example, take 20 and skip 40 returns the third page
        /// of 20. A null response becomes an empty list.
        /// </summary>
        public async Task<List<ChatMessage>> GetMessagesForCurrentUser(int take, int skip, string relationId, string otherUserId)
            => await Client.Send<List<ChatMessage>>(HttpMethod.Get, $"ChatMessages?{Param("$filter", $"RelationId eq '{relationId?.Replace("'", "''")}'")}&$orderby=Date%20desc&$skip={skip}&$top={take}") ?? new List<ChatMessage>();

        public Task PushMessage(SendAppUserMessageCommand cmd) => Client.Send<object>(HttpMethod.Post, "ChatMessages/Send", cmd);
    }
}
