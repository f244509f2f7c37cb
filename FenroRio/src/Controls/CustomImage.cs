/*
 * Cached FFImageLoading image that exposes bindable IsLoading and IsFailed flags for each load.
 * Before every Source change it attaches download, success and error handlers. A download start
 * marks the image as loading, and success or error sets the final flags and detaches all three, so
 * the next Source change starts clean.
 */
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Forms.CachedImageEvents;
using FFImageLoading;
using System.Runtime.CompilerServices;

namespace FenroRio.Controls
{
    public class CustomImage : CachedImage
    {
        /// <summary>
        /// Lightweight setup: fading off, a 30-day cache, the caller's aspect and downsampling
        /// choice, and an optional circle crop.
        /// </summary>
        public CustomImage(Aspect aspect = Aspect.AspectFit, bool isCircleTransformation = false, bool downsampleToViewSize = true)
        {
            this.DownsampleToViewSize = downsampleToViewSize;
            this.FadeAnimationEnabled = false;
            this.CacheDuration = TimeSpan.FromDays(30);
            this.Aspect = aspect;

            if (isCircleTransformation)
            {
                this.Transformations = new List<ITransformation>() { new CircleTransformation() };
            }
        }

        /// <summary>
        /// Turns on fading, opaque rendering and bitmap optimisations, and retries a failed load up
        /// to 3 times, 500 ms apart. It shows the StyleKit logo while loading and on error, and
        /// leaves the aspect at its default.
        /// </summary>
        public CustomImage(bool isCircleTransformation)
        {
            this.DownsampleToViewSize = true;
            this.IsOpaque = true;
            this.FadeAnimationEnabled = true;
            this.BitmapOptimizations = true;
            this.CacheDuration = TimeSpan.FromDays(30);
            this.RetryCount = 3;
            this.RetryDelay = 500;

            if (isCircleTransformation)
            {
                this.Transformations = new List<ITransformation>() { new CircleTransformation() };
            }

            this.ErrorPlaceholder = App.Current.StyleKit.Logo;
            this.LoadingPlaceholder = App.Current.StyleKit.Logo;
        }

        public static readonly BindableProperty IsFailedProperty =
            BindableProperty.Create(propertyName: "IsFailed", returnType: typeof(bool), declaringType: typeof(CustomImage), defaultValue: default(bool), defaultBindingMode: BindingMode.TwoWay);

        public bool IsFailed
        {
            get { return (bool)GetValue(IsFailedProperty); }
            set { SetValue(IsFailedProperty, value); }
        }

        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(propertyName: "IsLoading", returnType: typeof(bool), declaringType: typeof(CustomImage), defaultValue: default(bool), defaultBindingMode: BindingMode.TwoWay);

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            // The handlers are hooked here, before the value changes, so they are in place before
            // the new Source starts loading.
            if (propertyName == nameof(Source))
            {
                Error += OnImageLoadFailed;
                Success += OnImageLoadSucceeded;
                DownloadStarted += OnImageDownloadStarted;
            }
            base.OnPropertyChanging(propertyName);
        }

        private void OnImageDownloadStarted(object sender, EventArgs e)
        {
            // IsFailed is cleared so an earlier failure does not linger during the new download.
            // Only this handler detaches itself, leaving success and error attached for the
            // outcome.
            IsLoading = true;
            IsFailed = false;
            DownloadStarted -= OnImageDownloadStarted;
        }

        private void OnImageLoadFailed(object sender, EventArgs args)
        {
            // Failure and success each detach all three handlers, including DownloadStarted in
            // case it never fired.
            IsLoading = false;
            IsFailed = true;
            Error -= OnImageLoadFailed;
            Success -= OnImageLoadSucceeded;
            DownloadStarted -= OnImageDownloadStarted;
        }

        private void OnImageLoadSucceeded(object sender, EventArgs args)
        {
            IsLoading = false;
            IsFailed = false;
            Success -= OnImageLoadSucceeded;
            Error -= OnImageLoadFailed;
            DownloadStarted -= OnImageDownloadStarted;
        }
    }
}
