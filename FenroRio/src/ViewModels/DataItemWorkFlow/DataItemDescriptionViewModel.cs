/*
 * Wizard step for the item's basic information: title, description and the company's CPF or CNPJ
 * document. On arrival, ResetProps uses the stored document number to choose CPF or CNPJ labels
 * and validation. NextCommand first validates the fields. It then creates the item when it has no
 * Id, or updates it otherwise, adopts the returned item and either pushes the payment method page
 * or goes back. ValidatedNext reads its labels from CurrentPagePlaceholder, so
 * LoadPlaceholderByDataItemType must have run first.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Extensions;
using FenroRio.Resources;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public class DataItemDescriptionViewModel : DataItemBaseWorkFlow
    {
        /// <summary>
        /// Selects CPF labels and validation when true, and CNPJ labels and validation when false.
        /// </summary>
        private bool _isPhysicalPerson;

        public DataItemDescriptionViewModel(DataItemService _dataItemService) : base(_dataItemService)
        {
        }

        private CurrentPagePlaceholder _currentPagePlaceholder;


        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            CurrentParameter = (DataItemWorkFlowParameter)parameter ?? new DataItemWorkFlowParameter();
            CurrentNewDataItem = CurrentParameter.CurrentDataItem;
            ResetProps();
        }

        /// <summary>
        /// Builds generic labels first and then, for Company items only, replaces all four with
        /// versions that depend on isPhysicalPerson. Each call on a Company item also clears the
        /// document number.
        /// </summary>
        public void LoadPlaceholderByDataItemType(bool isPhysicalPerson=false)
        {
            CurrentPagePlaceholder = new CurrentPagePlaceholder()
            {
                Title = new PagePropertyPlaceholder()
                {
                    Hind = "Título",
                    Helper = ""
                },
                Subtitle = new PagePropertyPlaceholder()
                {
                    Hind="Sub-Título",
                    Helper =""
                },
                Description =new PagePropertyPlaceholder()
                {
                    Hind="Descrição",
                    Helper =""
                },
                Document=new PagePropertyPlaceholder()
                {
                    Hind="Documento",
                    Helper="Informe a Identificação"
                }
            };
            // string.Equals is an ordinal, case-sensitive match. A null Type throws here.
            if (CurrentNewDataItem.Type.Equals("Company"))
            {
                //Adjust the pages labels
                CurrentPagePlaceholder.Title = isPhysicalPerson ?
                    new PagePropertyPlaceholder()
                    {
                        Hind="Nome do Estabelecimento",
                        Helper= "Nome que aparecerá para os clientes"
                    }
                    : new PagePropertyPlaceholder()
                    {
                        Hind="Nome Fantasia",
                        Helper= "Nome que aparecerá para os clientes"
                    };
                // A physical person gets the responsible person's name, while a company gets its
                // legal name, marked as required.
                CurrentPagePlaceholder.Subtitle = isPhysicalPerson ?
                    new PagePropertyPlaceholder()
                    {
                        Hind="Nome do Responsável",
                        Helper = "Informe o nome completo"
                    }
                    : new PagePropertyPlaceholder()
                    {
                        Hind = "Razão Social",
                        Helper = "(Obrigatório)"
                    };
                CurrentPagePlaceholder.Description = new PagePropertyPlaceholder()
                {
                    Hind="Descrição",
                    Helper= "Faça uma breve descrição do seu estabelecimento (Obrigatório)"
                };
                CurrentPagePlaceholder.Document = isPhysicalPerson ?
                    new PagePropertyPlaceholder()
                    {
                        Hind="CPF",
                        Helper = "Informe o CPF do responsável pelo estabelecimento (Obrigatório)"
                    }
                    : new PagePropertyPlaceholder()
                    {
                        Hind= "CNPJ",
                        Helper = "Informe o CNPJ do seu estabelecimento (Obrigatório)"
                    };
                // Blanks the number on every call for Company items, so switching between CPF and
                // CNPJ starts from an empty field; this assumes Company is not null.
                CurrentNewDataItem.Company.DocumentNumber = "";
            }
            // Set for every item type, so non-Company items are still validated as CPF or CNPJ.
            IsPhysicalPerson = isPhysicalPerson;
        }

        public RelayCommand NextCommand
        {
            get
            {
                // Validation runs before the try block. A failed check therefore returns without
                // showing the loading dialog, and an exception thrown inside ValidatedNext does
                // not reach DialogExceptionService here.
                return new RelayCommand(async () =>
                {
                    //validations
                    if (!await ValidatedNext())//if is not validate
                        return;
                    //do next
                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");
                        // This placeholder instance is replaced in both branches below.
                        DataItem dataItem = new DataItem();
                        // When there is no Id, the item is created. The create command sends only
                        // the description, type, document number, data store and user; other
                        // fields of CurrentNewDataItem are not included.
                        if (string.IsNullOrEmpty(CurrentNewDataItem?.Id))
                        {
                            dataItem = await DataItemService.CreateByCommand(new CreateDataItemCommand()
                            {
                                DataStoreId = CurrentApplication.DataStoreId,
                                Description = CurrentNewDataItem.Description,
                                Type = CurrentNewDataItem.Type,
                                ApplicationUserId = CurrentApplicationUser.Id,
                                CompanyInfo = new CreateDataItemCompanyInfo()
                                {
                                    DocumentNumber = CurrentNewDataItem.Company.DocumentNumber
                                }
                            });
                        }
                        else
                        {
                            dataItem = await DataItemService.Update(CurrentNewDataItem);
                        }
                        //verify the creartion
                        if (!string.IsNullOrEmpty(dataItem?.Id))
                        {
                            // Adopting the returned item gives it a server Id, so the next step
                            // receives it and a second press of Next takes the Update branch
                            // instead of creating another item.
                            CurrentNewDataItem = dataItem; 
                            if (CurrentParameter.IsNextAndBackMode)
                                await NavigationService.NavigateAsync(new DataItemPaymentMethodPage(), new DataItemWorkFlowParameter()
                                {
                                    CurrentDataItem = CurrentNewDataItem
                                }, true);
                            // Mode holds a single value, so at most one of these two branches
                            // runs.
                            if (CurrentParameter.IsSaveMode)
                            {
                                await NavigateBack();
                            }
                        }
                        else
                        {
                            await UserDialogService.AlertAsync("Ops!", ErrorMessage);
                        }

                    }
                    catch (Exception e)
                    {
                        await Services.Dialog.DialogExceptionService.Show(e);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                });
            }
        }

        /// <summary>
        /// Appends one line per failed check and returns true only when nothing was appended. For
        /// example, an empty title plus an invalid CNPJ in company mode gives "- Nome Fantasia está
        /// vazio" and "- CNPJ Inválido" in a single alert. The labels come from the current
        /// placeholders, so the messages follow the chosen mode.
        /// </summary>
        private async Task<bool> ValidatedNext()
        {
            string msg = "";
            //1 - verificando cabeçalho
            if (string.IsNullOrEmpty(CurrentNewDataItem?.Description?.Title))
                msg += $"- {CurrentPagePlaceholder.Title.Hind} está vazio\n";
            if (string.IsNullOrEmpty(CurrentNewDataItem?.Description?.Body))
                msg += $"- {CurrentPagePlaceholder.Description.Hind} está vazia\n";
            //2 - verificando CNPJ ou CPF
            if (string.IsNullOrEmpty(CurrentNewDataItem?.Company?.DocumentNumber))
                msg += $"- Número do documento está vazio\n";
            else
            {
                // The number is checked only when it is non-empty, and exactly one of the CPF or
                // CNPJ checks applies, depending on IsPhysicalPerson.
                if (IsPhysicalPerson && !CurrentNewDataItem.Company.DocumentNumber.IsCPF())
                    msg += $"- CPF Inválido\n";
                if (!IsPhysicalPerson && !CurrentNewDataItem.Company.DocumentNumber.IsCNPJ())
                    msg += $"- CNPJ Inválido\n";
            }      
            //do validation and show alert if need
            if (!string.IsNullOrEmpty(msg))
                await UserDialogService.AlertAsync(msg, "Ops! Parece que faltou algo");
            // An empty message means every check passed.
            return string.IsNullOrEmpty(msg);
        }

        /// <summary>
        /// Reads the document number before LoadPlaceholderByDataItemType clears it, then writes it
        /// back. A stored number that passes IsCPF selects physical-person mode. A null or empty
        /// number, or one that fails IsCPF, selects CNPJ mode.
        /// </summary>
        private void ResetProps()
        {
            PageTitle = "Informações Básicas";
            // The mode follows the stored document number, which is kept across the visit.
            var documentNumber = CurrentNewDataItem?.Company?.DocumentNumber;
            // Comparing with true keeps a null number from passing as CPF.
            LoadPlaceholderByDataItemType(documentNumber?.IsCPF() == true);
            // Restores the number cleared by the load call; empty values need no restoring.
            if (!string.IsNullOrEmpty(documentNumber) && CurrentNewDataItem?.Company != null)
                CurrentNewDataItem.Company.DocumentNumber = documentNumber;
        }

        public bool IsPhysicalPerson
        {
            get
            {
                return _isPhysicalPerson;
            }
            set
            {
                Set(ref _isPhysicalPerson, value);
            }
        }

        /// <summary>
        /// Replaced as a whole by LoadPlaceholderByDataItemType, and only this setter raises a
        /// change notification.
        /// </summary>
        public CurrentPagePlaceholder CurrentPagePlaceholder
        {
            get
            {
                return _currentPagePlaceholder;
            }
            set
            {
                Set(ref _currentPagePlaceholder, value);
            }
        }

        
    }

    #region auxiliary entities

    /// <summary>
    /// Neither this class nor PagePropertyPlaceholder raises change notifications, so changes to
    /// their properties are not announced to bindings.
    /// </summary>
    public class CurrentPagePlaceholder
    {
        public PagePropertyPlaceholder Title { get; set; }
        public PagePropertyPlaceholder Subtitle { get; set; }
        public PagePropertyPlaceholder Description { get; set; }
        public PagePropertyPlaceholder Document { get; set; }
    }

    public class PagePropertyPlaceholder
    {
        /// <summary>
        /// Hind holds the field label, which ValidatedNext also quotes in its messages; Helper
        /// holds the accompanying hint text.
        /// </summary>
        public string Hind { get; set; }
        public string Helper { get; set; }
    }

    #endregion auxiliary entities
}
