/*
 * Holds one signed-in session: the app user, the identity user, the bearer token and its expiry
 * time, which AccountService writes to and reads from a JSON file.
 */
using System;

namespace FenroRio.Services.Account
{
    using FenroRio.Core.Data.DataModels;
    using IdentityUser = Naylah.Core.Entities.Identity.User;

    public class Account
    {
        public ApplicationUser User { get; set; }
        public IdentityUser ServiceUser { get; set; }
        public string AccessToken { get; set; }
        public DateTimeOffset ExpiresAt { get; set; }
    }
}
