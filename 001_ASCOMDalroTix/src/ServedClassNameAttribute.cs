using System;
using System.Linq;
using System.Reflection;

namespace ASCOM.DalroTix
{
    /// <summary>
    /// Marks a class that the local server serves, with the description it is registered under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServedClassNameAttribute : Attribute
    {
        public ServedClassNameAttribute(string servedClassName)
        {
            DisplayName = servedClassName;
        }

        public string DisplayName { get; }
    }

    public static class AssemblyExtensions
    {
        /// <summary>Throws InvalidOperationException when the assembly has no such attribute.</summary>
        public static T FirstAttributeOfType<T>(this Assembly assembly) where T : Attribute
        {
            return assembly.GetCustomAttributes(typeof(T), false).Cast<T>().First();
        }
    }
}
