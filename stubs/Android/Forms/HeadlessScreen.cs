// Stands in for the page renderers of Xamarin.Forms.Platform.Android as far as the pages see them:
// a page put on screen gets its platform and its Appearing event, a page taken off it gets
// Disappearing.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Zalnetra.Stubs
{
    /// <summary>
    /// The pages on the device's screen: the application's main page (or its top modal page) and,
    /// inside each navigation or tabbed page, its current page.
    /// </summary>
    public static class HeadlessScreen
    {
        private static List<Page> _shown = new List<Page>();

        /// <summary>
        /// The pages shown, outermost first; the last is the one the user sees.
        /// </summary>
        public static IReadOnlyList<Page> Shown
        {
            get { return _shown; }
        }

        /// <summary>
        /// Follows the application's pages: pages that left the screen disappear (innermost first),
        /// pages that came on it appear (outermost first); again while their events change the pages.
        /// </summary>
        public static void Update()
        {
            for (var round = 0; round < 10 && UpdateOnce(); round++)
            {
            }
        }

        private static bool UpdateOnce()
        {
            var shown = new List<Page>();
            var mainPage = Application.Current?.MainPage;
            var page = mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            while (page != null && !shown.Contains(page))
            {
                shown.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }

            var gone = _shown.Where(p => !shown.Contains(p)).Reverse().ToList();
            var come = shown.Where(p => !_shown.Contains(p)).ToList();
            if (gone.Count == 0 && come.Count == 0)
            {
                return false;
            }

            _shown = shown;
            foreach (var p in gone)
            {
                p.SendDisappearing();
            }

            foreach (var p in come)
            {
                ((IVisualElementController)p).IsPlatformEnabled = true;
            }

            foreach (var p in come)
            {
                p.SendAppearing();
            }

            return true;
        }
    }
}
