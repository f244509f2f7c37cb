/*
 * Builds a list cell for a SubGroup: an optional 50×50 image beside a single-line title, inside a
 * borderless frame. On tap, the mode in the sub-group list view model's current parameter decides
 * what happens. In attach mode it writes the sub-group into each data-item editing view model that
 * has an item in progress, then navigates back. In navigate mode it opens the data-item list
 * filtered to this sub-group. Any other mode value matches no case and does nothing.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenroRio.Core.Data.DataModels;
using FFImageLoading.Forms;
using FenroRio.ViewModels;

namespace FenroRio.Controls.CustomCells
{
    public class SubGroupCell : ViewCell
    {

          public SubGroupCell()
            {
                        var Grid1 = new Grid()
                        {
                            ColumnSpacing = 10
                        };

        


                        // The Auto column fits the image and the Star column takes the rest for
                        // the name, so a long title truncates rather than squeezing the image.
                        Grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        Grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });




                        var imgPhoto = new CustomImageWithLoading(50, 50, true, Aspect.AspectFill);

                        // Source and visibility are bound on the inner CustomCachedImage rather
                        // than on the wrapper control.
                        imgPhoto.CustomCachedImage.SetBinding(CachedImage.SourceProperty,
                           Binding.Create<SubGroup>(
                           o => o.ImageUri,
                           mode: BindingMode.Default
                           ));

                          // The converter hides the picture when ImageUri has no text, so
                          // sub-groups without an image show only their name.
                          imgPhoto.CustomCachedImage.SetBinding(VisualElement.IsVisibleProperty,
                           Binding.Create<SubGroup>(
                           o => o.ImageUri,
                           mode: BindingMode.Default,
                           converter: new Converters.HasTextToVisibleConverter()
                           ));

                        Grid1.Children.Add(imgPhoto, 0, 0);





            // The parameter object sets the style. The trailing initializer then sets MaxLines on
            // the created label, so with TailTruncation a long title is cut on one line.
            var lblName = new CustomLabel(new CustomLabelParameter()
                            {
                                FontSize = CustomLabelFontSize.Small,
                                FontColor = CustomLabelColor.Secondary,
                                VerticalTextAlign = TextAlignment.Center,
                                LineBreakMode = LineBreakMode.TailTruncation,
                                FontType = Helpers.FontHelper.FontType.SemiBold
                            })


                            {
                                MaxLines = 1
                            };





                        lblName.SetBinding(Label.TextProperty,
                           Binding.Create<SubGroup>(
                           o => o.Title,
                           mode: BindingMode.Default
                           ));

                        Grid1.Children.Add(lblName, 1, 0);




                        var frame = new CustomFrameSimple
                        {

                                HasShadow = false,
                                Content = Grid1


                        };


            frame.Behaviors.Add(new TapViewBehavior()
            {
                    Command = new Command(async () =>
                    {

                        var vm = App.Resolve<SubGroupListViewModel>();
                        // Taken from BindingContext at tap time, so the tap acts on whichever
                        // sub-group the recycled cell currently shows.
                        var @subGroup = (SubGroup)BindingContext;

                        switch (vm.CurrentParameter.Mode.Value)
                        {

                        case GroupListParameterMode.AtachInDataItemEdit:

                            var vmResorceAdd = App.Resolve<DataItemEditViewModel>();
                            var vmResorceAddEdit = App.Resolve<ViewModels.DataItemWorkFlow.DataItemGroupAndSubgroupViewModel>();


                            // Both blocks can run, and each updates both the item's SubGroupTypeId
                            // and the selected-parameter object. The ?. yields a null id rather
                            // than throwing when the context is null.
                            if (vmResorceAdd?.CurrentNewDataItem != null)
                            {
                                vmResorceAdd.CurrentNewDataItem.SubGroupTypeId = @subGroup?.Id;
                                vmResorceAdd.SelectedSubGroupParameter.SelectedSubGroup = @subGroup;
                            }


                            if (vmResorceAddEdit?.CurrentNewDataItem != null)
                            {
                                vmResorceAddEdit.CurrentNewDataItem.SubGroupTypeId = @subGroup?.Id;
                                vmResorceAddEdit.SelectedSubGroupParameter.SelectedSubGroup = @subGroup;
                            }


                            // The await keeps the switch from finishing until the back navigation
                            // completes.
                            await vm.NavigationService.GoBack(false);
                            break;


                        case GroupListParameterMode.NavigateDataItemList:

                            // The filter lambda captures @subGroup, so the list shows only data
                            // items whose SubGroupTypeId equals this sub-group's Id. addOnStack is
                            // passed as false to the navigation service.
                            await vm.NavigationService.NavigateAsync(new Views.DataItemsListPage(),
                                new ViewModels.DataItemListParameter
                                {
                                    SearchType = ViewModels.SearchType.ODataFilterParameter,
                                    EntityFilter = (x => x.SubGroupTypeId == @subGroup.Id)
                                },
                                addOnStack: false
                                );
                            break;
                        }






                })

        }) ;



                this.View = frame;



            }
    }

}
