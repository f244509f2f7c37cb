/*
 * Builds the payment-method step of the data-item workflow. Five checkboxes are bound two-way to
 * flags on CurrentNewDataItem.PaymentInfo, so ticking a box writes straight into the item being
 * edited. The boxes are stacked inside a CustomFrame. Below the frame, one grid cell holds both a
 * Back/Next pair and a Save button. Which of these appears depends on
 * CurrentParameter.IsNextAndBackMode and IsSaveMode. Next and Save both run the view model's
 * NextCommand, so the difference between the two modes is only in which buttons are offered.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Xamarin.Extensions;
using Xamarin.Forms;

namespace FenroRio.Views.DataItemWorkFlow
{
    public class DataItemPaymentMethodPage : ContentPageDataBase<ViewModels.DataItemWorkFlow.DataItemPaymentMethodViewModel>
    {
        public override void OnCreate()
        {
            //Atribuição dos Atributos
            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));

            // Row 0 (Star) takes the remaining height for the options, and row 1 (Auto) is sized
            // to the buttons. The whole grid is then wrapped in a ScrollView.
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(ContentPage(), 0, 0);
            grid.Children.Add(ActionButtons(), 0, 1);
            // Save is placed in the same cell (0,1) as the Back/Next grid, so the two overlap.
            // Only the visibility bindings keep just one of them shown, and only when the two mode
            // flags are not both true.
            grid.Children.Add(ButtonSave(), 0, 1);
            this.Content = grid.ToScrollView();
        }

        private View ContentPage()
        {
            var checkboxCreditCard = new CheckBox();
            // TwoWay, so toggling the box updates PaymentInfo, and changes made in the view model
            // also re-tick the box.
            checkboxCreditCard.SetBinding(CheckBox.IsCheckedProperty, CreateBinding(vm => vm.CurrentNewDataItem.PaymentInfo.AcceptsCreditCard, BindingMode.TwoWay));

            var labelCreditCard = new CustomLabel(new CustomLabelParameter() { Text = "Aceita Cartão de Crédito" }) { VerticalOptions = LayoutOptions.CenterAndExpand };

            var stackLayoutCreditCard = new StackLayout() { Margin = new Thickness(0,5), Orientation = StackOrientation.Horizontal, Children = { checkboxCreditCard, labelCreditCard } };




            var checkboxDebitCard = new CheckBox();
            checkboxDebitCard.SetBinding(CheckBox.IsCheckedProperty, CreateBinding(vm => vm.CurrentNewDataItem.PaymentInfo.AcceptsDebitCard, BindingMode.TwoWay));

            var labelDebitCard = new CustomLabel(new CustomLabelParameter() { Text = "Aceita Cartão de Débito" }) { VerticalOptions = LayoutOptions.CenterAndExpand };

            var stackLayoutDebitCard = new StackLayout() { Margin = new Thickness(0, 5), Orientation = StackOrientation.Horizontal, Children = { checkboxDebitCard, labelDebitCard } };



            var checkboxTickeFood = new CheckBox();
            checkboxTickeFood.SetBinding(CheckBox.IsCheckedProperty, CreateBinding(vm => vm.CurrentNewDataItem.PaymentInfo.AcceptTicketFood, BindingMode.TwoWay));

            var labelTickeFood = new CustomLabel(new CustomLabelParameter() { Text = "Aceita Vale Refeição" }) { VerticalOptions = LayoutOptions.CenterAndExpand };

            var stackLayoutTicketFood = new StackLayout() { Margin = new Thickness(0, 5), Orientation = StackOrientation.Horizontal, Children = { checkboxTickeFood, labelTickeFood } };



            var checkboxMealTicket = new CheckBox();
            checkboxMealTicket.SetBinding(CheckBox.IsCheckedProperty, CreateBinding(vm => vm.CurrentNewDataItem.PaymentInfo.AcceptMealTicket, BindingMode.TwoWay));

            var labelMealTicket = new CustomLabel(new CustomLabelParameter() { Text = "Aceita Vale Alimentação" }) { VerticalOptions = LayoutOptions.CenterAndExpand };

            var stackLayoutMealTicket = new StackLayout() { Margin = new Thickness(0, 5), Orientation = StackOrientation.Horizontal, Children = { checkboxMealTicket, labelMealTicket } };



            var checkboxMoney = new CheckBox();
            checkboxMoney.SetBinding(CheckBox.IsCheckedProperty, CreateBinding(vm => vm.CurrentNewDataItem.PaymentInfo.AcceptMoney, BindingMode.TwoWay));

            var labelMoney = new CustomLabel(new CustomLabelParameter() { Text = "Aceita Dinheiro" }) { VerticalOptions = LayoutOptions.CenterAndExpand };

            var stackLayoutMoney = new StackLayout() { Margin = new Thickness(0, 5), Orientation = StackOrientation.Horizontal, Children = { checkboxMoney, labelMoney } };



            // Display order differs from build order: money comes first, then credit card, debit
            // card, ticket food and meal ticket.
            var stackLayout = new StackLayout() { Children = { stackLayoutMoney, stackLayoutCreditCard, stackLayoutDebitCard, stackLayoutTicketFood, stackLayoutMealTicket } };

            var customFrame = new CustomFrame(stackLayout);

            return customFrame;
        }

        private View ButtonSave()
        {
            // Vm.NextCommand is read once, when the button is built. A command object assigned
            // later to NextCommand would not reach this button.
            var buttonSave = new ButtonStackLayout() { LabelButton = { Text = "Salvar" }, Behaviors = { new TapViewBehavior { Command = Vm.NextCommand } } };
            buttonSave.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsSaveMode));

            return buttonSave;
        }
        private View ActionButtons()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(ButtonBack(), 0, 0);
            grid.Children.Add(ButtonNext(), 1, 0);
            // The whole Back/Next grid is hidden unless IsNextAndBackMode is true.
            grid.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsNextAndBackMode));
            return grid;
        }



        private View ButtonBack()
        {
            return new ButtonStackLayout()
            {
                LabelButton = { Text = "Voltar" },
                Behaviors = { new TapViewBehavior { Command = new Command(() => { Vm.NavigationService.GoBack(false); }) } }
            };
        }

        private View ButtonNext()
        {
            // Same command instance as Save, so Next and Save behave identically when tapped.
            return new ButtonStackLayout() { LabelButton = { Text = "Próximo" }, Behaviors = { new TapViewBehavior { Command = Vm.NextCommand } } };
        }
        public DataItemPaymentMethodPage() : base(true) { }

    }
}
