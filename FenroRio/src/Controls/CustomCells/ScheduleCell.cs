/*
 * Builds a list cell for a Schedule that shows its description, a configuration summary and its
 * time zone, stacked inside a borderless frame. Tapping the cell writes the bound schedule into
 * each of two data-item editing view models that has a new item in progress. It then navigates
 * back, so the earlier page shows the choice when it reappears.
 */
using System;

using Xamarin.Forms;

using FFImageLoading.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class ScheduleCell : ViewCell
    {

        public ScheduleCell()
        {
            var labelTitle = new CustomLabel(new CustomLabelParameter() { FontType = Helpers.FontHelper.FontType.SemiBold });
            labelTitle.SetBinding(Label.TextProperty, Binding.Create<Core.Data.DataModels.Schedule>(
                x => x.Description,
                mode: BindingMode.Default
                )

            );

            var labelItems = new CustomLabel(new CustomLabelParameter() { });
            labelItems.SetBinding(Label.TextProperty, Binding.Create<Core.Data.DataModels.Schedule>(
                x => x.ScheduleWithConfigPresentation,
                mode: BindingMode.Default
                )

            );

            var labelStartDate = new CustomLabel(new CustomLabelParameter() { });

            // stringFormat inserts the bound id into the literal, so an id of "UTC" shows as "Fuso
            // horário: UTC".
            labelStartDate.SetBinding(Label.TextProperty, Binding.Create<Core.Data.DataModels.Schedule>(
           x => x.TimeZoneInfoId,
           mode: BindingMode.Default,
           stringFormat: "Fuso horário: {0}"));


            var StackLayout1 = new StackLayout
            {
                Children =
                {
                    labelTitle,
                    labelItems,
                    labelStartDate

                }

            };


            var frame = new CustomFrameSimple
            {

                HasShadow = false,
                Content = StackLayout1


            };


            frame.Behaviors.Add(new Xamarin.Forms.TapViewBehavior()
            {
                Command = new Command(() =>
                    {

                        var vmEdit = App.Resolve<ViewModels.DataItemEditViewModel>();
                        var vmWorkFlow = App.Resolve<ViewModels.DataItemWorkFlow.DataItemScheduleViewModel>();
                        // Read at tap time rather than captured at construction, because a
                        // recycled cell is rebound to different schedules.
                        var schedule = (Core.Data.DataModels.Schedule)BindingContext;


                        // The two checks are independent, so both view models can receive the
                        // selection. Each gets both the selected-parameter object and the item's
                        // ScheduleId, which keeps the displayed choice and the stored id in step.
                        if (vmEdit?.CurrentNewDataItem != null)
                        {
                            vmEdit.SelectedScheduleParameter.SelectedSchedule = schedule;
                            vmEdit.CurrentNewDataItem.ScheduleId = schedule.Id;
                        }


                        if (vmWorkFlow?.CurrentNewDataItem != null)
                        {
                            vmWorkFlow.SelectedScheduleParameter.SelectedSchedule = schedule;
                            vmWorkFlow.CurrentNewDataItem.ScheduleId = schedule.Id;
                        }


                        // Runs after both updates, through vmEdit's navigation service, whichever
                        // view model took the selection.
                        vmEdit.NavigationService.GoBack(false);
                    })
            });


            this.View = frame;

            System.GC.Collect();
        }
    }


}
