/*
 * Builds a customer form whose entries are two-way bound to fields of the view model's
 * SelectedCustomer.Customer, so typing writes straight into that object. The toolbar save button
 * runs SaveCustomerCommand, which sees whatever the entries hold at that moment. The page itself
 * does no checking or saving.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.Views.SubPages;
using System;
using FenroRio.ViewModels;
using Xamarin.Forms;
using FenroRio.Services.Rest;
using FenroRio.Controls.Extras;
using Naylah.Services.Client;

namespace FenroRio.Views
{
    public class CustomerCreatePage : ContentPageDataBase<CustomerCreateViewModel>
    {
        public CustomerCreatePage() : base(true)
        {
        }

        public override void OnCreate()
        {
            Title = "Salvar Cliente";

            var saveToolbar = new ToolbarItem
            {
                IconImageSource =
                    new CustomFontImageSource(FontAwesomeSolid.Save, type: IconHelper.FontAwesomeType.solid),
                Text = "Salvar"
            };
            // The command comes from the view model through a binding, so the toolbar item follows
            // that command's CanExecute state.
            saveToolbar.SetBinding(MenuItem.CommandProperty, CreateBinding(x => x.SaveCustomerCommand));
            ToolbarItems.Add(saveToolbar);

            var inputCustomerName = new CustomEntry { Placeholder = "Nome", Keyboard = Keyboard.Chat};
            inputCustomerName.SetBinding(Entry.TextProperty, CreateBinding(X => X.SelectedCustomer.Customer.FirstName, BindingMode.TwoWay));

            var inputCustomerLastName = new CustomEntry { Placeholder = "Sobrenome", Keyboard = Keyboard.Chat };
            inputCustomerLastName.SetBinding(Entry.TextProperty, CreateBinding(X => X.SelectedCustomer.Customer.LastName, BindingMode.TwoWay));

            // This entry edits IdentityDocument with a numeric keyboard.
            var inputCustomerPhone = new CustomEntry { Placeholder = "CPF/CNPJ", Keyboard = Keyboard.Numeric };
            inputCustomerPhone.SetBinding(Entry.TextProperty, CreateBinding(X => X.SelectedCustomer.Customer.IdentityDocument, BindingMode.TwoWay));

            var inputCustomerEmail = new CustomEntry { Placeholder = "Email", Keyboard = Keyboard.Email };
            inputCustomerEmail.SetBinding(Entry.TextProperty, CreateBinding(X => X.SelectedCustomer.Customer.Email, BindingMode.TwoWay));

            var inputCustomerPhoneNumber = new CustomEntry { Placeholder = "Telefone", Keyboard = Keyboard.Telephone };
            // The path runs through Phone, so while Phone is null the entry shows empty and its
            // edits are stored nowhere.
            inputCustomerPhoneNumber.SetBinding(Entry.TextProperty, CreateBinding(X => X.SelectedCustomer.Customer.Phone.PhoneNumber, BindingMode.TwoWay));

            var inputCustomerAddress = new CustomEntry { Placeholder = "Endereço" };
            // The same rule holds for Address, which this entry and the city entry below both go
            // through.
            inputCustomerAddress.SetBinding(Entry.TextProperty, CreateBinding(X => X.SelectedCustomer.Customer.Address.FullAddress, BindingMode.TwoWay));

            var inputCustomerAddressCity = new CustomEntry { Placeholder = "Cidade" };
            inputCustomerAddressCity.SetBinding(Entry.TextProperty, CreateBinding(X => X.SelectedCustomer.Customer.Address.City, BindingMode.TwoWay));

            // Fields stack top to bottom in the order listed, with 16 units of padding on every
            // side.
            Content = new StackLayout
            {
                Padding = 16,
                Children =
                {
                    inputCustomerName,
                    inputCustomerLastName,
                    inputCustomerPhone,
                    inputCustomerEmail,
                    inputCustomerPhoneNumber,
                    inputCustomerAddress,
                    inputCustomerAddressCity
                }
            };
        }

        protected override void OnDisappearing()
        {
            // Forces a full garbage collection each time the page leaves the screen.
            GC.Collect();
        }
    }
}
