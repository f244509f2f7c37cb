/*
 * Builds the first step of the data item form: a switch that chooses between a CPF and a CNPJ
 * field, then title, subtitle and body fields, with a Next or Save button below. Every field is
 * two-way bound to the view model's CurrentNewDataItem, and each hint and helper text comes from
 * CurrentPagePlaceholder. The switch does not bind to the view model. It calls
 * LoadPlaceholderByDataItemType, and the document fields then show or hide through
 * IsPhysicalPerson. The Return key moves focus from the document field to the title, then the
 * subtitle, then the body.
 */
using Xamarin.Forms;
using Naylah.Xamarin.Extensions;
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels.DataItemWorkFlow;
namespace FenroRio.Views.DataItemWorkFlow
{
	public class DataItemDescriptionPage : ContentPageDataBase<DataItemDescriptionViewModel>
	{
		public override void OnCreate()
		{
			// The title follows PageTitle, so the view model can rename the page without the view
			// rebuilding anything.
			this.SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));
			var mainGrid = new Grid();
			// Row 0 takes the remaining height for the form, and row 1 sizes itself to the
			// buttons.
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.Children.Add(DescriptionInfoLayout(), 0, 0);
			// Next and Save share the same cell and both run NextCommand. Only Save has a
			// visibility binding, which is CurrentParameter.IsSaveMode.
			mainGrid.Children.Add(ButtonNext(), 0, 1);
			mainGrid.Children.Add(ButtonSave(), 0, 1);
			// Wrapping the grid in a scroll view keeps the lower fields and buttons reachable when
			// the keyboard takes part of the screen.
			Content = mainGrid.ToScrollView();
		}

		/// <summary>
		/// Returns a switch and a label in a row. The row is shown only while
		/// CurrentNewDataItem.IsCompanyOrDepartment is true.
		/// </summary>
		View SwitchPersonType()
		{
			// Kept in a local so the off branch can restore the label's first text.
			var title = "Pessoa Juridica";
			var label = new Controls.CustomLabel(new CustomLabelParameter { FontType = Helpers.FontHelper.FontType.SemiBold, Text = title });
			var @switch = new Switch { OnColor = StyleKit.AccentColor };
			@switch.Toggled += (sender, e) =>
			{
				// The label names the person type that the switch will change to, not the current
				// one. It starts as "Pessoa Juridica" while the switch is off, and turning it on
				// changes the label to "Pessoa Física" and passes true.
				if(e.Value)
				{
					label.Text = "Pessoa Física";
					Vm.LoadPlaceholderByDataItemType(true);
				}
				else
				{
					label.Text = title;
					Vm.LoadPlaceholderByDataItemType(false);
				}
			};

			var stack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					@switch,
					label
				}
			};

			// This binds the stack, so when the row is hidden its switch and label are hidden with
			// it.
			stack.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentNewDataItem.IsCompanyOrDepartment));
			return stack;
		}

		View DescriptionInfoLayout()
		{
			// Cpf Entry
			var cpfEntry = new Controls.CustomEntry(new Controls.CustomEntryParameter { Mask = "XXX.XXX.XXX-XX" }) { ReturnType = ReturnType.Next, Keyboard = Keyboard.Numeric };
			// The CPF and CNPJ entries write to the same Company.DocumentNumber. Only one of them
			// is visible at a time, chosen by IsPhysicalPerson; the hidden one doesn't mask, so it
			// leaves the number typed in the other as it is.
			cpfEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentNewDataItem.Company.DocumentNumber, BindingMode.TwoWay));
			// The hint is empty here because the binding below supplies it from the placeholder
			// data.
			var cpfTextInputLayout = new Controls.CustomSfTextInputLayout(cpfEntry, "", Syncfusion.XForms.TextInputLayout.ContainerType.Filled);
			// Set Cpf Hint Binding
			cpfTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Document.Hind));
			cpfTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HelperTextProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Document.Helper));
			// The entry and its surrounding layout each bind IsVisible on their own, so both must
			// change together if the visibility rule changes.
			cpfTextInputLayout.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.IsPhysicalPerson));
			cpfEntry.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.IsPhysicalPerson));

			// CNPJ Entry
			var cnpjEntry = new Controls.CustomEntry(new Controls.CustomEntryParameter { Mask = "XX.XXX.XXX/XXXX-XX" }) { ReturnType = ReturnType.Next, Keyboard = Keyboard.Numeric };
			cnpjEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentNewDataItem.Company.DocumentNumber, BindingMode.TwoWay));
			var cnpjTextInputLayout = new Controls.CustomSfTextInputLayout(cnpjEntry, "", Syncfusion.XForms.TextInputLayout.ContainerType.Filled);
			// Set CNPJ Hint Binding
			cnpjTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Document.Hind));
			cnpjTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HelperTextProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Document.Helper));
			// The inverse converter gives the CNPJ field the opposite visibility of the CPF field,
			// so exactly one of the two shows at a time.
			cnpjTextInputLayout.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.IsPhysicalPerson, BindingMode.Default, new Converters.InverseBoolToVisibilityConverter()));
			cnpjEntry.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.IsPhysicalPerson, BindingMode.Default, new Converters.InverseBoolToVisibilityConverter()));

			// Title Entry
			var titleEntry = new Controls.CustomEntry { ReturnType = ReturnType.Next };
			titleEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentNewDataItem.Description.Title, BindingMode.TwoWay));
			var titleTextInputLayout = new Controls.CustomSfTextInputLayout(titleEntry, "", Syncfusion.XForms.TextInputLayout.ContainerType.Filled);
			// Set Title Hint binding
			titleTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Title.Hind));
			titleTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HelperTextProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Title.Helper));


			// Subtitle Entry
			var subtitleEntry = new Controls.CustomEntry { ReturnType = ReturnType.Next };
			subtitleEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentNewDataItem.Description.SubTitle, BindingMode.TwoWay));
			var subtitleTextInputLayout = new Controls.CustomSfTextInputLayout(subtitleEntry, "", Syncfusion.XForms.TextInputLayout.ContainerType.Filled);
			// Set Subtitle Hint binding
			subtitleTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Subtitle.Hind));
			subtitleTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HelperTextProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Subtitle.Helper));

			// Body Editor
			var bodyEdit = new Controls.CustomEditor(NamedSize.Medium, Helpers.FontHelper.FontType.Regular);
			// The body is an Editor, not an Entry, so it accepts multiple lines and gets no
			// ReturnCommand at the end of the focus chain.
			bodyEdit.SetBinding(Editor.TextProperty, CreateBinding(vm => vm.CurrentNewDataItem.Description.Body, BindingMode.TwoWay));
			var bodyTextInputLayout = new Controls.CustomSfTextInputLayout(bodyEdit, "", Syncfusion.XForms.TextInputLayout.ContainerType.Filled);
			// Set Body Hint Binding
			bodyTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Description.Hind));
			bodyTextInputLayout.SetBinding(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HelperTextProperty, CreateBinding(vm => vm.CurrentPagePlaceholder.Description.Helper));

			// Both document entries jump to the title, so the chain works whichever of the two is
			// visible.
			cpfEntry.ReturnCommand = new Command(() =>
			{
				titleEntry.Focus();
			});

			cnpjEntry.ReturnCommand = new Command(() =>
			{
				titleEntry.Focus();
			});

			titleEntry.ReturnCommand = new Command(() =>
			{
				subtitleEntry.Focus();
			});

			subtitleEntry.ReturnCommand = new Command(() =>
			{
				bodyEdit.Focus();
			});

			// The children are added in the same order as the focus chain, with the switch row
			// first.
			var grid = new StackLayout
			{
				Spacing = 0,
				Children =
				{
					SwitchPersonType(),
					cpfTextInputLayout,
					cnpjTextInputLayout,
					titleTextInputLayout,
					subtitleTextInputLayout,
					bodyTextInputLayout
				}
			};

			return new Controls.CustomFrame(grid);
		}

		View ButtonSave()
		{
			var buttonStack = new Controls.ButtonStackLayout();
			buttonStack.LabelButton.Text = "Salvar";
			// The tap behavior runs the command when the whole ButtonStackLayout is tapped, not
			// only the label.
			buttonStack.Behaviors.Add(new TapViewBehavior
			{
				Command = Vm.NextCommand
			});

			buttonStack.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsSaveMode));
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

		/// <summary>
		/// Passes true to the base page constructor.
		/// </summary>
		public DataItemDescriptionPage() : base(true) { }
	}
}
