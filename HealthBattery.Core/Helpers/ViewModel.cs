/*
 * Attribute that links a view class to its view model type, plus a lookup that finds a view type
 * by its simple name and returns the view model named on its attribute. The lookup reaches
 * System.AppDomain only through reflection on the core library's assembly. It returns null when
 * either the type or the attribute is not found.
 */
using Cirrious.CrossCore;
using System;
using System.Linq;
using System.Reflection;

namespace HealthBattery.Core.Helpers
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ViewModel : Attribute
    {
        public ViewModel(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; set; }

        static private Type GetTypeWithHelpAttribute(Type viewModelType)
        {
            var attributes = viewModelType.GetCustomAttributes(typeof(ViewModel), true);

            // Only the first ViewModel attribute is used, including inherited ones, even though
            // several may be applied.
            if (attributes.Length > 0)
            {
                ViewModel helperAttribute = (ViewModel)attributes[0];
                return helperAttribute.ViewModelType;
            }
            else
                return null;
        }

        static private Type GetViewTypeByName(string name)
        {
            var appDomainType = typeof(string).GetTypeInfo().Assembly.GetType("System.AppDomain");
            var currentDomain = appDomainType.GetRuntimeProperty("CurrentDomain").GetMethod.Invoke(null, new object[0]);
            var getAssemblies = currentDomain.GetType().GetRuntimeMethod("GetAssemblies", new Type[0]);
            // Only loaded assemblies whose full name contains "LT" are searched, and the first
            // type whose simple name matches wins regardless of namespace.
            var assemblies = (getAssemblies.Invoke(currentDomain, new object[0]) as Assembly[])
                .Where(a => a.FullName.Contains("LT"))
                .ToArray();

            return (from a in assemblies
                    from t in a.GetTypes()
                    where t.Name == name
                    select t).FirstOrDefault();
        }

        static public Type GetViewModelTypeByViewName(string name)
        {
            var type = GetViewTypeByName(name);
            if (type != null)
                return GetTypeWithHelpAttribute(type);

            return null;
        }
    }
}
