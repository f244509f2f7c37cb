/*
 * Builds a list cell for one SoldevoMedic. A header grid shows the bound name and a toggle icon,
 * and a tap on that header adds or removes a prebuilt stack of bound editors in the second row of
 * an outer grid. The expanded state is a local flag captured by the tap command's closure, so each
 * cell instance keeps its own state. The editors are created once in the constructor and reused on
 * every toggle. All bindings resolve against the cell's BindingContext, so the views show
 * whichever record the list assigns.
 */
namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    using FenroRio.Services.Custom.Soldevo.Models;
    using Xamarin.Forms;

    /// <summary>
    /// Cell for one SoldevoMedic: a tappable header row showing the name, which expands in place
    /// into a stack of two-way bound fields so edits go straight back to the bound record.
    /// </summary>
    public class MedicCell : ViewCell
    {
        public MedicCell()
        {
            // Read and flipped only by the tap command; false means the editor stack is not in the
            // layout. It starts false because the outer grid is built with just the header row.
            var taped = false;
            // These glyphs are swapped onto iconExpand: sourceExpand while collapsed and
            // sourceHide while expanded, both drawn with the solid icon font set on that label.
            var sourceExpand = "\uf078";
            var sourceHide = "\uf077";

            var name = new Entry();
            // Two-way bindings here and below write every edit back to the bound SoldevoMedic, so
            // the list's items are the only copy of the edited values.
            name.SetBinding(Entry.TextProperty, Binding.Create<SoldevoMedic>(x => x.Name, BindingMode.TwoWay));
            var register = new Entry();
            register.SetBinding(Entry.TextProperty, Binding.Create<SoldevoMedic>(x => x.MedicRegister, BindingMode.TwoWay));
            var cpf = new Entry();
            cpf.SetBinding(Entry.TextProperty, Binding.Create<SoldevoMedic>(x => x.Cpf, BindingMode.TwoWay));
            var phone = new Entry();
            phone.SetBinding(Entry.TextProperty, Binding.Create<SoldevoMedic>(x => x.Phone, BindingMode.TwoWay));
            var mobilePhone = new Entry();
            mobilePhone.SetBinding(Entry.TextProperty, Binding.Create<SoldevoMedic>(x => x.MobilePhone, BindingMode.TwoWay));
            var email = new Entry();
            email.SetBinding(Entry.TextProperty, Binding.Create<SoldevoMedic>(x => x.Email, BindingMode.TwoWay));
            var fax = new Entry();
            fax.SetBinding(Entry.TextProperty, Binding.Create<SoldevoMedic>(x => x.Fax, BindingMode.TwoWay));
            // Toggling this switch only sets Deleted on the bound record; nothing in this cell
            // removes the row from the list.
            var deleteLbl = new Label() { Text = "Remover" };
            var deleteSwitch = new Switch();
            deleteSwitch.SetBinding(Switch.IsToggledProperty, Binding.Create<SoldevoMedic>(x => x.Deleted, BindingMode.TwoWay));

            var birthdayLbl = new Label() { Text = "Data de Nascimento" };
            var birthday = new DatePicker();
            birthday.SetBinding(DatePicker.DateProperty, Binding.Create<SoldevoMedic>(x => x.Birthday, BindingMode.TwoWay));
            var deletedLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children = { deleteLbl, deleteSwitch }
            };

            // This stack is not a child of layout until the first tap, so it picks up the cell's
            // BindingContext only once it is added. Collapsing and expanding again reuses the same
            // entries rather than building new ones.
            var stack = new StackLayout()
            {
                Spacing = 10,
                Children =
                {
                    new CustomSfTextInputLayout( name, "Nome"),
                    new CustomSfTextInputLayout(cpf, "CPF"),
                    new CustomSfTextInputLayout(register, "CRMV"),
                    new CustomSfTextInputLayout(phone, "Telefone Fixo"),
                    new CustomSfTextInputLayout(mobilePhone, "Celular"),
                    new CustomSfTextInputLayout(email, "E-mail"),
                    new CustomSfTextInputLayout(fax, "Fax"),
                    birthdayLbl,
                    birthday,
                    deletedLayout
                }
            };

            // The separator and layout both land in row 0, column 0 of the same grid, and layout
            // is added later, so it is drawn over the separator.
            var separator = new BoxView()
            {
                BackgroundColor = App.Current.StyleKit.DividerColor
            };

            var iconExpand = new Label()
            {
                FontFamily = Helpers.IconHelper.GetFontName(Helpers.IconHelper.FontAwesomeType.solid),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                Text = sourceExpand,
                Margin = new Thickness(0, 0, 10, 0),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };

            // Column 0 is auto-sized to the name label, and column 1 takes the remaining width for
            // the toggle icon.
            var content = new Grid()
            {
                Padding = 5,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto },
                    new ColumnDefinition {Width = GridLength.Star },
                },
                Children =
                {
                    {Helpers.PageHelper.GenerateLabelWithDescription(new Helpers.PageHelper.LabelWithDescriptionCommand{
                        BindingValue = Binding.Create<SoldevoMedic>(x => x.Name),
                        IconUnicode = "\uf0f0",
                        IconColor = Color.Black,
                        DescriptionColor = Color.Black,
                        ValueColor = Color.Black
                    }), 0, 0},
                    { iconExpand , 1, 0 }
                }
            };

            // Row 0 holds the header, and row 1 receives the editor stack. While row 1 is empty
            // and auto-sized, it takes no height, which is what makes the collapsed cell short.
            var layout = new Grid()
            {
                BackgroundColor = Color.White,
                Padding = 5,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto },
                    new RowDefinition {Height = GridLength.Auto }
                },
                Children =
                {
                    { content, 0, 0}
                }
            };

            var tapeBehavior = new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    // Expanding puts the stack into row 1 and shows the hide glyph; collapsing
                    // removes it and restores the expand glyph.
                    if (!taped)
                    {
                        layout.Children.Add(stack, 0, 1);
                        iconExpand.Text = sourceHide;
                    }
                    else
                    {
                        layout.Children.Remove(stack);
                        iconExpand.Text = sourceExpand;
                    }

                    // The flag is flipped after the layout change so the next tap takes the other
                    // branch. For example, starting from false, the first tap expands and sets
                    // true, and the second tap collapses and sets false.
                    taped = !taped;

                    // Let a list with uneven rows re-measure the row to the new content.
                    ForceUpdateSize();
                })
            };

            // The behaviour is attached to the header grid only, so taps inside the editors do not
            // collapse the cell.
            content.Behaviors.Add(tapeBehavior);

            // The bottom margin of 20 spaces consecutive medic cards apart.
            View = new Grid
            {
                Margin = new Thickness(0, 0, 0, 20),
                Children =
                {
                    separator,
                    layout
                }
            };
        }
    }
}
