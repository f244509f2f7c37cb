/*
 * Builds Xamarin.Forms views in code: a one-unit divider, a centred loading overlay, and a
 * three-column row of icon, description and value set up from a LabelWithDescriptionCommand. The
 * loader's bindings come from FenroRioViewModelBase lambdas that yield the paths IsLoading and
 * LoadingMessage, so they resolve against whatever BindingContext the returned view inherits. When
 * the caller passes no colour, the default is taken from App.Current.StyleKit.
 * GenerateLabelWithDescription writes its defaults back into the command it receives, so a reused
 * command keeps them.
 */
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.ViewModels.Base;
using System;
using System.Linq;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace FenroRio.Helpers
{
    public abstract class PageHelper
    {
		/// <summary>
		/// Options for GenerateLabelWithDescription; the three Has properties decide whether each
		/// grid column takes a star share of the width or collapses to a small absolute width.
		/// </summary>
		public class LabelWithDescriptionCommand
		{
			public string Description { get; set; }
			public Binding BindingValue { get; set; }
			public string ValueDescription { get; set; }
			public Style DescriptionStyle { get; set; }
			public Style ValueStyle { get; set; }
			public string IconUnicode { get; set; }
			public Color? IconColor { get; set; }
			public Color? DescriptionColor { get; set; }
			public Color? ValueColor { get; set; }
			public Thickness? Margin { get; set; }
			/// <summary>
			/// Both sizes are read from FontHelper when each command is constructed, so setting
			/// them afterwards replaces the medium-size default.
			/// </summary>
			public double DefaultFontSize { get; set; } = FontHelper.GetSize(NamedSize.Medium);
			public double IconSize { get; set; } = FontHelper.GetSize(NamedSize.Medium);
			public Binding VisibilityBinding { get; set; }
			public TapViewBehavior TapBehavior { get; set; }
			public Binding IconSourceBinding { get; set; }
			/// <summary>
			/// True when an icon code, an icon binding or both are given.
			/// </summary>
			public bool HasIcon { get { return !(string.IsNullOrEmpty(IconUnicode) && IconSourceBinding == null); } }
			public bool HasDescription { get { return !string.IsNullOrEmpty(Description); } }
			public bool HasValue { get { return !(string.IsNullOrEmpty(ValueDescription) && BindingValue == null); } }
		}

		public static View GenerateLine(Color? lineColor = null)
		{
			// A null colour falls back to gray; the one-unit height with FillAndExpand width makes
			// a horizontal rule.
			var color = lineColor != null ? (Color)lineColor : Color.Gray;

			BoxView line = new BoxView()
			{
				HeightRequest = 1,
				BackgroundColor = color,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start
			};

			return line;
		}

		/// <summary>
		/// Builds a loader whose spinner and message bind to the page's FenroRioViewModelBase. It
		/// only shows while IsLoading is true, and the message only shows while LoadingMessage is
		/// non-empty.
		/// </summary>
		public static View GenerateLoading(int messageFontSize = 14, Color? messageColor = null, Color? loadingColor = null)
		{
			// Defaults are resolved at call time, so a later StyleKit change does not reach a
			// loader that is already built.
			if (messageColor == null)
			{
				messageColor = App.Current.StyleKit.PrimaryColor;
			}

			if (loadingColor == null)
			{
				loadingColor = App.Current.StyleKit.PrimaryColor;
			}

			var activity = new ActivityIndicator
			{
				Color = (Color)loadingColor
			};

			activity.SetBinding(ActivityIndicator.IsRunningProperty, Binding.Create((FenroRioViewModelBase x) => x.IsLoading));

			var label = new Label
			{
				TextColor = (Color)messageColor,
				FontSize = messageFontSize,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};

			label.SetBinding(Label.TextProperty, Binding.Create((FenroRioViewModelBase x) => x.LoadingMessage));
			label.SetBinding(VisualElement.IsVisibleProperty, Binding.Create((FenroRioViewModelBase x) => x.LoadingMessage, converter: new HasTextToVisibleConverter(isInverse: false)));

			var stackLayout = new StackLayout();
			stackLayout.Children.Add(activity);
			stackLayout.Children.Add(label);

			var loadingLayout = stackLayout;

			var loading = new AbsoluteLayout();
			// With AbsoluteLayoutFlags.PositionProportional only the position is proportional: 0.5, 0.5 centres
			// the box, and 150 by 150 is read as device units, not as a proportion of the parent's
			// size.
			loading.Children.Add(loadingLayout, new Rectangle(0.5, 0.5, 150, 150), AbsoluteLayoutFlags.PositionProportional);
			// The outer layout's visibility follows IsLoading, so the whole 150 by 150 box, label
			// included, disappears when loading ends, not only the spinner.
			loading.SetBinding(VisualElement.IsVisibleProperty, Binding.Create((FenroRioViewModelBase x) => x.IsLoading));

			return loading;
		}


		public static View GenerateLabelWithDescription(LabelWithDescriptionCommand command)
		{
			// Colour defaults are stored on the command before the styles are built, because the
			// default styles read DescriptionColor and ValueColor.
			if (command.DescriptionColor == null)
			{
				command.DescriptionColor = App.Current.StyleKit.TextColorOfAccentColor;
			}

			if (command.ValueColor == null)
			{
				command.ValueColor = App.Current.StyleKit.TextColorOfAccentColor;
			}

			// A caller-supplied DescriptionStyle is used as is, so DescriptionColor and
			// DefaultFontSize then have no effect on the description; the same holds for
			// ValueStyle below.
			if (command.DescriptionStyle == null)
			{
				command.DescriptionStyle = new Style(typeof(Label))
				{
					Setters =
					{
							new Setter {  Property = Label.TextColorProperty, Value = command.DescriptionColor },
							new Setter {  Property = Label.FontSizeProperty, Value = command.DefaultFontSize }
					}
				};
			}

			if (command.ValueStyle == null)
			{
				command.ValueStyle = new Style(typeof(Label))
				{
					Setters =
					{
							new Setter {  Property = Label.TextColorProperty, Value = command.ValueColor },
							new Setter {  Property = Label.FontSizeProperty, Value = command.DefaultFontSize },
							new Setter {  Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
							new Setter {  Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
					}
				};
			}

			Label lblDescription = new Label()
			{
				Style = command.DescriptionStyle,
				Text = command.Description,
				VerticalTextAlignment = TextAlignment.Start
			};

			Label lblValue = new Label()
			{
				Style = command.ValueStyle
			};

			if (command.BindingValue != null)
			{
				lblValue.SetBinding(Label.TextProperty, command.BindingValue);
			}
			// The literal ValueDescription is applied after the binding, so when both are given
			// the literal is the last value set.
			if (!String.IsNullOrEmpty(command.ValueDescription))
			{
				lblValue.Text = command.ValueDescription;
			}

			var margin = command.Margin != null ? (Thickness)command.Margin : new Thickness(0);

			// An empty CustomLabel is kept when there is no icon, so column 0 always has a child.
			CustomLabel iconLabel = new CustomLabel();

			if (!string.IsNullOrEmpty(command.IconUnicode) || command.IconSourceBinding != null)
			{
				iconLabel = new CustomLabel()
				{
					FontFamily = IconHelper.GetFontName(IconHelper.FontAwesomeType.solid),
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Start,
					FontSize = command.IconSize,
					TextColor = command.IconColor != null ? (Color)command.IconColor : App.Current.StyleKit.TextColorOfAccentColor
				};
				// IconSourceBinding takes precedence over IconUnicode when both are set.
				if (command.IconSourceBinding != null)
				{
					iconLabel.SetBinding(Label.TextProperty, command.IconSourceBinding);
				}
				else
				{
					iconLabel.Text = command.IconUnicode;
				}
			}

			var grid = new Grid()
			{
				Margin = margin
			};
			// With content, the star weights 0.5, 1.8 and 3 share the width left after spacing;
			// e.g. 530 units give 50, 180 and 300. Without content, a column is only 0.5, 1.8 or 3
			// units wide.
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, command.HasIcon ? GridUnitType.Star : GridUnitType.Absolute) });
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.8, command.HasDescription ? GridUnitType.Star : GridUnitType.Absolute) });
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, command.HasValue ? GridUnitType.Star : GridUnitType.Absolute) });

			grid.Children.Add(iconLabel, 0, 0);
			grid.Children.Add(lblDescription, 1, 0);
			grid.Children.Add(lblValue, 2, 0);

			if (command.VisibilityBinding != null)
			{
				grid.SetBinding(VisualElement.IsVisibleProperty, command.VisibilityBinding);
			}

			if (command.TapBehavior != null)
			{
				grid.Behaviors.Add(command.TapBehavior);
			}


			return grid;
		}
    }
}
