// Stands in for MvvmCross (Forms presenters): finds the page of a page model and shows or removes
// it in the app's navigation page, as the page type's presentation attribute says.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Presenters
{
    /// <summary>
    /// Content pages go on the application's main NavigationPage; a tabbed Root page and a
    /// NoHistory page become the root of it; a Tab page becomes a child of the tabbed page on that
    /// stack. Page work runs on the main thread.
    /// </summary>
    internal class MvxFormsPagePresenter
    {
        private readonly ConditionalWeakTable<Page, object> _tabOrder = new ConditionalWeakTable<Page, object>();
        private Dictionary<Type, Type> _pageTypes;

        /// <summary>
        /// Builds the page, binds the page model to it and shows it. Tabs are kept in the order
        /// their navigations started in.
        /// </summary>
        public Task<Page> Show(IMvxViewModel viewModel, int order)
        {
            var pageType = PageTypeOf(viewModel.GetType());
            return OnMainThread(async () =>
            {
                var page = (Page)Activator.CreateInstance(pageType);
                ((IMvxPage)page).ViewModel = viewModel;

                var tabbed = pageType.GetCustomAttribute<MvxTabbedPagePresentationAttribute>(true);
                if (tabbed != null && tabbed.TabbedPosition == TabbedPosition.Tab)
                {
                    AddTab(page, order);
                }
                else
                {
                    var content = pageType.GetCustomAttribute<MvxContentPagePresentationAttribute>(true);
                    await Push(page, IsAnimated(pageType), tabbed != null || (content != null && content.NoHistory));
                }

                return page;
            });
        }

        /// <summary>
        /// Removes the page that holds the page model: a tab from its tabbed page, the top page by
        /// popping it, a page lower down from the stack. The only page of the stack stays.
        /// </summary>
        public Task<bool> Close(IMvxViewModel viewModel)
        {
            return OnMainThread(async () =>
            {
                var navigation = Application.Current?.MainPage as NavigationPage;
                if (navigation == null)
                {
                    return false;
                }

                var stack = navigation.Navigation.NavigationStack;
                foreach (var page in stack.ToList())
                {
                    if (page is TabbedPage tabbedPage)
                    {
                        var tab = tabbedPage.Children.FirstOrDefault(c => (c as IMvxPage)?.ViewModel == viewModel);
                        if (tab != null)
                        {
                            tabbedPage.Children.Remove(tab);
                            return true;
                        }
                    }

                    if ((page as IMvxPage)?.ViewModel != viewModel)
                    {
                        continue;
                    }

                    if (stack.Count == 1)
                    {
                        return false;
                    }

                    if (page == navigation.CurrentPage)
                    {
                        await navigation.PopAsync(IsAnimated(page.GetType()));
                    }
                    else
                    {
                        navigation.Navigation.RemovePage(page);
                    }

                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Pushes the page on the main NavigationPage (making one around it when the main page is
        /// none); as a root, the pages below it are then removed.
        /// </summary>
        private static async Task Push(Page page, bool animated, bool asRoot)
        {
            var application = Application.Current;
            if (!(application.MainPage is NavigationPage navigation))
            {
                application.MainPage = new NavigationPage(page);
                return;
            }

            await navigation.PushAsync(page, animated);
            if (asRoot)
            {
                foreach (var old in navigation.Navigation.NavigationStack.Where(p => p != page).ToList())
                {
                    navigation.Navigation.RemovePage(old);
                }
            }
        }

        /// <summary>
        /// Inserts the tab before the tabs of navigations that started after its own.
        /// </summary>
        private void AddTab(Page page, int order)
        {
            var tabbedPage = (Application.Current.MainPage as NavigationPage)?.Navigation.NavigationStack
                .OfType<TabbedPage>().LastOrDefault();
            if (tabbedPage == null)
            {
                throw new InvalidOperationException("No tabbed page is shown to take the tab " + page.GetType().Name);
            }

            _tabOrder.Add(page, order);
            var index = tabbedPage.Children.TakeWhile(c => !_tabOrder.TryGetValue(c, out var other) || (int)other < order).Count();
            tabbedPage.Children.Insert(index, page);
        }

        private static bool IsAnimated(Type pageType)
        {
            var tabbed = pageType.GetCustomAttribute<MvxTabbedPagePresentationAttribute>(true);
            var content = pageType.GetCustomAttribute<MvxContentPagePresentationAttribute>(true);
            return tabbed != null ? tabbed.Animated : content != null && content.Animated;
        }

        /// <summary>
        /// The page type that names the page model as its MvxContentPage/MvxTabbedPage type
        /// argument, looked up in the assembly of the Forms application.
        /// </summary>
        private Type PageTypeOf(Type viewModelType)
        {
            if (_pageTypes == null)
            {
                _pageTypes = new Dictionary<Type, Type>();
                foreach (var type in Application.Current.GetType().Assembly.GetTypes())
                {
                    if (!type.IsAbstract && !type.ContainsGenericParameters && typeof(Page).IsAssignableFrom(type))
                    {
                        var pageViewModelType = MvxPage.ViewModelTypeOf(type);
                        if (pageViewModelType != null && !_pageTypes.ContainsKey(pageViewModelType))
                        {
                            _pageTypes.Add(pageViewModelType, type);
                        }
                    }
                }
            }

            if (!_pageTypes.TryGetValue(viewModelType, out var pageType))
            {
                throw new InvalidOperationException("No page found for " + viewModelType.FullName);
            }

            return pageType;
        }

        /// <summary>
        /// Runs the work here when on the main thread, else posts it there.
        /// </summary>
        private static Task<T> OnMainThread<T>(Func<Task<T>> work)
        {
            if (!Device.IsInvokeRequired)
            {
                return work();
            }

            var completion = new TaskCompletionSource<T>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    completion.SetResult(await work());
                }
                catch (Exception e)
                {
                    completion.SetException(e);
                }
            });
            return completion.Task;
        }
    }
}
