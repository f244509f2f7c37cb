using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace FenroRio.Helpers
{
    /// <summary>
    /// Small fluent helpers used while building views in code.
    /// </summary>
    public static class FluentExtensions
    {
        /// <summary>
        /// Clears the selection after every tap, so no row stays highlighted; onTapped gets the
        /// tapped item and the event arguments.
        /// </summary>
        public static TList AsNoSelectable<TList>(this TList list, Action<object, ItemTappedEventArgs> onTapped = null) where TList : ListView
        {
            list.ItemTapped += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
                onTapped?.Invoke(e.Item, e);
            };
            return list;
        }

        public static T Assign<T>(this T obj, Action<T> action)
        {
            action(obj);
            return obj;
        }

        public static T As<T>(this object value)
        {
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static T SetBindingPair<T>(this T target, BindableProperty property, Expression<Func<object>> source, IValueConverter converter = null) where T : BindableObject
        {
            target.SetBinding(property, new Binding(PathOf(source), converter: converter));
            return target;
        }

        public static T SetBindingPair<T>(this T target, BindableProperty property, Expression<Func<object>> source, BindingMode mode, IValueConverter converter = null) where T : BindableObject
        {
            target.SetBinding(property, new Binding(PathOf(source), mode, converter));
            return target;
        }

        /// <summary>
        /// The path below the page's view model: () => Vm.User.Name gives "User.Name", read from the
        /// binding context.
        /// </summary>
        static string PathOf(Expression<Func<object>> source)
        {
            var names = new List<string>();
            var expression = source.Body is UnaryExpression unary ? unary.Operand : source.Body;
            while (expression is MemberExpression member && !(member.Expression is ConstantExpression) && member.Expression != null)
            {
                names.Insert(0, member.Member.Name);
                expression = member.Expression;
            }
            return names.Count == 0 ? "." : string.Join(".", names);
        }
    }
}
