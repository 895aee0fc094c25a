// Stand-in for MvvmCross 3's Cirrious.MvvmCross core (not served here): view models, commands,
// navigation requests and hints handed to the registered presenter, app start, the navigation
// serializer and the messenger plugin. Only the members this project calls, doing the real work.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Views;
using Newtonsoft.Json;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
    }

    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        public void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(string.Empty);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            // Handlers run at once on the calling thread in this stub, unlike MvvmCross 3, which
            // by default raises the event on the UI thread.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        protected void ShowViewModel<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(TViewModel), null, null, null));
        }

        /// <summary>Each public property of the object becomes a parameter, by name and text.</summary>
        protected void ShowViewModel<TViewModel>(object parameterValuesObject) where TViewModel : IMvxViewModel
        {
            var values = parameterValuesObject.GetType().GetProperties()
                .ToDictionary(p => p.Name, p => Convert.ToString(p.GetValue(parameterValuesObject)));
            Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(TViewModel), new MvxBundle(values), null, null));
        }

        protected void ChangePresentation(MvxPresentationHint hint)
        {
            Mvx.Resolve<IMvxViewPresenter>().ChangePresentation(hint);
        }
    }

    public interface IMvxCommand : ICommand
    {
        void Execute();
        bool CanExecute();
    }

    public abstract class MvxCommandBase
    {
        public event EventHandler CanExecuteChanged;
    }

    public abstract class MvxPresentationHint
    {
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; private set; }
    }

    public class MvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; private set; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, MvxBundle parameterBundle, MvxBundle presentationBundle, object requestedBy)
        {
            ViewModelType = viewModelType;
            // The presentation bundle and requestedBy are dropped in this stub, unlike MvvmCross,
            // which keeps them as PresentationValues and RequestedBy.
            ParameterValues = new Dictionary<string, string>((parameterBundle ?? new MvxBundle()).Data);
        }

        public Type ViewModelType { get; set; }
        public IDictionary<string, string> ParameterValues { get; set; }
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, MvxBundle savedState);
    }

    /// <summary>Builds the requested view model through the IoC container.</summary>
    public class MvxDefaultViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, MvxBundle savedState)
        {
            // The request's parameter values and the saved state are ignored, so no Init,
            // ReloadState or Start call reaches the view model in this stub, unlike the MvvmCross
            // loader, which calls them after construction.
            return (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
        }
    }

    public interface IMvxNavigationSerializer
    {
        IMvxTextSerializer Serializer { get; }
    }

    public class MvxJsonNavigationSerializer : IMvxNavigationSerializer, IMvxTextSerializer
    {
        public IMvxTextSerializer Serializer
        {
            get { return this; }
        }

        public string SerializeObject(object toSerialise)
        {
            return JsonConvert.SerializeObject(toSerialise);
        }

        public T DeserializeObject<T>(string inputText)
        {
            return JsonConvert.DeserializeObject<T>(inputText);
        }
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public interface IMvxAppStart
    {
        void Start();
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public void Start()
        {
            Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(TViewModel), null, null, null));
        }
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }
    }
}

namespace Cirrious.MvvmCross.Views
{
    using Cirrious.MvvmCross.ViewModels;

    public interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }

    /// <summary>Shows view models and carries out presentation hints; the platform registers it.</summary>
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
    }

    /// <summary>Pairs views and view models by name: BatteryView shows BatteryViewModel.</summary>
    public static class MvxViewTypeFinder
    {
        public static Type FindViewType(Type viewModelType)
        {
            var name = viewModelType.Name.Substring(0, viewModelType.Name.Length - "Model".Length);
            return FindType(name, typeof(IMvxView));
        }

        public static Type FindViewModelType(Type viewType)
        {
            return FindType(viewType.Name + "Model", typeof(IMvxViewModel));
        }

        private static Type FindType(string name, Type kind)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => t.Name == name && !t.IsAbstract && kind.IsAssignableFrom(t));
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
        }
    }

    public sealed class MvxSubscriptionToken
    {
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    /// <summary>Delivers each published message at once to every subscriber of its type.</summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly List<KeyValuePair<Type, Action<object>>> _subscriptions = new List<KeyValuePair<Type, Action<object>>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            // The subscription is held strongly, and the returned token plays no part in keeping
            // or removing it. In MvvmCross, by default a subscription is held weakly and lasts
            // only as long as its token is kept.
            _subscriptions.Add(new KeyValuePair<Type, Action<object>>(typeof(TMessage), m => deliveryAction((TMessage)m)));
            return new MvxSubscriptionToken();
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            foreach (var subscription in _subscriptions.Where(s => s.Key.IsInstanceOfType(message)).ToList())
                subscription.Value(message);
        }
    }

    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            IMvxMessenger messenger;
            if (!Mvx.TryResolve(out messenger))
                Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        }
    }
}
