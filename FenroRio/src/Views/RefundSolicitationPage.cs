/*
 * Builds a cancellation request screen over the view model's CurrentSolicitation. Two panels share
 * one grid cell: a form with a two-way editor for the cancellation reason and a button that runs
 * SaveSolicitationCommand, and a read-only summary of status, reason and comment. Which panel
 * appears is driven by CurrentSolicitation.Id through HasTextToVisibleConverter(false). The form's
 * binding additionally passes converterParameter true.
 */
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using FenroRio.Views;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class RefundSolicitationPage : ContentPageDataBase<RefundSolicitationViewModel>
    {
        public override void OnCreate()
        {
            Title = "Cancelar Pedido";

            // TwoWay writes typed text back into CurrentSolicitation.Description, the same
            // property the summary panel displays.
            var editor = new Editor { }
                .Assign(v => v.SetBinding(Editor.TextProperty, CreateBinding(vm => vm.CurrentSolicitation.Description, mode: BindingMode.TwoWay)));

            var txtDescription = new CustomSfTextInputLayout(editor, "Motivo do Cancelamento")
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
             };

            var btnSaveSolicitation = new ButtonStackLayout()
            {
                LabelButton = { Text = "Solicitar Cancelamento"},
            };
            // ButtonStackLayout is a layout, so taps come through TapViewBehavior. The lambda
            // reads Vm when tapped, and the wrapping Command has no canExecute of its own.
            btnSaveSolicitation.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() => Vm.SaveSolicitationCommand.Execute(null))
            });
            // Visibility uses the same Id and converter as the summary panel, differing only by
            // converterParameter true.
            var sideToSend = new StackLayout
            {
                Children =
                {
                    txtDescription,
                    btnSaveSolicitation
                }
            }.Assign(v => v.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentSolicitation.Id, 
                converter: new HasTextToVisibleConverter(false), 
                converterParameter: true)));

            var showSide = new StackLayout
            {
                Spacing = 15,
                Children =
                    {
                        PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                        {
                            Description = "Status: ",
                            BindingValue = CreateBinding(x => x.CurrentSolicitation.Status, 
                                converter: new Converters.SolicitationStatusConverter()),
                        }),
                        PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                        {
                            Description = "Motivo do Cancelamento: ",
                            BindingValue = CreateBinding(x => x.CurrentSolicitation.Description),
                        }),
                        PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                        {
                            Description = "Comentário: ",
                            BindingValue = CreateBinding(x => x.CurrentSolicitation.Comment),
                            VisibilityBinding = CreateBinding(x => x.CurrentSolicitation.Comment, 
                                converter: new HasTextToVisibleConverter(false)),
                        }),
                    }
            }.Assign(v => v.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentSolicitation.Id, converter: new HasTextToVisibleConverter(false))));

            // No row or column definitions are given, so both panels occupy the same cell and
            // overlap. Their Id-based visibility bindings decide what the user sees.
            Content = new Grid
            {
                Padding = 20,
                Children =
                {
                    sideToSend,
                    showSide,
                }
            };


        }

        public RefundSolicitationPage() : base()
        {
        }
    }
}
