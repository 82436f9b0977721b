// Stands in for MvvmCross.Forms.Platforms.Android: MvxFormsAndroidSetup and MvxFormsAppCompatActivity. The
// platform-neutral start (IoC, framework services, the core application) is MvxFormsSetup in stubs/MvvmCross.
using System;
using System.Linq;
using MvvmCross.Forms.Core;
using MvvmCross.ViewModels;
using Xamarin.Forms.Platform.Android;

namespace MvvmCross.Forms.Platforms.Android.Core
{
    /// <summary>The Android setup of a core application and a Forms application; the app's Setup derives from it.</summary>
    public abstract class MvxFormsAndroidSetup<TApplication, TFormsApplication> : MvxFormsSetup<TApplication, TFormsApplication>
        where TApplication : MvxApplication, new()
        where TFormsApplication : global::Xamarin.Forms.Application, new()
    {
    }
}

namespace MvvmCross.Forms.Platforms.Android.Views
{
    /// <summary>
    /// The activity of an MvvmCross Forms app. Its first creation in the process runs the class named Setup in the
    /// activity's assembly (framework services, the setup's registrations, Forms.Init, the core application, the
    /// Forms application); every creation then loads that Forms application.
    /// </summary>
    public class MvxFormsAppCompatActivity : FormsAppCompatActivity
    {
        private static global::Xamarin.Forms.Application _formsApplication;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            if (_formsApplication == null)
            {
                var setupType = GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == "Setup" && typeof(MvxFormsSetup).IsAssignableFrom(t))
                    ?? throw new InvalidOperationException("The app's assembly has no class Setup deriving from MvxFormsAndroidSetup.");
                var setup = (MvxFormsSetup)Activator.CreateInstance(setupType);
                _formsApplication = setup.Start(() => global::Xamarin.Forms.Forms.Init(this, bundle));
            }

            LoadApplication(_formsApplication);
        }
    }
}
