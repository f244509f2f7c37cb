/*
 * Drives the terms-of-use screen. Navigation hands in a TermsOfUseParameter that names what is
 * being accepted and carries a callback. Accepting records the acceptance for the current user and
 * then runs that callback. If the user already has a record for the same ReferencyId, only its
 * date is updated; otherwise a new one is created, and either result is appended to the user's
 * in-memory TermsOfUseAccepteds. Refusing goes back without touching any record, and errors from
 * the service or the callback are shown through DialogExceptionService.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;
using FenroRio.Services.TermsOfUse;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class TermsOfUseViewModel : FenroRioViewModelBase
    {
        private TermsOfUseParameter _currentParameter;
        /// <summary>
        /// Set by the constructor; performs the create and update calls for stored acceptances.
        /// </summary>
        TermsOfUseAcceptedService termsOfUseAcceptedService { get; set; }


        #region Constructors

        public TermsOfUseViewModel(TermsOfUseAcceptedService _termsOfUseAcceptedService
            )
        {
            termsOfUseAcceptedService = _termsOfUseAcceptedService;

        }


        #endregion

        #region Base Methods

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // The cast runs before LoadData's try block, so a parameter of another type throws
            // here instead of reaching the error dialog. A null parameter passes the cast and
            // leaves CurrentParameter null.
            await LoadData((TermsOfUseParameter)parameter);
        }

        #endregion

        #region Action Methods

        private async Task LoadData(TermsOfUseParameter termsOfUseParameter)
        {
            try
            {
                SetIsLoading(true);

                ResetProps();

                CurrentParameter = termsOfUseParameter;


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

        private async Task AcceptTerms()
        {
            try
            {
                SetIsLoading(true);

                // Matches on ReferencyId only, not ReferencyType, so an existing acceptance with
                // the same id is updated whatever its type.
                var termoUse = CurrentApplicationUser.TermsOfUseAccepteds.FirstOrDefault(x => x.ReferencyId == CurrentParameter.ReferencyId);

                if(termoUse != null)
                {
                    termoUse = await termsOfUseAcceptedService.Update(new Core.Data.Commands.TermsOfUseAcceptedUpdateCommand()
                    {
                        Date = DateTimeOffset.Now,
                        Id = termoUse.Id
                    });
                }
                else
                {
                    termoUse = await termsOfUseAcceptedService.Create(new Core.Data.Commands.TermsOfUseAcceptedCreateCommand()
                    {
                        ApplicationUserId = CurrentApplicationUser.Id,
                        Date = DateTimeOffset.Now,
                        ReferencyId = CurrentParameter.ReferencyId,
                        ReferencyType = CurrentParameter.ReferencyType
                    });
                }

                // A null service result is not added to the user's list, but the callback below
                // still runs.
                if (termoUse != null)
                    CurrentApplicationUser.TermsOfUseAccepteds.Add(termoUse);

                // The caller's continuation runs only after the record is saved; a service
                // exception jumps to the catch and skips it.
                await CurrentParameter.CurrentTask.Invoke();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                // Runs on every path, so the loading state is cleared even when the save or the
                // callback throws.
                SetIsLoading(false);
            }
        }

        private async Task RefuseTerms()
        {
            await NavigationService.GoBack(false);
        }

        #endregion

        #region Helper

        private void ResetProps()
        {
            CurrentParameter = new TermsOfUseParameter();
        }
        #endregion


        #region Commands

        /// <summary>
        /// Expression-bodied, so every read of the property builds a new RelayCommand. The command
        /// does not await the async lambda, so AcceptTerms catches its own exceptions.
        /// </summary>
        public RelayCommand AcceptTermsCommand => new RelayCommand(async () => { await AcceptTerms(); });
        public RelayCommand RefuseTermsCommand => new RelayCommand(async () => { await RefuseTerms(); });

        #endregion

        #region Properties

        public TermsOfUseParameter CurrentParameter
        {
            get => _currentParameter;
            set => Set(ref _currentParameter, value);
        }


        #endregion
    }


    public class TermsOfUseParameter 
    {

        public string ReferencyId { get; set; }
        public TermsOfUseAccepted.TypeTerm ReferencyType { get; set; }

        /// <summary>
        /// Awaited by AcceptTerms once acceptance is stored, letting the page that asked for
        /// consent carry on with its own action.
        /// </summary>
        public Func<Task> CurrentTask { get; set; }
        public Core.Data.DataModels.TermsOfUse TermsOfUse { get; set; }
    }
}
