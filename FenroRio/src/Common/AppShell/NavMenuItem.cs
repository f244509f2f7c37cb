/*
 * Holds one menu entry and what it opens. Entries built by MenuListData mostly carry a Structure,
 * while web links also fill Title, Url, IconUrl and the webview tag. The constructor creates empty
 * item lists and a NavigationInfo, so these start non-null. NavigationInfo counts as set only once
 * a Page is assigned.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using FenroRio.Core.Data.Enums;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Common.AppShell
{
    public class NavMenuItem : MenuItem
    {
        public NavMenuItem()
        {
            DataItemList = new List<DataItem>();
            FinancialRequestList = new List<FinancialRequest>();
            NavigationInfo = new NavigationInfo();
        }

        /// <summary>
        /// Hides MenuItem.Title with a plain property. Code that treats the entry as a MenuItem
        /// reads the base value instead.
        /// </summary>
        public new string Title { get; set; }

        public string SubTitle { get; set; }

        public Type TargetType { get; set; }

        public NavMenuTag Tag { get; set; }

        public string Url { get; set; }

        public string IconSource { get; set; }

        public bool IconIsBrand { get; set; }

        public string IconUrl { get; set; }

        public DataItemEnums.DataItemType? DataItemType { get; set; }

        public List<DataItem> DataItemList { get; set; }

        public List<FinancialRequest> FinancialRequestList { get; set; }

        public StructureConfiguration Structure { get; set; }

        public NavigationInfo NavigationInfo { get; set; }
    }

    public class NavigationInfo
    {
        public Page Page { get; set; }

        public object Parameter { get; set; }

        /// <summary>
        /// Depends only on Page, so a Parameter without a Page still reads false.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return Page != null;
            }
        }
    }

    /// <summary>
    /// MenuViewModel looks up notification entries by this tag, and MenuListData tags web links
    /// with webview.
    /// </summary>
    public enum NavMenuTag
    {
        none,
        home,
        whatsapp,
        agenda,
        salesorder,
        notification,
        webview,
        custom,
        about,
        selectCategory,
        logout,
        beAPartner,
        DataItemList,
        DataItemListCurrentApplicationUser,
        FinancialRequestList,
        ApplicationUserAddresses,
        ApplicationUserAdditionalInfo,
        BookingListApplicationUser,

    }
}
