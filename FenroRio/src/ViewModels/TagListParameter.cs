/*
 * Pairs a tag id with a NavigationType target for tag navigation commands.
 */
using FenroRio.Core.Data.DataModels;

namespace FenroRio.ViewModels
{
    public class TagListParameter
    {
        public string TagId { get; set; }
        public NavigationType TargetNavigation { get; set; }
    }
}
