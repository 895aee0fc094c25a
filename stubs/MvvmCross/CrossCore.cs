// Stand-in for MvvmCross 3's Cirrious.CrossCore (not served here): the IoC container, singletons and
// value converters, with only the members this project calls. Written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;

namespace Cirrious.CrossCore.Core
{
    public abstract class MvxSingleton
    {
        protected static readonly List<Action> Clearers = new List<Action>();

        /// <summary>Forgets every singleton, the IoC container included (a fresh process).</summary>
        public static void ClearAllSingletons()
        {
            foreach (var clear in Clearers.ToList())
                clear();
        }
    }

    public abstract class MvxSingleton<TInterface> : MvxSingleton where TInterface : class
    {
        static MvxSingleton()
        {
            Clearers.Add(() => Instance = null);
        }

        protected MvxSingleton()
        {
            Instance = this as TInterface;
        }

        public static TInterface Instance { get; private set; }
    }
}

namespace Cirrious.CrossCore.IoC
{
    public interface IMvxIoCProvider
    {
        bool TryResolve<T>(out T resolved) where T : class;
        T Resolve<T>() where T : class;
        object IoCConstruct(Type type);
        void RegisterSingleton<T>(T instance) where T : class;
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
    }

    public class MvxSimpleIoCContainer : MvxSingleton<IMvxIoCProvider>, IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public static IMvxIoCProvider Initialize()
        {
            return Instance ?? new MvxSimpleIoCContainer();
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            Func<object> resolver;
            resolved = _resolvers.TryGetValue(typeof(T), out resolver) ? (T)resolver() : null;
            return resolved != null;
        }

        /// <summary>Fails for a type nobody registered.</summary>
        public T Resolve<T>() where T : class
        {
            T resolved;
            if (TryResolve(out resolved))
                return resolved;
            // An unregistered type fails with InvalidOperationException in this stub, unlike
            // MvvmCross, which throws MvxIoCResolveException.
            throw new InvalidOperationException("Nothing is registered for " + typeof(T).FullName);
        }

        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters()
                .Select(p => typeof(MvxSimpleIoCContainer).GetMethod(nameof(Resolve)).MakeGenericMethod(p.ParameterType).Invoke(this, null))
                .ToArray();
            return constructor.Invoke(arguments);
        }

        public void RegisterSingleton<T>(T instance) where T : class
        {
            _resolvers[typeof(T)] = () => instance;
        }

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
        {
            _resolvers[typeof(TFrom)] = () => IoCConstruct(typeof(TTo));
        }
    }

    /// <summary>Kept only for the linker list of the app; property injection is not used.</summary>
    public class MvxPropertyInjector
    {
    }
}

namespace Cirrious.CrossCore
{
    public static class Mvx
    {
        private static IMvxIoCProvider Provider
        {
            get { return MvxSingleton<IMvxIoCProvider>.Instance; }
        }

        public static T Resolve<T>() where T : class
        {
            if (Provider == null)
                throw new InvalidOperationException("The IoC container is not initialized");
            return Provider.Resolve<T>();
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = null;
            return Provider != null && Provider.TryResolve(out resolved);
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            Provider.RegisterSingleton(instance);
        }

        public static void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
        {
            Provider.RegisterType<TFrom, TTo>();
        }

        public static object IocConstruct(Type type)
        {
            return Provider.IoCConstruct(type);
        }
    }
}

namespace Cirrious.CrossCore.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        object IMvxValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert((TFrom)value, targetType, parameter, culture);
        }

        object IMvxValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack((TTo)value, targetType, parameter, culture);
        }
    }
}

namespace Cirrious.CrossCore.Platform
{
    public interface IMvxTextSerializer
    {
        string SerializeObject(object toSerialise);
        T DeserializeObject<T>(string inputText);
    }
}

namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }
}
