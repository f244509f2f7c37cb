/*
 * Loads the assembly named FenroRio and returns all of its defined types, copied into a new list.
 */
using System.Collections.Generic;
using System.Reflection;

namespace FenroRio.Extensions
{
    public class ReflectionExtensions
    {
        public static IEnumerable<TypeInfo> GetAllApplicationDefinedTypes()
        {
            var assembly = Assembly.Load(new AssemblyName("FenroRio"));
            List<TypeInfo> typesInfo = new List<TypeInfo>();
            typesInfo.AddRange(assembly.DefinedTypes);
            return typesInfo;
        }
    }
}
