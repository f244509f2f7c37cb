/*
 * Carries the sub-groups, an optional mode and a title to SubGroupListViewModel, and the
 * constructor starts SubGroupList as an empty list.
 */
using FenroRio.Core.Data.DataModels;
using System.Collections.Generic;

namespace FenroRio.ViewModels
{
    public class SubGroupListViewParameter
    {
        public SubGroupListViewParameter()
        {
            SubGroupList = new List<SubGroup>();
        }

        public List<SubGroup> SubGroupList { get; set; }

        public GroupListParameterMode? Mode { get; set; }

        public string Title { get; set; }
    }

}
