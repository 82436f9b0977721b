// Stands in for MvvmCross (Forms views): what content and tabbed pages share, the page model they
// hold and its lifecycle calls.
using System;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Views
{
    /// <summary>
    /// A page that holds a page model.
    /// </summary>
    internal interface IMvxPage
    {
        IMvxViewModel ViewModel { get; set; }
    }

    internal static class MvxPage
    {
        /// <summary>
        /// The page-model type a page names as the type argument of MvxContentPage or
        /// MvxTabbedPage, or null.
        /// </summary>
        public static Type ViewModelTypeOf(Type pageType)
        {
            for (var type = pageType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType
                    && (type.GetGenericTypeDefinition() == typeof(MvxContentPage<>)
                        || type.GetGenericTypeDefinition() == typeof(MvxTabbedPage<>)))
                {
                    return type.GetGenericArguments()[0];
                }
            }

            return null;
        }

        /// <summary>
        /// Tells the page model that its page appears. A page built with <c>new</c> and shown
        /// without a page model gets one first (view-first): resolved from IoC, so a page model
        /// the app resolved and filled before is the one shown, then initialised.
        /// </summary>
        public static async void Appearing(IMvxPage page)
        {
            if (page.ViewModel == null)
            {
                var viewModelType = ViewModelTypeOf(page.GetType());
                var viewModel = (IMvxViewModel)((MvxIoCContainer)Mvx.IoCProvider).Resolve(viewModelType);
                await viewModel.Initialize();
                if (page.ViewModel == null)
                {
                    page.ViewModel = viewModel;
                }
            }

            page.ViewModel.ViewAppearing();
            page.ViewModel.ViewAppeared();
        }

        public static void Disappearing(IMvxPage page)
        {
            page.ViewModel?.ViewDisappearing();
            page.ViewModel?.ViewDisappeared();
        }
    }
}
