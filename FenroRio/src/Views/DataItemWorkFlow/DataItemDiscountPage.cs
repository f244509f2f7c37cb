/*
 * Builds the discount step of the data item form: a two-digit percent entry bound to
 * DiscountPercent, with a line that shows what the discount would be on a sample price. Below the
 * form, row 1 holds either a Back/Next pair, shown when CurrentParameter.IsNextAndBackMode is
 * true, or a Save button, shown when CurrentParameter.IsSaveMode is true. Next and Save both run
 * the view model's NextCommand.
 */
using System;

using Xamarin.Forms;
using Naylah.Xamarin.Extensions;
using FenroRio.Helpers;
using FenroRio.ViewModels.DataItemWorkFlow;
using FenroRio.Controls;
namespace FenroRio.Views.DataItemWorkFlow
{
	public class DataItemDiscountPage : ContentPageDataBase<DataItemDiscountViewModel>
	{
		public override void OnCreate()
		{
			base.SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));
			var mainGrid = new Grid();
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.Children.Add(ContentPage(), 0, 0);
			mainGrid.Children.Add(ActionButtons(), 0, 1);
			mainGrid.Children.Add(ButtonSave(), 0, 1);
			Content = mainGrid.ToScrollView();
		}

		View ContentPage()
		{
			
			// This is a fixed sample price used only to work out the simulation text. It is never
			// sent to the view model.
			var priceSimulate = 10.00;

			var simulate = new CustomLabel(new CustomLabelParameter
			{
				Text = ""
			});

			var percentDiscount = new CustomEntry(new CustomEntryParameter
			{
				
			})
			{
				Keyboard = Keyboard.Numeric,
				MaxLength = 2
			};
			percentDiscount.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.DiscountPercent));

			percentDiscount.Focused += (sender, e) =>
			{
				if (e != null)
				{
					if(e.IsFocused) 
					{
						// Clearing the text fires TextChanged with an empty value, so the
						// simulation line hides until a new number is typed.
						percentDiscount.Text = "";
					}
					
				}
			};

			percentDiscount.TextChanged += (sender, e) =>
			{
				int percent;
				// An empty value, a single "0", or text that does not parse as an int all hide the
				// simulation. Only a positive number produces one.
				if(string.IsNullOrEmpty(e?.NewTextValue) || e.NewTextValue.Equals("0") || !int.TryParse(e.NewTextValue, out percent))
				{
					simulate.Text = "";
					simulate.IsVisible = false;
				}
				else
				{
					// For example, a percent of 15 gives 10.00 * 15 / 100 = 1.5, which is shown as
					// a currency amount in the current culture's format.
					var value = (double)priceSimulate * percent / 100;

					simulate.Text = $"Simulação: \nA cada {priceSimulate.ToString("C")} -> {value.ToString("C")} de desconto.";
					simulate.IsVisible = true;					
				}
			};

			var percentInputLayout = new CustomSfTextInputLayout(percentDiscount, "Informe um número de desconto de até 30%", Syncfusion.XForms.TextInputLayout.ContainerType.None)
			{
				HelperText = "Aumente suas vendas oferecendo um desconto de até 30% para seus clientes, este número será exibido sobre o seu estabelecimento na tela inicial, assim ganhando um grande destaque.  \n\nO desconto será aplicado no final de cada pedido."
			};


			var stack = new StackLayout();

			stack.Children.Add(percentInputLayout);
			stack.Children.Add(simulate);
			return new CustomFrame(stack);
		}

		View ButtonSave()
		{
			var buttonStack = new Controls.ButtonStackLayout();
			buttonStack.LabelButton.Text = "Salvar";
			buttonStack.Behaviors.Add(new TapViewBehavior
			{
				Command = Vm.NextCommand
			});

			buttonStack.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsSaveMode));
			return buttonStack;
		}

		View ActionButtons()
		{
			var grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			grid.Children.Add(ButtonBack(), 0, 0);
			grid.Children.Add(ButtonNext(), 1, 0);

			// Both navigation buttons share this one binding, so they are shown or hidden
			// together.
			grid.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsNextAndBackMode));
			return grid;
		}

		View ButtonBack()
		{
			var buttonStack = new Controls.ButtonStackLayout();
			buttonStack.LabelButton.Text = "Voltar";
			buttonStack.Behaviors.Add(new TapViewBehavior
			{
				Command = new Command(()=>
				{
					// Goes back through the view model's navigation service, so the view model's
					// NextCommand is not run.
					Vm.NavigationService.GoBack(false);
				})
			});

			return buttonStack;
		}

		View ButtonNext()
		{
			var buttonStack = new Controls.ButtonStackLayout();
			buttonStack.LabelButton.Text = "Próximo";
			buttonStack.Behaviors.Add(new TapViewBehavior
			{
				Command = Vm.NextCommand
			});
			return buttonStack;
		}

		public DataItemDiscountPage() : base(true) { }
	}
}
