// Stand-in for the Naylah framework: view and collection extensions, and the tap behaviour it declares in Xamarin.Forms.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;
using XView = Xamarin.Forms.View;

namespace Naylah.Xamarin.Extensions
{
    public static class NaylahExtensions
    {
        static readonly Regex Email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) =>
            source == null ? new ObservableCollection<T>() : new ObservableCollection<T>(source);

        public static ScrollView ToScrollView(this XView view, ScrollOrientation orientation = ScrollOrientation.Vertical) =>
            new ScrollView { Content = view, Orientation = orientation };

        public static T AddTapBehavior<T>(this T view, ICommand command) where T : XView
        {
            view.Behaviors.Add(new TapViewBehavior { Command = command });
            return view;
        }

        public static bool IsValidEmail(this string value) => !string.IsNullOrWhiteSpace(value) && Email.IsMatch(value.Trim());
    }
}

namespace Xamarin.Forms
{
    public class TapViewBehavior : Behavior<View>
    {
        readonly TapGestureRecognizer tap = new TapGestureRecognizer();

        public TapViewBehavior()
        {
            tap.Tapped += (s, e) =>
            {
                if (Command?.CanExecute(CommandParameter) == true)
                    Command.Execute(CommandParameter);
            };
        }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.GestureRecognizers.Add(tap);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GestureRecognizers.Remove(tap);
            base.OnDetachingFrom(bindable);
        }
    }
}
