/*
 * Lists the people the current user has invited and sends new invitations by email, WhatsApp or
 * the system share sheet. On navigation the parameter sets the scope: with a DataItem Id the title
 * and invitations belong to that item, otherwise to the whole application and the current user.
 * LoadData fetches those invitations and the application's users, marks each invitation Accept
 * when its identity matches a registered user, and sorts them by identity. InvitedEmailCommand
 * sends one invitation and then records it through IndicationService.Create. GetMessage builds the
 * text from CurrentParameter and the store links.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.Services.Dialog;
using FenroRio.Services.Email;
using FenroRio.Services.Indication;
using FenroRio.Services.NativeApiAccess;
using FenroRio.ViewModels.Base;
using Naylah.Core.Common.Enums;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class InvitedViewModel : FenroRioViewModelBase
    {
        public EmailService EmailService { get; set; }
        public IndicationService IndicationService { get; set; }

        public Services.ApplicationUserService.ApplicationUserService ApplicationUserService{ get; set; }

        /// <summary>
        /// Filled by LoadData and read by IndicationPhone; it is null until the first load reaches
        /// that point.
        /// </summary>
        public List<ApplicationUser> ApplicationUsers { get; set; }


        private InvitedViewModelParameter _currentParameter;
        public InvitedViewModelParameter CurrentParameter
        {
            get
            {
                return _currentParameter;
            }
            set
            {
                Set(ref _currentParameter, value, false);
            }
        }

        private ObservableCollection<Indication> _indicationList;
        public ObservableCollection<Indication> IndicationList
        {
            get
            {
                return _indicationList;
            }
            set
            {
                Set(ref _indicationList, value, false);
                RaisePropertiesChanged(() => IndicationList);
            }
        }

        public bool ShowEnvieMore
        {
            get
            {
                // False only when the selected company app is SocialClub.
                return !(CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub);
            }
        }

        public InvitedViewModel(IndicationService _indicationService,
                                EmailService _emailService,
                                Services.ApplicationUserService.ApplicationUserService _applicationUserService)
        {
            IndicationService = _indicationService;
            EmailService = _emailService;
            ApplicationUserService = _applicationUserService;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            ResetProps();

            // A null parameter falls back to a new one whose constructor creates an empty
            // DataItem, so the Id checks below see an empty Id and take the app-wide path.
            CurrentParameter = (InvitedViewModelParameter)parameter ?? new InvitedViewModelParameter();

            PageTitle = "Convidar para ";
            // The appended text depends on the Id: an item with an Id and Title "Show" gives
            // "Convidar para Show", and without an Id the app name follows instead.
            PageTitle += !string.IsNullOrEmpty(CurrentParameter?.DataItem?.Id) ? CurrentParameter.DataItem.Description.Title : App.AppInfo.Info.AppName;

            await LoadData();
        }

        public async Task LoadData()
        {
            try
            {
                SetIsLoading(true);

                //Carrega novamente os convidados
                List<Indication> indications;

                // Uses the same Id test as the title. An item Id restricts the list to that item,
                // otherwise the invitations of the current application and user are loaded.
                if (!string.IsNullOrEmpty(CurrentParameter?.DataItem?.Id))
                {
                    indications = await IndicationService.GetAllByDataItemId(CurrentParameter.DataItem.Id);
                }
                else
                {
                    indications = await IndicationService.GetAllByApplicationIdAndUserId(CurrentApplication.Id,
                                                                                                        CurrentApplicationUser.Id);
                }

                var indicationsIdentities = indications.Select(x => x.Identity).ToList();
                // Loaded before the Select below because both the email match and IndicationPhone
                // read this list.
                ApplicationUsers = await ApplicationUserService.GetAllByApplicationId(CurrentApplication.Id);

                indications = indications.Select(x=> 
                                                  {
                                                      // Email identities must equal a user's Email
                                                      // exactly. Phone identities also count when they
                                                      // equal a user phone stripped of formatting. The
                                                      // Select sets Accept on the same Indication objects
                                                      // and returns them.
                                                      x.Accept = ApplicationUsers.Any(y => y.Email == x.Identity)
                                                                                      || (x.IndicationIdentityType == IndicationIdentityType.Phone && IndicationPhone(x.Identity));


                                                      return x;
                                                  }).ToList();
                IndicationList = indications.ToObservableCollection();

                ReloadInvitedUser();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        private bool IndicationPhone(string identity)
        {

           // Removes parentheses, hyphens and spaces before comparing. A stored "(11) 9999-0000"
           // becomes "1199990000" and matches an identity kept in that digit form; other
           // characters such as "+" are kept.
           return ApplicationUsers.Any(x=> x.Phones.Any(y=> y.Number.Replace("(","").Replace(")","").Replace("-","").Replace(" ","") == identity ));
            
        }

        public void ReloadInvitedUser()
        {
            // Orders by Identity and assigns a new collection so the setter raises change
            // notification; a null list stays null.
            IndicationList = IndicationList?.OrderBy(x => x?.Identity)?.ToObservableCollection();
        }

        public RelayCommand InvitedSocialMediaCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        

                        ShowProgressDialog("Enviando...");
                        var subject = "Selecione uma opção para convidar.";
                        // Reuses the single-invitation text, with the singular phrase "você foi
                        // selecionado" replaced by the plural one, because a share can reach
                        // several people.
                        await ShareService.Share(GetMessage().Replace("você foi selecionado", "vocês foram selecionados"), subject);
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        HideProgressDialog();
                    }

                });
            }
        }

        public RelayCommand<Indication> InvitedEmailCommand
        {
            get
            {
                return new RelayCommand<Indication>(async indication =>
                {
                    try
                    {
                        ShowProgressDialog("Enviando...");

                        // Email identities get an email from the service. Any other type, such as
                        // Phone, goes to WhatsApp with the text from GetMessage.
                        if (indication.IndicationIdentityType == IndicationIdentityType.Email)
                        {
                            var result = false;

                            // The parameterless constructor creates a DataItem. A non-empty Id
                            // selects the event email, which reads Event.EventDateTime.Value and
                            // formats it as day/month/year.
                            if (!string.IsNullOrEmpty(CurrentParameter.DataItem.Id))
                            {
                                result = await EmailService.SendInvitedEvent(new SendInvitedEventCommand
                                {
                                    AndroidLink = App.AppInfo.Info.GooglePlayLink,
                                    IosLink = CurrentApplication?.PublicationStoreInfo?.Ios?.Link,
                                    AppName = App.AppInfo.Info.AppName,
                                    InvitedByUserName = CurrentApplicationUser.FullName,
                                    Content = CurrentParameter.Message,
                                    LogoUri = CurrentApplication.Logo.SquareImageUri,
                                    VideoApresentationLink = CurrentApplication.CompanyInformation.VideoUri,
                                    EventDate = CurrentParameter.DataItem.Event.EventDateTime.Value.ToString("dd/MM/yyyy"),
                                    EventName = CurrentParameter.DataItem.Description.Title,
                                    ToEmailList = new List<string> { indication.Identity }
                                });
                            }
                            else
                            {
                                result = await EmailService.SendInvitedApp(new SendInvitedAppCommand
                                {
                                    AndroidLink = App.AppInfo.Info.GooglePlayLink,
                                    IosLink = CurrentApplication?.PublicationStoreInfo?.Ios?.Link,
                                    AppName = App.AppInfo.Info.AppName,
                                    InvitedByUserName = CurrentApplicationUser.FullName,
                                    Content = CurrentParameter.Message,
                                    LogoUri = CurrentApplication.Logo.SquareImageUri,
                                    VideoApresentationLink = CurrentApplication.CompanyInformation.VideoUri,
                                    ToEmailList = new List<string> { indication.Identity }
                                });
                            }

                            // A false result is the service reporting failure; exceptions go to
                            // the catch block instead.
                            if (result)
                            {
                                UserDialogService.Toast("Convite enviado com sucesso!");
                            }
                            else
                            {
                                await UserDialogService.AlertAsync("Algo de errado aconteceu, tente novamente mais tarde");
                            }
                        }
                        else
                        {
                            // The prefix 55 is placed before the stored identity before WhatsApp
                            // opens.
                            await UriHelper.SendWhatsApp("55"+indication.Identity,GetMessage());
                        }

                        // Cria um registro para identificar que o convite foi enviado
                        var indicationCreate = new CreateIndicationCommand
                        {
                            ApplicationId = CurrentApplication.Id,
                            ApplicationUserId = CurrentApplicationUser.Id,
                            Identity = indication.Identity,
                            IndicationIdentityType = indication.IndicationIdentityType,
                        };

                        // The record is created after either channel, whatever the email result
                        // was. It is tied to the item only when an Id exists, matching how
                        // LoadData chooses its query.
                        if (!string.IsNullOrEmpty(CurrentParameter?.DataItem?.Id))
                        {
                            indicationCreate.DataItemId = CurrentParameter.DataItem.Id;
                        }

                        // The list on screen changes only when LoadData runs again.
                        await IndicationService.Create(indicationCreate);
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        HideProgressDialog();
                    }
                });
            }
        }

        string GetMessage()
        {
            // Title and Message are joined by a blank line, and each optional link is added only
            // when non-empty. With only a GooglePlay link, the text ends with that download line.
            var message = CurrentParameter.Title + "\n\n" +
                           CurrentParameter.Message;

            if (!string.IsNullOrEmpty(CurrentApplication?.CompanyInformation?.VideoUri))
            {
                message += "\n\nAssista o vídeo que fizemos para você: " + CurrentApplication.CompanyInformation.VideoUri;
            }

            if (!string.IsNullOrEmpty(App.AppInfo.Info.GooglePlayLink))
            {
                message += "\n\nFaça o Download na GooglePlay: " + App.AppInfo.Info.GooglePlayLink;
            }

            if (!string.IsNullOrEmpty(CurrentApplication?.PublicationStoreInfo?.Ios?.Link))
            {
                // A single newline here keeps the two store lines next to each other when both
                // links exist.
                message += "\nFaça o Download na AppleStore: " + CurrentApplication.PublicationStoreInfo.Ios.Link;
            }

            return message;
        }

        void ResetProps()
        {
            // Cleared before the new parameter is read, so values from an earlier visit do not
            // show while loading.
            CurrentParameter = new InvitedViewModelParameter();
            IndicationList = new ObservableCollection<Indication>();
        }
    }

    /// <summary>
    /// Passed as the navigation parameter. Title and Message form the invitation text, and DataItem
    /// selects item-scoped or app-wide invitations.
    /// </summary>
    public class InvitedViewModelParameter
    {
        public InvitedViewModelParameter()
        {
            DataItem = new DataItem();
        }
        public string Title { get; set; }
        public string Message { get; set; }
        public DataItem DataItem { get; set; }
    }
}
