/*
 * Renders one customer row of a list: an image with a placeholder icon, the name in bold and the
 * email below it, all bound to the cell's Customer binding context. A context action labelled
 * "Editar" carries that same item as its command parameter. When the action is clicked, the item
 * goes to the edit command of a view model that the cell holds itself.
 */
using System;
using FFImageLoading.Forms;
using FenroRio.Core.Data.DataModels;
using FenroRio.Extensions;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class ClientListCell : ViewCell
    {
        /// <summary>
        /// Each cell builds its own view model instance, so the edit command runs on that per-cell
        /// instance rather than on one shared by the whole list.
        /// </summary>
        readonly CustomerListViewModel Vm = new CustomerListViewModel();

        public MenuItem Action { get; set; }
        public ClientListCell()
        {
            var image = new CustomImage()
            {
                HeightRequest = 50,
            };

            image.SetBinding(CachedImage.SourceProperty, Binding.Create<Customer>(x => x.ImageUri));

            // The wrapped view, not the bare image, is what goes into the row layout further down.
            var imgView = image.WithPlaceholderIconContent(FontAwesomeSolid.UserCircle, IconColor.Accent);

            var textLabel = new Label
            {
                Text = "Nome do cliente",
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
            };

            textLabel.SetBinding(Label.TextProperty, Binding.Create<Customer>(x => x.FullName));

            var detailLabel = new Label
            {
                Text = "email@example.com",
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            detailLabel.SetBinding(Label.TextProperty, Binding.Create<Customer>(x => x.Email));

            var infoStack = new StackLayout
            {
                Padding = 16,
                Children =
                {
                    textLabel,
                    detailLabel,
                },
            };

            Action = new MenuItem()
            {
                Text = "Editar",
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.UserEdit)
            };

            // The "." path binds the parameter to the whole binding context, so the parameter is
            // the row's Customer object and not one of its properties.
            Action.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));

            Action.Clicked += (s, e) =>
            {
                // If the binding context is not a Customer, the "as" cast yields null and the
                // command receives null.
                var customer = (s as MenuItem).CommandParameter as Customer;
                Vm.EditCustomerCommand.Execute(customer);
            };

            // Adding the item to ContextActions makes Xamarin.Forms show it as the row's context
            // action.
            ContextActions.Add(Action);

            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16, 4),
                Children =
                {
                    imgView,
                    infoStack,
                }
            };
        }

        private void hog(object s, EventArgs e)
        {
            var customer = (s as MenuItem).CommandParameter as Customer;
            Vm.EditCustomerCommand.Execute(customer);
        }
    }
}
