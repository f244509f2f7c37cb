/*
 * Builds a list cell that shows one SoldevoCollect as a rounded, shadowed card with four described
 * rows: requester, two date rows and the observation. Each row comes from
 * PageHelper.GenerateLabelWithDescription and binds to the cell's BindingContext, so the context
 * must be a SoldevoCollect for values to appear. Both date rows take their visibility from
 * SolicitationScheduledDate, one through NullToVisibilityConverter and the other through
 * NullToVisibleConverter.
 */
using Xamarin.Forms;
using FenroRio.Core.Data.DataModels;
using FenroRio.Converters;
using FenroRio.Services.Custom;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Enums;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Helpers;
using FenroRio.Extensions;
using Naylah.Xamarin.Converters;

namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    /// <summary>
    /// Card for one SoldevoCollect request: requester, one of two date rows, and the observation.
    /// </summary>
    public class CollectCell : ViewCell
    {
        /// <summary>
        /// The whole visual tree is built here and never changed afterwards, so values reach the
        /// rows only through their bindings once a BindingContext is set.
        /// </summary>
        public CollectCell()
        {
            // Rows stack top to bottom in the order listed, all at the Small named font size. The
            // two date rows share the same caption and icon, and the requester row passes "N/A" as
            // its converter parameter.
            var layout = new StackLayout
            {
                Children =
                {
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Solicitante: ",
                        BindingValue = Binding.Create<SoldevoCollect>(x => x.RequesterName,converter:new StringEmptyToPresentationConverter(),converterParameter:"N/A"),
                        IconUnicode = "\uf007",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Data Agendada: ",
                        BindingValue = Binding.Create<SoldevoCollect>(o => o.SolicitationScheduledDate,converter: new DateTimeToDateConverter()),
                        VisibilityBinding = Binding.Create<SoldevoCollect>(o => o.SolicitationScheduledDate,converter:new NullToVisibilityConverter()),
                        IconUnicode = "\uf274",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Data Agendada: ",
                        BindingValue = Binding.Create<SoldevoCollect>(o => o.SolicitationDate,converter: new DateTimeToDateConverter()),
                        VisibilityBinding = Binding.Create<SoldevoCollect>(o => o.SolicitationScheduledDate,converter:new NullToVisibleConverter(isInverse: false)),
                        IconUnicode = "\uf274",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Obs: ",
                        BindingValue = Binding.Create<SoldevoCollect>(x => x.Observation),
                        IconUnicode = "\uf075",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                }
            };

            // Uses a plain Frame rather than CustomFrameSimple, with an 8-unit vertical margin, so
            // spacing differs from the vaccination card.
            var viewFrame = new Frame { Content = layout, HasShadow = true, BackgroundColor = App.Current.StyleKit.AccentColor, Margin = new Thickness(0,8),CornerRadius = 10 };

            // The frame becomes the cell's content. Its accent background is read from the
            // StyleKit once, when the cell is constructed.
            View = viewFrame;
        }
    }
}
