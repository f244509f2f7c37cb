/*
 * Builds a form for creating a collection request. It shows the current user's full name as a
 * read-only applicant and has a multi-line observation editor that is two-way bound to
 * CollectToCreate.Observation. Tapping the button runs CreateCollectCommand. A busy spinner sits
 * over the form while the view model's IsBusy is true.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Soldevo;
using Xamarin.Forms;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoCollectCreatePage : ContentPageDataBase<SoldevoCollectCreateViewModel>
    {
        public SoldevoCollectCreatePage() : base(true) { }

        public override void OnCreate()
        {
            Title = "Gerar Solicitação";

            var applicantLabel = new Label { FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = "Solicitante" };
            // The entry is disabled and its binding is one-way, so it only displays the
            // applicant's name and never writes back.
            var applicantEntry = new Entry { IsEnabled = false };

            applicantEntry.SetBinding(Entry.TextProperty, CreateBinding(x => x.CurrentApplicationUser.FullName));

            var observationLabel = new Label { FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = "Observação" };
            // The fixed height of 300 gives the observation editor room for several lines of text.
            var observationEditor = new Editor { HeightRequest = 300};

            observationEditor.SetBinding(Editor.TextProperty, CreateBinding(x => x.CollectToCreate.Observation, BindingMode.TwoWay));

            var buttonLayout = new ButtonStackLayout();
            buttonLayout.LabelButton.Text = "Gerar Solicitação";            
            // As on the other pages, the command is read from the view model when the tap happens
            // and is run with a null parameter.
            buttonLayout.Behaviors.Add(new TapViewBehavior { Command = new Command(() => Vm.CreateCollectCommand.Execute(null)) });

            var layout = new StackLayout
            {
                Spacing = 8,
                Children = { applicantLabel, applicantEntry, observationLabel, observationEditor, buttonLayout }
            };

            var loading = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            loading.SetBinding(ActivityIndicator.IsRunningProperty, CreateBinding(x => x.IsBusy, BindingMode.OneWay));
            // The spinner is bound to IsBusy both to run and to be visible, so it appears only
            // while work is in progress.
            loading.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsBusy));

            // The grid has no row or column definitions, so the layout and the spinner share the
            // same single cell. The spinner is added second, so it is drawn on top of the form and
            // centered over it.
            var grid = new Grid { Padding = 10 };
            grid.Children.Add(layout);
            grid.Children.Add(loading);
            
            Content = grid;
        }
    }
}
