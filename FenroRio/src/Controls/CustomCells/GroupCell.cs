/*
 * Shows one Group as a tappable list row, with an image beside its title. On tap, the row hands
 * that group to whichever data item view models are editing a new item, then navigates back. The
 * tap command reads the cell's BindingContext and writes three things into the edit and work-flow
 * view models that have a CurrentNewDataItem: the group's Id, the group itself and its titled
 * subgroups. After that it calls GoBack through the edit view model's navigation service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using FenroRio.Controls;
using FenroRio.ViewModels;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels.EntryForm;
using System.Linq.Expressions;
using FenroRio.Services;
using FenroRio.Core.Globalization;
using FenroRio.Models.EntryForm.Triggers.Parameters;
using Naylah.Kernel.Commons;
using Naylah.Kernel.Services;
using FenroRio.Services.IServices;
using FenroRio.Helpers;
using Naylah.Xamarin.Controls.Labels;
using FenroRio.Converters;
using FenroRio.ViewModels.DataItemWorkFlow;
using static FenroRio.Helpers.FontHelper;

namespace FenroRio.Controls.CustomCells
{
    public class GroupCell : ViewCell
    {
        public GroupCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 10
            };

            // The Auto column sizes to the image, and the Star column gives the title all
            // remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var image = new CustomImageWithLoading(50, 50);
            image.CustomCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, Binding.Create<Group>(o => o.ImageUri));
            // Only the inner cached image is hidden by this binding; the CustomImageWithLoading
            // wrapper itself stays in column 0.
            image.CustomCachedImage.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<Group>(o => o.ImageUri, converter: new HasTextToVisibleConverter()));
            grid.Children.Add(image, 0,0);

            var label = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                FontColor = CustomLabelColor.Secondary,
                VerticalTextAlign = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontType = FontHelper.FontType.SemiBold
            })
            {
                // Together with TailTruncation, this keeps the title on a single line that ends in
                // an ellipsis when it is too long.
                MaxLines = 1
            };
            label.SetBinding(CustomLabel.TextProperty, Binding.Create<Group>(o => o.Title));
            grid.Children.Add(label, 1, 0);

            var frame = new CustomFrameSimple { Content = grid };
            frame.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(async () =>
                {
                    var dataItemEditViewModel = App.Resolve<DataItemEditViewModel>();
                    var dataItemWorkFlowViewModel = App.Resolve<DataItemGroupAndSubgroupViewModel>();

                    // BindingContext is the item assigned to this cell. A null context casts to a
                    // null group, which then flows through the null-conditional accesses below,
                    // while a non-Group object makes the cast throw.
                    var group = (Group)BindingContext;
                    if (dataItemEditViewModel?.CurrentNewDataItem != null)
                    {
                        dataItemEditViewModel.CurrentNewDataItem.GroupTypeId = group?.Id;
                        dataItemEditViewModel.SelectedGroupParameter.SelectedGroup = group;
                        // Keeps only subgroups that are non-null with a non-empty Title. A null
                        // group or a null SubGroups list yields a new empty list instead of null.
                        dataItemEditViewModel.SelectedSubGroupParameter.SubGroupList = group?.SubGroups?.Where(x => !string.IsNullOrEmpty(x?.Title))?.ToList() ?? new List<SubGroup>();
                    }

                    // Checked independently of the edit view model, so when both hold a new data
                    // item in progress, both receive the same group selection.
                    if (dataItemWorkFlowViewModel?.CurrentNewDataItem != null)
                    {
                        dataItemWorkFlowViewModel.CurrentNewDataItem.GroupTypeId = group?.Id;
                        dataItemWorkFlowViewModel.SelectedGroupParameter.SelectedGroup = group;
                        dataItemWorkFlowViewModel.SelectedSubGroupParameter.SubGroupList = group?.SubGroups?.Where(x => !string.IsNullOrEmpty(x?.Title))?.ToList() ?? new List<SubGroup>();
                    }

                    // Navigation back happens only after the selection has been written to the
                    // view models above.
                    await dataItemEditViewModel.NavigationService.GoBack();
                })
            });
            
            this.View = frame;

        }

    }
}
