/*
 * Keeps the app's side-menu list as static state that every screen shares. The static constructor
 * builds the fixed Dashboard, Logout and SelectCategory entries once. It then starts TopItems with
 * Dashboard alone. CreateMenu later rebuilds the list from the configured structures sorted by
 * Index, then adds the segment switch, logout, preferences and about entries depending on
 * platform, login and tenant. InsertUrlMenuItems then puts web-link entries right after Dashboard,
 * so it must run after CreateMenu or ResetMenu. MenuViewModel reads and writes this same static
 * collection, so a rebuilt list reaches the screen only after the view model raises a change for
 * TopItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Naylah.Xamarin.Extensions;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using static FenroRio.Helpers.Icon;
using FenroRio.Extensions;

namespace FenroRio.Common.AppShell
{
    public class MenuListData
    {
        /// <summary>
        /// Shared with MenuViewModel.TopItems. ResetMenu and CreateMenu swap in a new instance
        /// instead of clearing this one, so anyone holding the old reference keeps the stale list.
        /// </summary>
        public static ObservableCollection<NavMenuItem> TopItems { get; set; }

        /// <summary>
        /// Built once and reused as the first entry of every rebuilt list. Its Index of -1 never
        /// takes part in sorting, because CreateMenu inserts it separately.
        /// </summary>
        public static NavMenuItem Dashboard { get; }

        public static NavMenuItem SelectCategory { get; }

        public static NavMenuItem Logout { get; }

        static MenuListData()
        {
            Dashboard = new NavMenuItem()
            {
                Structure = new StructureConfiguration
                {
                    Title = "Início",
                    Index = -1,
                    Icon = new FontIcon
                    {
                        Source = FontAwesomeSolid.Home,
                        FontInfo = new FontInfo
                        {
                            Name = FontNameType.FontAwesomeSolid,
                            Type = FontType.FontAwesome
                        }
                    },
                    Target = new Target
                    {
                        TargetInfo = new TargetInfo
                        {
                            Page = PageNameType.Dashboard
                        }
                    }
                }
            };

            Logout = new NavMenuItem()
            {
                Structure = new StructureConfiguration
                {
                    Title = "Sair",
                    Icon = new FontIcon
                    {
                        Source = FontAwesomeSolid.SignOutAlt,
                        FontInfo = new FontInfo {
                            Name = FontNameType.FontAwesomeSolid,
                            Type = FontType.FontAwesome
                        }
                    },
                    Target = new Target
                    {
                        TargetInfo = new TargetInfo
                        {
                            Page = PageNameType.Logout
                        }
                    }
                }
            };


            SelectCategory = new NavMenuItem
            {
                Structure = new StructureConfiguration
                {
                    Title = "Selecionar por segmento",
                    Icon = new FontIcon
                    {
                        Source = FontAwesomeSolid.SyncAlt,
                        FontInfo = new FontInfo
                        {
                            Name = FontNameType.FontAwesomeSolid,
                            Type = FontType.FontAwesome
                        }
                    },
                    Target = new Target
                    {
                        TargetInfo = new TargetInfo
                        {
                            Page = PageNameType.SelectCategory
                        }
                    }
                }
            };

            // Until a configured menu arrives, the menu shows only Dashboard.
            TopItems = new ObservableCollection<NavMenuItem> { Dashboard };
        }

        public static void ResetMenu()
        {
            // A new collection rather than Clear, so bound views refresh only when a change is
            // raised for TopItems, for example by MenuViewModel.UpdateMenu.
            TopItems = new ObservableCollection<NavMenuItem> { Dashboard };
        }

        public static void CreateMenu(List<StructureConfiguration> menus, bool hasUser)
        {
            // OrderBy keeps the input order among equal Index values. A null list throws here,
            // before TopItems is touched. Example: structures with Index 2, 0, 1 come out as 0, 1,
            // 2.
            menus = menus.OrderBy(x => x.Index).ToList();
            TopItems = menus.Select(x => new NavMenuItem() { Structure = x }).ToList().ToObservableCollection();
            // Dashboard always takes position 0, whatever indexes the configured structures carry.
            TopItems.Insert(0, Dashboard);

            // The segment switch is shown only for multi-application builds, and never for the
            // Zendania tenant.
            if (App.AppInfo.IsMultipleApplication && !CompanyAppInfo.IsZendania)
            {
                TopItems.Add(SelectCategory);
            }

            // On iOS a logged-in user always gets logout; on any other path only the Selridor and
            // PrimeApp tenants get it.
            if (hasUser && Device.RuntimePlatform == Device.iOS)
            {
                // On iOS without a user, control falls to the else branch, so the tenant check
                // still decides.
                TopItems.Add(Logout);
            }
            else
            {
                var app = CompanyAppInfo.CompanyAppSelected;
                if (app == CompanyAppInfo.CompanyApp.Selridor ||
                    app == CompanyAppInfo.CompanyApp.PrimeApp)
                {
                    TopItems.Add(Logout);
                }
            }

            // Preferences is always added, as a fresh instance on each call.
            TopItems.Add(new NavMenuItem
            {
                Structure = new StructureConfiguration
                {
                    Title = "Preferências",
                    Icon = new FontIcon
                    {
                        Source = FontAwesomeSolid.Cogs,
                        FontInfo = new FontInfo
                        {
                            Name = FontNameType.FontAwesomeSolid,
                            Type = FontType.FontAwesome
                        }
                    },
                    Target = new Target
                    {
                        TargetInfo = new TargetInfo
                        {
                            Page = PageNameType.Config
                        }
                    }
                }
            });

            // About is left out for the Evrodex, PrimeApp and TalraVia tenants.
            if (CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.Evrodex 
                && CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.PrimeApp
                && CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.TalraVia)
            {
                TopItems.Add(new NavMenuItem
                {
                    Structure = new StructureConfiguration
                    {
                        Title = "Sobre o App",
                        Icon = new FontIcon
                        {
                            Source = FontAwesomeSolid.Code,
                            FontInfo = new FontInfo
                            {
                                Name = FontNameType.FontAwesomeSolid,
                                Type = FontType.FontAwesome
                            }
                        },
                        Target = new Target
                        {
                            TargetInfo = new TargetInfo
                            {
                                Page = PageNameType.About
                            }
                        }
                    }
                });
            }
        }

        public static void InsertUrlMenuItems(List<MenuItens> itens)
        {
            // Any exception, such as a null TopItems or an empty list that has no position 1, is
            // swallowed. Items inserted before the failure stay in the list.
            try
            {
                if (itens != null)
                {
                    // Each entry goes in at index 1, so the batch ends up reversed. Example: links
                    // A, B, C give Dashboard, C, B, A, then the rest of the menu. Inserting into
                    // the ObservableCollection raises its change events directly, so no property
                    // change is needed.
                    foreach (var item in itens)
                    {
                        // These entries use the webview tag and the globe icon; their Structure
                        // opens the URL in the web view page.
                        TopItems.Insert(1, new NavMenuItem()
                        {
                            Tag = NavMenuTag.webview,
                            Url = item.Url,
                            Title = item.Name,
                            IconUrl = item.IconUrl,
                            IconSource = FontAwesomeSolid.Globe,
                            Structure = new StructureConfiguration { Title = item.Name, Target = new Target { TargetInfo = new TargetInfo { Page = PageNameType.WebView }, Parameter = item.Url } }
                        });
                    }
                }
            }
            catch(Exception)
            {
            }
        }
    }

    /// <summary>
    /// Input for InsertUrlMenuItems. Name becomes both titles, and Url becomes both the item's Url
    /// and the web view target parameter.
    /// </summary>
    public class MenuItens
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string IconUrl { get; set; }
    }
}
