/*
 * Builds the delivery-method step of the data item workflow: a framed checkbox tied to the current
 * item's in-hands delivery flag, with navigation buttons beneath it. The Save button and the Next
 * button both run the view model's NextCommand, and Back goes through the view model's navigation
 * service. Which buttons show is not decided when the page is built: two flags on CurrentParameter
 * drive it through visibility bindings.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.Localizations;
using FenroRio.ViewModels.DataItemWorkFlow;
using Naylah.Xamarin.Extensions;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FenroRio.Views.DataItemWorkFlow
{
    public class DataItemDeliveryMethodPage : ContentPageDataBase<DataItemDeliveryMethodViewModel>
    {

        public override void OnCreate()
        {

            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The star row gives the form all remaining height, and the auto row sizes itself to
            // the buttons.
            grid.Children.Add(ContentPage(), 0, 0);
            grid.Children.Add(ActionButtons(), 0, 1);
            // Save shares row 1 with the Back/Next grid. Only their visibility bindings keep them
            // apart, so if both mode flags were true they would be drawn on top of each other.
            grid.Children.Add(ButtonSave(), 0, 1);

            Content = grid.ToScrollView();
        }


        private View ContentPage()
        {
            #region InHands Stack
            var checkInHands = new CheckBox();
            // TwoWay writes each toggle straight into DeliveryInfo.InHands, so the item already
            // carries the choice by the time Save or Next runs NextCommand.
            checkInHands.SetBinding(CheckBox.IsCheckedProperty, CreateBinding(vm => vm.CurrentNewDataItem.DeliveryInfo.InHands, BindingMode.TwoWay));

            var nameInHands = new CustomLabel(new CustomLabelParameter() { Text = "Permite Retirada em Mãos", }) { VerticalOptions = LayoutOptions.CenterAndExpand, };

            var stackInHands = new StackLayout() { Margin = new Thickness(0, 5), Orientation = StackOrientation.Horizontal, Children = { checkInHands, nameInHands } };

            #endregion

            var layout = new StackLayout()
            {
                Children = { stackInHands }
            };

            return new CustomFrame(layout);
        }

        private View ButtonSave()
        {
            var button = new ButtonStackLayout();
            button.LabelButton.Text = "Salvar";
            // Save runs the same NextCommand as Next, so saving and moving forward take the same
            // path in the view model.
            button.Behaviors.Add(new TapViewBehavior { Command = Vm.NextCommand });
            button.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsSaveMode));

            return button;
        }


        private View ActionButtons()
        {
            var grid = new Grid();

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            grid.Children.Add(ButtonBack(), 0, 0);
            grid.Children.Add(ButtonNext(), 1, 0);

            // Back and Next are shown or hidden together, as one grid of two equal-width columns.
            grid.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsNextAndBackMode));

            return grid;
        }

        private View ButtonBack()
        {
            return new ButtonStackLayout()
            {
                LabelButton = { Text = "Voltar" },
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        // Back builds its own command around GoBack(false), unlike Next and Save,
                        // which use a command from the view model.
                        Command = new Command(() => Vm.NavigationService.GoBack(false))
                    }
                }
            };
        }

        private View ButtonNext()
        {
            return new ButtonStackLayout()
            {
                LabelButton = { Text = "Próximo" },
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        Command = Vm.NextCommand
                    }
                }
            };
        }

        public DataItemDeliveryMethodPage() : base(true)
        {

        }

    }
}
