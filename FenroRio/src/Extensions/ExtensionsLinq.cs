/*
 * Helpers for replacing list items and for filtering a sequence to distinct keys. The IList
 * versions write into the list in place. The IEnumerable versions are lazy and leave the source
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace FenroRio.Extensions
{
    public static class ExtensionsLinq
    {
        /// <summary>
        /// Substitutes a value in the source with a new value.
        /// </summary>
        public static int Replace<T>(this IList<T> source, T oldValue, T newValue)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Only the first match is replaced. The index returned is that match's position, or -1
            // when nothing matched.
            var index = source.IndexOf(oldValue);
            if (index != -1)
                source[index] = newValue;

            return index;
        }

        /// <summary>
        /// Replaces all duplicate values in the list
        /// </summary>
        public static void ReplaceAll<T>(this IList<T> source, T oldValue, T newValue) 
        {
            if (source == null)
                throw new ArgumentNullException("source");

            var index = -1;
            do
            {
                // Each pass searches again from the start and replaces one match, stopping when
                // IndexOf finds none.
                index = source.IndexOf(oldValue);
                if (index != -1)
                    source[index] = newValue;
            } while (index != -1);
        }

        public static IEnumerable<T> Replace<T>(this IEnumerable<T> source, T oldValue, T newValue)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Uses the default equality comparer for T and yields a new sequence.
            return source
              .Select(x => EqualityComparer<T>.Default.Equals(x, oldValue) ?
                     newValue : x);
        }

        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> identifiedKeys = new HashSet<TKey>();
            // Keeps the first element for each key. The set fills as the result is enumerated.
            return source.Where(element => identifiedKeys.Add(keySelector(element)));
        }
    }
}
