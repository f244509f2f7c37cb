/*
 * Lays a Lottie animation over arbitrary page content in one full-size grid, and exposes the
 * animation view so callers can control playback after construction.
 */
using System.Collections.Generic;
using Lottie.Forms;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class PageWithLottieFile : Grid
    {
        public AnimationView Animation { get; set; }
        public PageWithLottieFile(View content, string lottieFileName, bool loop=true, bool autoPlay=true, Color? backgroundColor=null, LayoutOptions? verticalOption = null)
        {
             HorizontalOptions =LayoutOptions.FillAndExpand;
             VerticalOptions = LayoutOptions.FillAndExpand;

             Animation = new AnimationView
             {
                 HeightRequest = 150,
                 Animation = lottieFileName,
                 Loop = loop,
                 AutoPlay = autoPlay,
                 VerticalOptions = verticalOption.HasValue? verticalOption.GetValueOrDefault():LayoutOptions.FillAndExpand,
                 HorizontalOptions = LayoutOptions.FillAndExpand,
                 BackgroundColor = App.Current.StyleKit.BackgroundPrimary
             };

            // Neither child gets a row or column, so both share the grid's single cell, and adding
            // the animation last draws it on top of the content.
            Children.Add(content);
            Children.Add(Animation);
        }
    }
}
