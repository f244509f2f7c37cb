/*
 * Parses a string into enum T by member name, ignoring case.
 */
using System;
namespace FenroRio.Extensions
{
    public static class EnumExtention
    {
        public static T ParseEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
