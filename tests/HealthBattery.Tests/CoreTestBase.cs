/*
 * Builds the core as the app wires it, afresh for every test. It points the settings at a
 * temporary file, clears the MvvmCross singletons, starts a new IoC container and loads the
 * plugins. It then registers recording doubles for the view presenter, notification service and
 * movement detector. Every ActionsStatusMessage on the messenger is collected in order for later
 * assertions. Dispose deletes the settings file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using HealthBattery.Core;
using HealthBattery.Core.Resources;
using HealthBattery.Core.Services.Interfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HealthBattery.Tests
{
    /// <summary>
    /// The core as the app joins it, on a settings file of its own, with doubles for the view
    /// presenter and the platform services.
    /// </summary>
    public abstract class CoreTestBase : IDisposable
    {
        /// <summary>
        /// The GUID gives each test instance its own file, so no stored values carry over between
        /// tests.
        /// </summary>
        protected readonly string SettingsFile = Path.Combine(Path.GetTempPath(), "hb-test-" + Guid.NewGuid() + ".json");
        protected readonly Presenter Shown = new Presenter();
        protected readonly Notifications Notified = new Notifications();
        protected readonly Detector Motion = new Detector();
        protected readonly List<ActionsStatusMessage> ActionMessages = new List<ActionsStatusMessage>();

        protected CoreTestBase()
        {
            // The path is set first, so everything resolved below reads and writes this test's
            // file.
            Acr.Settings.Settings.FilePath = SettingsFile;
            // Clearing the singletons before initialising the container gives each test a
            // container holding none of the previous test's registrations.
            MvxSingleton.ClearAllSingletons();
            MvxSimpleIoCContainer.Initialize();
            new PluginLoader().EnsureLoaded();
            AppRes.Platform = PlatformType.Anroid;
            // The doubles are registered after the plugins load, so the core resolves them in
            // place of the platform services.
            Mvx.RegisterSingleton<IMvxViewPresenter>(Shown);
            Mvx.RegisterSingleton<INotificationService>(Notified);
            Mvx.RegisterSingleton<IMovementDetector>(Motion);
            Mvx.Resolve<IMvxMessenger>().Subscribe<ActionsStatusMessage>(ActionMessages.Add);
        }

        public virtual void Dispose()
        {
            File.Delete(SettingsFile);
        }

        /// <summary>
        /// Records every navigation request and presentation hint in order, so tests can inspect
        /// what would have been shown or closed.
        /// </summary>
        public class Presenter : IMvxViewPresenter
        {
            public readonly List<MvxViewModelRequest> Requests = new List<MvxViewModelRequest>();
            public readonly List<MvxPresentationHint> Hints = new List<MvxPresentationHint>();

            public void Show(MvxViewModelRequest request) { Requests.Add(request); }
            public void ChangePresentation(MvxPresentationHint hint) { Hints.Add(hint); }
        }

        /// <summary>
        /// Each call is recorded as a short name in order, so tests can compare whole call
        /// sequences such as "cancel" followed by "schedule".
        /// </summary>
        public class Notifications : INotificationService
        {
            public readonly List<string> Calls = new List<string>();

            public void SendOnBatteryEmptyNotification() { Calls.Add("empty"); }
            public void SendOnBatteryFullNotification() { Calls.Add("full"); }
            public void ScheduleEmptyBatteryNotification() { Calls.Add("schedule"); }
            public void CancelEmptyBatteryNotification() { Calls.Add("cancel"); }
        }

        /// <summary>
        /// Start and Stop only flip Started, and ReInit ignores its values. Motion reaches
        /// subscribers only when a test calls Raise, which invokes OnMotion on the calling thread.
        /// </summary>
        public class Detector : IMovementDetector
        {
            public event EventHandler<bool> OnMotion;
            public bool Started;

            public void Start() { Started = true; }
            public void Stop() { Started = false; }
            public void ReInit(double reduceSpeed, double detectionLimit) { }

            public void Raise(bool isMovement) { OnMotion(this, isMovement); }
        }
    }
}
