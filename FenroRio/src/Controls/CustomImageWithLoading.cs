/*
 * Wraps a cached image in a view that lays Lottie loading and error animations over it. Each
 * constructor builds CustomCachedImage first and then calls GetLayout, which binds both animations
 * to that image. The animations show and hide with the image's IsLoading and IsFailed values, and
 * they copy its requested size.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using FenroRio.Helpers;
using Lottie.Forms;
using Xamarin.Forms;

namespace FenroRio.Controls
{
	public class CustomImageWithLoading : ContentView
	{
		public CustomImage CustomCachedImage { get; set; }
		public CustomImageWithLoading(int heightRequest, int widthRequest, bool isCircleTransformation = false, Aspect aspect = Aspect.AspectFill)
		{
			CustomCachedImage = new CustomImage(aspect, isCircleTransformation, true)
			{
				HeightRequest = heightRequest,
				WidthRequest = widthRequest
			};

			Content = GetLayout();
		}

		public CustomImageWithLoading(bool isCircleTransformation = false)
		{
			// Always uses Aspect.Fill and passes false for the circle flag. When a circle crop is
			// asked for, it replaces the Transformations list with a single CircleTransformation.
			CustomCachedImage = new CustomImage(Aspect.Fill, false, true);
			if (isCircleTransformation)
			{
				CustomCachedImage.Transformations = new List<ITransformation>
				{
					new CircleTransformation()
				};
			}

			Content = GetLayout();
		}

		private View GetLayout()
		{
			AnimationView animationLoading = new AnimationView
			{
				Animation = LottieFiles.MaterialLoad,
				Loop = true,
				AutoPlay = true,
				BindingContext = CustomCachedImage
			};

			// nameof yields the plain path "IsLoading", which is looked up on the BindingContext
			// set above.
			animationLoading.SetBinding(IsVisibleProperty, nameof(CustomCachedImage.IsLoading));
			animationLoading.SetBinding(HeightRequestProperty, nameof(CustomCachedImage.HeightRequest));
			animationLoading.SetBinding(WidthRequestProperty, nameof(CustomCachedImage.WidthRequest));

			AnimationView animationError = new AnimationView
			{
				Animation = LottieFiles.ErrorConfirm,
				Loop = true,
				AutoPlay = true,
				BindingContext = CustomCachedImage
			};

			animationError.SetBinding(IsVisibleProperty, nameof(CustomCachedImage.IsFailed));
			animationError.SetBinding(HeightRequestProperty, nameof(CustomCachedImage.HeightRequest));
			animationError.SetBinding(WidthRequestProperty, nameof(CustomCachedImage.WidthRequest));
			
			// With no row or column definitions, every child shares one cell and later children
			// draw on top, so both animations cover the image.
			Grid grid = new Grid
			{
				Children =
				{
					 CustomCachedImage,
					 animationLoading,
					 animationError
				}
			};

			return grid;
		}
	}
}
