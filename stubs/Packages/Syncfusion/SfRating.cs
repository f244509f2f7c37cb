// Stand-in for Syncfusion.SfRating.XForms: a row of tappable numbered stars showing and setting Value.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public enum Precision { Standard, Half, Exact }
    public enum TooltipPlacement { None, TopLeft }

    public class SfRatingSettings
    {
        public Color RatedFill { get; set; } = Color.Default;
        /// <summary>
        /// Never read by this stub, so no star outline is drawn in this color.
        /// </summary>
        public Color RatedStroke { get; set; } = Color.Default;
        public Color UnRatedStroke { get; set; } = Color.Default;
    }

    public class SfRating : ContentView
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfRating)b).Draw());

        readonly StackLayout stars = new StackLayout { Orientation = StackOrientation.Horizontal };
        int itemCount = 5;
        double itemSize = 50;
        Precision precision;
        SfRatingSettings ratingSettings = new SfRatingSettings();

        public SfRating()
        {
            Content = stars;
            Draw();
        }

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public int ItemCount { get => itemCount; set { itemCount = value; Draw(); } }
        public double ItemSize { get => itemSize; set { itemSize = value; Draw(); } }
        public double ItemSpacing { get => stars.Spacing; set => stars.Spacing = value; }
        public bool ReadOnly { get; set; }
        public Precision Precision { get => precision; set { precision = value; Draw(); } }
        /// <summary>
        /// Stored but unused, so no tooltip is shown.
        /// </summary>
        public TooltipPlacement TooltipPlacement { get; set; }
        public SfRatingSettings RatingSettings { get => ratingSettings; set { ratingSettings = value ?? new SfRatingSettings(); Draw(); } }

        void Draw()
        {
            stars.Children.Clear();
            var shown = Precision == Precision.Exact ? Value : Precision == Precision.Half ? Math.Round(Value * 2) / 2 : Math.Round(Value);
            for (int i = 1; i <= ItemCount; i++)
            {
                int value = i;
                var star = new Label
                {
                    Text = $"{i}{(shown >= i ? "★" : shown > i - 1 ? "⯪" : "☆")}",
                    FontSize = ItemSize / 2,
                    TextColor = shown > i - 1 ? RatingSettings.RatedFill : RatingSettings.UnRatedStroke,
                };
                // A tap always sets a whole number, even with Half or Exact precision, where
                // Syncfusion's rating also takes fractional touches.
                star.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { if (!ReadOnly) Value = value; }) });
                stars.Children.Add(star);
            }
        }
    }
}
