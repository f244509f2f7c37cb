namespace FenroRio.ViewModels
{
    using FenroRio.Core.Data.DataModels;
    /// <summary>
    /// Describes the Paremeter to pass when navigel to FolloeList Page
    /// </summary>
    public class FollowerListParameter
    {
        /// <summary>
        /// Chooses the source: All loads every account, and DataItemUser loads the users of the
        /// item given by ReferencyId.
        /// </summary>
        public FollowerType ReferencyType { get; set; }
        public string ReferencyId { get; set; }
        /// <summary>
        /// Used only with DataItemUser. A null value leaves the page title empty.
        /// </summary>
        public DataItemUser.DataItemUserType? DataItemUserType { get; set; }

        public enum FollowerType
        {
            All,
            DataItemUser
        }
    }
}
