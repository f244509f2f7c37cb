/*
 * Shows ratings: an input card on top and the list of existing ratings below it. In the card, the
 * user sets a star value, optionally writes a comment and submits with Vm.Save. The star value and
 * comment bind into Vm.CurrentInteraction, so Save works on whatever those properties hold. The
 * card is visible only while CurrentParameter.CanRating is true. The list's visibility is derived
 * from CurrentInteractions through a converter, so each part appears independently.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.ViewModels;
using FenroRio.Controls.CustomCells;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.Converters;

namespace FenroRio.Views
{
    public class ApplicationUserInteractionRatingListPage : ContentPageDataBase<ApplicationUserInteractionRatingListViewModel>
    {
        public override void OnCreate()
        {
            // The auto row sizes to the input card and the star row gives the list the remaining
            // height; when the card is hidden, the list gets the space.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                },
                Children =
                {
                    { Input(), 0,0 },
                    { List(), 0,1 },
                }
            };

            Title = "Avaliações";

            this.SetContentLoader(grid, Controls.Extras.FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        private View Input()
        {
            var rating = new CustomSfRating(25);
            rating.SetBinding(Syncfusion.SfRating.XForms.SfRating.ValueProperty, CreateBinding(x => x.CurrentInteraction.Value));

            // The editor caps comments at 500 characters, and the same 500 is passed to the input
            // layout below, so a change to the limit touches both.
            var comment = new CustomEditor(NamedSize.Small, FontHelper.FontType.Regular) { MaxLength = 500 };
            comment.SetBinding(Editor.TextProperty, CreateBinding(x => x.CurrentInteraction.Comment));

            var sfComment = new CustomSfTextInputLayout(comment, "Descreva sua experiência (opcional)", 500);

            // Vm.Save is read once here, when OnCreate builds the card, and is used directly as
            // the tap command, with no parameter.
            var submitButton = new ButtonStackLayout() { LabelButton = { Text = "Avaliar" }, Behaviors = { new TapViewBehavior { Command = Vm.Save } } };
            var stackLayout = new StackLayout
            {
                Children =
                {
                    rating,
                    sfComment,
                    submitButton
                }
            };

            // The card's title comes from TitleInfo, in the secondary color.
            var titleinfo = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary,
                FontSize = CustomLabelFontSize.Medium,
            });
            titleinfo.SetBinding(Label.TextProperty, CreateBinding(x => x.TitleInfo));

            var frameView = new CustomFrame(stackLayout, titleinfo, true, "");

            // The whole card, including the submit button, is hidden when CanRating is false, so
            // no rating can be submitted from this page then.
            frameView.SetBinding(CustomFrame.IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CanRating));

            return frameView;
        }

        private View List()
        {
            var list = new CustomListViewWithTitle(new DataTemplate(typeof(ApplicationUserInteractionRatingCell)), "Avaliações", FontAwesomeSolid.Star);
            // IsRefreshing is bound so the list's refresh state follows the view model.
            list.SetBinding(ListView.IsRefreshingProperty, CreateBinding(x => x.IsRefreshing));
            list.SetBinding(ItemsView<Cell>.ItemsSourceProperty, CreateBinding(x => x.CurrentInteractions));
            list.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentInteractions, converter: new HasItemOnListToVisibleConverter()));

            return list;
        }

        public ApplicationUserInteractionRatingListPage() : base(true) { }
    }
}
