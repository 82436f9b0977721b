/*
 * Adds sizing helpers to BaseContentPage. The height from the first size allocation is kept in a
 * static field, and C# gives each closed generic type, meaning each TViewModel, its own copy.
 * Resize walks nested Grid and StackLayout children recursively. It sets each leaf view's height
 * or width request to its positive minimum request, or else to its current size.
 */
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Pages.Base
{
    public class BasePageResize<TViewModel> : BaseContentPage<TViewModel> where TViewModel : class, IMvxViewModel
    {
        protected int minSpacing = 1;
        protected static double? screenHeight = null;
        public BasePageResize() : base() { }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Only the first allocation is stored; later resizes or rotations leave it unchanged.
            if (screenHeight == null)
                screenHeight = height;

            base.OnSizeAllocated(width, height);
        }

        protected void Resize(View view, bool resizeHeight = true, bool resizeWidth = false)
        {
            System.Collections.Generic.IList<View> views = null;
            // Any other view passed in leaves views null, and the call does nothing.
            if (view is Grid gridView)
            {
                views = gridView.Children;
            }
            else if (view is StackLayout sl)
            {
                views = sl.Children;
            }

            if (views != null)
            {
                foreach (var v in views)
                {
                    // Nested Grids and StackLayouts are recursed into but not resized themselves.
                    // Every other view, including other layout types, is treated as a leaf.
                    if (v is StackLayout || v is Grid)
                    {
                        Resize(v, resizeHeight, resizeWidth);
                    }
                    else
                    {
                        if (resizeHeight)
                            v.HeightRequest = GetMinHeight(v.Height, v.MinimumHeightRequest);

                        if (resizeWidth)
                            v.WidthRequest = GetMinWidth(v.Width, v.MinimumWidthRequest);
                    }
                }
            }
        }

        protected double GetMinHeight(double height, double minHeight)
        {
            // For example, minHeight 40 with height 25 gives 40. The default minimum of -1, or 0,
            // gives the current height of 25.
            return (minHeight > 0) ? minHeight : height;
        }
        protected double GetMinWidth(double width, double minWidth)
        {
            return (minWidth > 0) ? minWidth : width;
        }
    }
}
