/*
 * Builds the form for a new post: an image preview with a picker button, a description label, a
 * body editor and a create button, stacked in a padded grid. Text bindings write two-way into
 * PublicationToCreate.Description, and the preview follows PhotoToUpload.Path. Tapping create
 * first asks the view model to validate. Only a passing publication runs the create command;
 * otherwise the view model's error message appears in an alert.
 */
using Xamarin.Forms;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Xamarin.Essentials;

namespace FenroRio.Views
{
    public class PublicationCreatePage : ContentPageDataBase<PublicationCreateViewModel>
    {
        public override void OnCreate()
        {
           
            Title = "Criar Postagem";
            Content = GetCenterLayout();
        }

        private View GetCenterLayout()
        {
            Entry titleEntry = new Entry
            {
                Placeholder = "Título",

            };
            titleEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.PublicationToCreate.Description.Title, BindingMode.TwoWay));

            Entry subTitleEntry = new Entry
            {
                Placeholder = "Subtítulo (Opcional)",
            };
            subTitleEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.PublicationToCreate.Description.SubTitle, BindingMode.TwoWay));

            Label label = new Label
            {
                Text = "Descrição",
                FontSize = 16,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center
            };

            Image chosenPhotoImage = new Image { HeightRequest = 80, WidthRequest = 120 };
            // Source is bound to a string path, which Xamarin.Forms turns into an image source
            // when it applies the binding.
            chosenPhotoImage.SetBinding(Image.SourceProperty,CreateBinding(vm => vm.PhotoToUpload.Path));
         

            Editor bodyEditor = new Editor
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // FillAndExpand lets the editor take the height left in the stack, which pushes the
            // create button to the bottom.
            bodyEditor.SetBinding(Editor.TextProperty, CreateBinding(vm => vm.PublicationToCreate.Description.Body, BindingMode.TwoWay));



            Button choosePhotoButton = new Button
            {
                Text = "Selecionar Imagem",
                BackgroundColor = StyleKit.AccentColor,
                TextColor = App.Current.StyleKit.TextColorOfAccentColor,
                FontSize = 12,
                Command = Vm.SelectImageCommand,
            };

            Button button = new Button
            {
                Text = "Criar Postagem",
                BackgroundColor = StyleKit.AccentColor,
                FontSize = 14,
                TextColor = App.Current.StyleKit.TextColorOfAccentColor,
            };

            // The click goes through a handler rather than Command because the failure path needs
            // DisplayAlert, a Page method.
            button.Clicked += CreatePublicationButton_Clicked;

            StackLayout stackLayout = new StackLayout
            {
                Children = { chosenPhotoImage, choosePhotoButton, label, bodyEditor, button }
            };

            Grid grid = new Grid { Padding = new Thickness(10) };

            grid.Children.Add(stackLayout);

            return grid;
        }

        private void CreatePublicationButton_Clicked(object sender, System.EventArgs e)
        {
            // Validation runs before every create attempt, and the create command then receives
            // null as its parameter.
            if (Vm.ValidatePublication())
            {
                Vm.CreatePublicationCommand.Execute(null);
            }
            else
            {                
                // The alert is not awaited, so the handler returns while it is still showing. Its
                // text is whatever ErrorMessage holds after validation.
                DisplayAlert("Postagem",Vm.ErrorMessage, "Ok");
            }
        }

        public PublicationCreatePage() : base(true)
        {
        }
    }
}
