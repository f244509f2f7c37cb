// Stand-in for the Naylah framework: identity user with its claims.
using System.Collections.Generic;

namespace Naylah.Core.Entities.Identity
{
    public class User
    {
        public string UserName { get; set; }
        public string ImageUri { get; set; }
        public List<UserClaim> Claims { get; set; } = new List<UserClaim>();
    }

    public class UserClaim
    {
        public string ClaimType { get; set; }
        public string ClaimValue { get; set; }
    }
}
