// Stand-in for Com.Airbnb.Xamarin.Forms.Lottie (Lottie.Forms): a view holding its animation asset and play options that runs ClickedCommand on tap.
using System.Windows.Input;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(object), typeof(AnimationView));

        public AnimationView()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { if (ClickedCommand?.CanExecute(null) == true) ClickedCommand.Execute(null); }) });
        }

        public object Animation { get => GetValue(AnimationProperty); set => SetValue(AnimationProperty, value); }
        public bool AutoPlay { get; set; }
        public bool Loop { get; set; }
        public ICommand ClickedCommand { get; set; }
    }
}
