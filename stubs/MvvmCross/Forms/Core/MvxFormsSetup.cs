// Stands in for MvvmCross (Forms setup): the platform-neutral start of the framework that a
// platform's setup runs.
using System;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Core
{
    /// <summary>
    /// Starts the framework for a core application and a Forms application.
    /// </summary>
    public abstract class MvxFormsSetup<TApplication, TFormsApplication>
        where TApplication : MvxApplication, new()
        where TFormsApplication : Application, new()
    {
        /// <summary>
        /// In this order: a fresh IoC container with the framework services (IMvxNavigationService,
        /// IMvxLog); the setup's own registrations (<see cref="InitializeFirstChance"/>); the
        /// platform's initialisation (e.g. Forms.Init); the core application's Initialize. Returns
        /// the new Forms application for the platform to load.
        /// </summary>
        public TFormsApplication Start(Action initializePlatform)
        {
            var container = new MvxIoCContainer();
            Mvx.IoCProvider = container;
            container.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(container));
            container.RegisterSingleton<IMvxLog>(new MvxSerilogLog());

            InitializeFirstChance();
            initializePlatform?.Invoke();
            new TApplication().Initialize();
            return new TFormsApplication();
        }

        /// <summary>
        /// Where a setup registers its platform services, before anything resolves them.
        /// </summary>
        protected virtual void InitializeFirstChance()
        {
        }
    }
}
