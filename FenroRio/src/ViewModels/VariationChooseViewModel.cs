/*
 * Lets the user narrow a data item's variations to one by choosing one option per variation grid,
 * then add that variation to the cached shopping cart or open a booking for it. On first
 * navigation the parameter is stored and LoadVariations builds one VariationGridList entry per
 * distinct grid. Each option choice goes through ChangeOption, which either resolves
 * SelectedVariation once every grid has a choice or recomputes which options are still available
 * from stock. The grid collection is then rebuilt and the derived visibility flags are raised. The
 * commands read SelectedVariation and SalesQuantiy.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Database;
using FenroRio.Services.Client;
using FenroRio.Extensions;
using FenroRio.Models;
using FenroRio.Services.Dialog;
using FenroRio.Services.Error;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Naylah.Xamarin.Extensions;
using Xamarin.Essentials;

namespace FenroRio.ViewModels
{
	public class VariationChooseViewModel : FenroRioViewModelBase
	{
		VariationChooseParameter _currentParameter;
		public VariationChooseParameter CurrentParameter
		{ get { return _currentParameter; }
			set { Set(ref _currentParameter, value); }
		}

		Variation _selectedVariation;
		public Variation SelectedVariation
		{ get { return _selectedVariation; }
			set { Set(ref _selectedVariation, value); }
		}

		ObservableCollection<VariationGridList> _variationGridList;
		public ObservableCollection<VariationGridList> VariationGridList
		{
			get { return _variationGridList; }
			set
			{
				Set(ref _variationGridList, value);
				// Raised again after Set because Set skips notification when the same instance is
				// assigned.
				RaisePropertiesChanged(() => VariationGridList);
			}
		}

		List<VariationGridList> _currentVariationList;
		public List<VariationGridList> CurrentVariationList
		{ get { return _currentVariationList; }
			set { Set(ref _currentVariationList, value); }
		}

		int _salesQuantiy;
		public int SalesQuantiy
		{
			get { return _salesQuantiy; }
			set { Set(ref _salesQuantiy, value); }
		}

		string _bookingButtonText;
		public string BookingButtonText
		{ get { return _bookingButtonText; }
			set { Set(ref _bookingButtonText, value); }
		}

		public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
		{
			// Any other mode, such as returning from the option page, keeps the current grids and
			// selections instead of reloading them.
			if (mode != Naylah.Xamarin.Services.NavigationService.NavigationMode.New) return;
			CurrentParameter = (VariationChooseParameter)parameter ?? new VariationChooseParameter();
			await LoadData();
		}

		async Task LoadData()
		{
			try
			{
				// Order matters: the reset clears the old selection before the grids are rebuilt,
				// and the bindings are raised only after both.
				ResetProps();
				LoadVariations();
				RaiseProps();
			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
			}
		}

		void RaiseProps()
		{
			RaisePropertyChanged(() => SelectedVariation);
			RaisePropertyChanged(() => AddVariationToCartVisible);
			RaisePropertyChanged(() => AlreadyAddToCart);
			RaisePropertyChanged(() => CreateBookingVisible);
		}

		void LoadVariations()
		{
			// The data item's own list is overwritten, so SetAvailability and ChangeOption later
			// search only the non-deleted variations, sorted by TitlePresentation.
			CurrentParameter.SelectedDataItem.Variations = CurrentParameter.SelectedDataItem.Variations
				 .Where(x => !x.Deleted).OrderBy(x => x.TitlePresentation).ToList();

			// Grids are taken from every option, including deleted ones, so a grid reached only
			// through deleted options ends up with an empty option list.
			var variationsGrids = CurrentParameter.SelectedDataItem.Variations
				 .SelectMany(x => x.VariationsOptions.Select(y => y.VariationGrid))
				 .DistinctBy(x => x.Id)
				 .OrderBy(x => x.Title)
				 .ToList();

			var options = CurrentParameter.SelectedDataItem.Variations
				 .SelectMany(x => x.VariationsOptions)
				 .Where(x => !x.Deleted)
				 .DistinctBy(x => x.Id)
				 .OrderBy(x => x.Title)
				 .ToList();

			// Every option starts available; only SetAvailability narrows this, using stock.
			options.ForEach(x => x.Available = true);
			variationsGrids.ForEach(x => x.Options = options.Where(y => y.VariationGridId.Equals(x.Id)).ToList());

			// A grid with exactly one option gets it preselected; otherwise a new VariationOption
			// is used, which the selection checks treat as unchosen when its Id is null or empty.
			VariationGridList = variationsGrids.Select(x => new VariationGridList
			{
				VariationGrid = x,
				SelectedOption = x.Options.Count == 1 ? x.Options.FirstOrDefault() : new VariationOption()
			}).ToObservableCollection();
		}

		/// <summary>
		/// A variation matches when it contains at least as many of the chosen option Ids as there
		/// are chosen options. With Red chosen, Large stays available only if some matching
		/// variation with stock above zero contains Large. With nothing chosen, 0 &gt;= 0 lets
		/// every variation match, so availability reflects stock alone.
		/// </summary>
		void SetAvailability()
		{
			var selectedOptions = VariationGridList.Where(x => !string.IsNullOrEmpty(x.SelectedOption?.Id)).Select(x => x.SelectedOption).ToList();
			var variations = CurrentParameter.SelectedDataItem.Variations
				 .Where(x => x.VariationsOptions.Count(y => selectedOptions.Any(z => z.Id.Equals(y.Id))) >= selectedOptions.Count).ToList();

			foreach (var grid in VariationGridList)
			{
				grid.VariationGrid.Options.ToList().ForEach(x => x.Available = variations.Any(y => y.StockInfo.Quantity > 0 && y.VariationsOptions.Any(z => z.Id.Equals(x.Id))));
			}
		}

		public async Task ChangeOption(VariationOption option)
		{
			try
			{
				if (!option.Available)
				{
					await UserDialogService.AlertAsync($"Opção: {option.Title} não disponível no momento", null, null);
					return;
				}

				SelectedVariation = null;

				// Replaces the choice in the grid whose Id equals the option's VariationGridId.
				VariationGridList.FirstOrDefault(x => x.VariationGrid.Id.Equals(option.VariationGridId)).SelectedOption = option;

				var selectedOptions = VariationGridList.Where(x => !string.IsNullOrEmpty(x.SelectedOption?.Id)).Select(x => x.SelectedOption).ToList();

				// Once every grid has a choice, the first variation that contains all chosen
				// options becomes the selection; availability is then left as it was.
				if (VariationGridList.All(x => !string.IsNullOrEmpty(x.SelectedOption.Id)))
				{
					SelectedVariation = CurrentParameter.SelectedDataItem.Variations
						.Where(x => x.VariationsOptions.Count(y => selectedOptions.Any(z => z.Id.Equals(y.Id))) >= selectedOptions.Count).FirstOrDefault();

					// Booking label uses the variation's final price presentation.
					BookingButtonText = $"Reservar {SelectedVariation.TitleWithDataItemPresentation} - {SelectedVariation.Price.FinalPricePresentation}";
				}
				else
				{
					SetAvailability();
				}
					

				//Garantindo que a seleção não seja perdida fazendo com que refaça a pintura da tela de uma forma limpa.
				CurrentVariationList = VariationGridList.ToList();
				// New wrapper objects are created while the same grid and option instances are
				// reused.
				VariationGridList = CurrentVariationList.Select(x => new VariationGridList
				{
					VariationGrid = x.VariationGrid,
					SelectedOption = x.SelectedOption
				}).ToObservableCollection();

				// The visibility flags depend on SelectedVariation and must be raised after it
				// changes.
				RaiseProps();
			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
			}
		}

		void ResetProps()
		{
			VariationGridList = new ObservableCollection<VariationGridList>();
			SelectedVariation = null;
			// Quantity starts at 1; the quantity command never takes it below 1.
			SalesQuantiy = 1;
		}

		/// <summary>
		/// Each read of this property builds a new command instance.
		/// </summary>
		public RelayCommand<VariationGridList> SelectGridOptionCommand
		{
			get
			{
				return new RelayCommand<VariationGridList>(async (g) =>
				{
					try
					{
						//Reset
						g.SelectedOption = new VariationOption();
						// Clearing this grid's choice first makes the availability shown for its
						// options depend only on the other grids' selections.
						SetAvailability();
						await NavigationService.NavigateAsync(new VariationOptionChoosePage(), g.VariationGrid, false);
					}
					catch (Exception ex)
					{
						await DialogExceptionService.Show(ex);
					}
				});
			}
		}

		public RelayCommand AddToCartCommand
		{
			get
			{
				return new RelayCommand(async () =>
				{
					try
					{
						// In this mode the item is saved without the data item and the
						// establishment check below is skipped.
						if (CurrentParameter.NavigationMode is DataItemDetailNavigationMode.AddInCurrentShoppingCard)
						{
							if (await FinancialRequestItemCachedService.Save(SelectedVariation.ToFinancialRequestItemCached(SalesQuantiy)))
							{
								UserDialogService.Toast($"{SelectedVariation.TitleWithDataItemPresentation} adicionado no carrinho");
								await NavigationService.GoBack();
							}
							await NavigationService.GoBack();
							return;
						}

						var itens = await FinancialRequestItemCachedService.GetAll(true);
						if (itens?.Count > 0)
						{
							if (CurrentParameter?.SelectedDataItem?.Parent != null)
							{
								if (CurrentParameter.SelectedDataItem.Parent.Type.Equals(Core.Data.Enums.DataItemEnums.DataItemType.Establishment.ToString()))
								{
									// Only the first cached item's ParentId is compared; if it
									// belongs to another establishment, the user must agree to
									// remove every cached item or the command stops.
									if (!string.IsNullOrEmpty(itens.FirstOrDefault()?.ParentId) && !itens.FirstOrDefault().ParentId.Equals(CurrentParameter.SelectedDataItem.ParentId))
									{
										if (!await UserDialogService.ConfirmAsync("Existe um carrinho em aberto para outro estabelecimento, limpe o seu carrinho se você ainda quiser pedir esse item.", "Confirmação", "Limpar o carrinho e adicionar", "Cancelar"))
											return;

										foreach (var iten in itens)
											await FinancialRequestItemCachedService.Remove(iten);
									}
								}
							}
						}
						// The finally block hides this indicator on every exit, including the
						// cancel return above.
						UserDialogService.ShowLoading("Adicionando no carrinho...");
						if (await FinancialRequestItemCachedService.Save(SelectedVariation.ToFinancialRequestItemCached(SalesQuantiy, CurrentParameter.SelectedDataItem)))
							UserDialogService.Toast($"{SelectedVariation.TitleWithDataItemPresentation} adicionado no carrinho!");
						await NavigateBack();
					}
					catch (Exception ex)
					{
						await DialogExceptionService.Show(ex);
					}
					finally
					{
						UserDialogService.HideLoading();
					}
				});
			}
		}

		public RelayCommand RedirectAddToBookingCommand
		{
			get
			{
				return new RelayCommand(async () =>
				{
					try
					{
						await NavigationService.NavigateAsync(new BookingEditPage(), new BookingEditViewModelParameter { Variation = SelectedVariation }, true);
					}
					catch (Exception ex)
					{
						await DialogExceptionService.Show(ex);
					}
					finally
					{
						UserDialogService.HideLoading();
					}
				});
			}
		}

		public RelayCommand<string> QuantitySalesOrderChangeCommand
		{
			get
			{
				return new RelayCommand<string>((parameter) =>
				{
					// Any parameter other than "+" decrements the quantity, down to 1.
					if (parameter.Equals("+"))
						SalesQuantiy += 1;
					else if (SalesQuantiy > 1)
						SalesQuantiy -= 1;

					RaisePropertyChanged(() => TotalPriceItemByQuantity);
				});
			}
		}

		/// <summary>
		/// Builds the action label for the current mode and, once a variation is chosen, appends
		/// quantity times InitialPrice formatted as currency: quantity 3 at price 10 appends 30 in
		/// the current culture's currency format.
		/// </summary>
		public string TotalPriceItemByQuantity
		{
			get
			{
				var _tp = string.Empty;

				if (CurrentParameter == null)
					return _tp;

				switch (CurrentParameter.NavigationMode)
				{
					case DataItemDetailNavigationMode.Booking:
						_tp = "Fazer Reserva";
						break;
					case DataItemDetailNavigationMode.AddInCurrentShoppingCard:
						_tp = "Adicionar ao Carrinho";
						break;
					default:
						// Modes not handled above get their label from the numeric value of the
						// mode.
						var modeValue = (int)CurrentParameter.NavigationMode;
						_tp = modeValue >= 0 && modeValue <= 2 ? "Adicionar ao Carrinho" : "Adicionar";
						break;
				}

				if (SelectedVariation != null)
					_tp += $" : {(SalesQuantiy * SelectedVariation.Price.InitialPrice).ToString("C")}";

				return _tp;
			}
		}

		/// <summary>
		/// Resolved from the service container on each access.
		/// </summary>
		public ShoppingCartViewModel ShoppingCartDetailVM => GetService<ShoppingCartViewModel>();

		public bool AlreadyAddToCart
		{
			get 
			{
				if (ShoppingCartDetailVM?.ShoppingCart?.CartItems == null)
					return false;
				
				// True when any cart item's FromItem Id equals the selected variation's Id; with
				// no selection the comparison is made against null.
				return ShoppingCartDetailVM.ShoppingCart.CartItems.Any(x => x.FromItem.Id.Equals(SelectedVariation?.Id));
			}
		}

		public bool AddVariationToCartVisible
		{
			get 
			{
				// This flag and CreateBookingVisible are never both true, since one excludes
				// booking mode and the other requires it.
				if (SelectedVariation == null || AlreadyAddToCart || CurrentParameter.NavigationMode is DataItemDetailNavigationMode.Booking)
					return false;
				
				return true;
			}
		}

		public bool CreateBookingVisible
		{
			get 
			{
				if (SelectedVariation == null || CurrentParameter.NavigationMode != DataItemDetailNavigationMode.Booking)
					return false;
				
				return true;
			}
		}
	}

	/// <summary>
	/// One row of the chooser: a grid with the option currently chosen in it.
	/// </summary>
	public class VariationGridList
	{
		public VariationGridList()
		{
			// Both properties start non-null, so a row built without values still reads as
			// unchosen.
			SelectedOption = new VariationOption();
			VariationGrid = new VariationGrid();
		}

		public VariationGrid VariationGrid { get; set; }
		public VariationOption SelectedOption { get; set; }

		public string AvailableOptions
		{
			get 
			{
				if (VariationGrid?.Options == null)
					return string.Empty;

				string options = string.Empty;
				List<VariationOption> result = VariationGrid.Options.Where(x => x.Available).ToList();

				if (result.Count == 0)
					return string.Empty;

				result.ForEach(new Action<VariationOption>(x => options += $"{x.Title} | "));
				// Strips the trailing " | ", so options Red and Blue give "Red | Blue".
				options = options.Remove(options.Length - 3, 3);

				return options;
			}
		}
		public string Title { get; set; }
	}

	/// <summary>
	/// Navigation argument for OnNavigatedToAsync; NavigationMode picks between the cart and
	/// booking paths and the labels shown.
	/// </summary>
	public class VariationChooseParameter
	{
		public DataItem SelectedDataItem { get; set; }
		public DataItemDetailNavigationMode NavigationMode { get; set; }
	}
}
