/*
 * Navigation input for the account screen: required-field flags, always created non-null, and an
 * optional async callback run after a successful save.
 */
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class AccountViewModelParameter
    {

        public AccountViewModelParameter()
        {
            CurrentRequiredData = new RequireUserDataParameter();
        }

        public RequireUserDataParameter CurrentRequiredData { get; set; }

        public Func<Task> InvokeThisActionAfterSave { get; set; }
    }
}
