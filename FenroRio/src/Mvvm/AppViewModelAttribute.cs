using System;

namespace FenroRio.Mvvm
{
    /// <summary>
    /// Marks a view model for DependencyRegisterViewModels: AutomaticRegistration puts it in the
    /// container, SingleInstance (default) shares one instance; a derived class's own attribute wins.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class AppViewModelAttribute : Attribute
    {
        public bool AutomaticRegistration { get; set; }
        public bool SingleInstance { get; set; } = true;
    }
}
