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
    /// Starts the framework; a platform's activity creates the app's setup and calls
    /// <see cref="Start"/>.
    /// </summary>
    public abstract class MvxFormsSetup
    {
        /// <summary>
        /// In this order: a fresh IoC container with the framework services (IMvxNavigationService,
        /// IMvxLog); the setup's own registrations (<see cref="InitializeFirstChance"/>); the
        /// platform's initialisation (e.g. Forms.Init); the core application's Initialize. Returns
        /// the new Forms application for the platform to load. Navigation later looks for pages in
        /// that application's assembly and shows them in its main page.
        /// </summary>
        public Application Start(Action initializePlatform)
        {
            var container = new MvxIoCContainer();
            Mvx.IoCProvider = container;
            container.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(container));
            container.RegisterSingleton<IMvxLog>(new MvxSerilogLog());

            InitializeFirstChance();
            initializePlatform?.Invoke();
            CreateApplication().Initialize();
            return CreateFormsApplication();
        }

        /// <summary>
        /// Where a setup registers its platform services, before anything resolves them.
        /// </summary>
        protected virtual void InitializeFirstChance()
        {
        }

        protected abstract MvxApplication CreateApplication();

        protected abstract Application CreateFormsApplication();
    }

    /// <summary>
    /// A setup for a core application and a Forms application, both built with their parameterless
    /// constructors.
    /// </summary>
    public abstract class MvxFormsSetup<TApplication, TFormsApplication> : MvxFormsSetup
        where TApplication : MvxApplication, new()
        where TFormsApplication : Application, new()
    {
        protected override MvxApplication CreateApplication()
        {
            return new TApplication();
        }

        protected override Application CreateFormsApplication()
        {
            return new TFormsApplication();
        }
    }
}
