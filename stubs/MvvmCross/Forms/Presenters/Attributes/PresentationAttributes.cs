// Stands in for MvvmCross (Forms presenters): the attributes on page types that say how a page is
// shown.
using System;

namespace MvvmCross.Forms.Presenters.Attributes
{
    /// <summary>
    /// A content page pushed on the main navigation stack.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class MvxContentPagePresentationAttribute : Attribute
    {
        /// <summary>
        /// The page becomes the root of the stack; the pages below it are removed.
        /// </summary>
        public bool NoHistory { get; set; }

        public bool Animated { get; set; }
    }

    public enum TabbedPosition
    {
        /// <summary>
        /// The tabbed page itself, made the root of the main navigation stack.
        /// </summary>
        Root,

        /// <summary>
        /// A page added as a tab of the current tabbed page.
        /// </summary>
        Tab
    }

    /// <summary>
    /// A tabbed page (Root) or a tab of it (Tab). A Root page is always made the root, so NoHistory
    /// adds nothing to it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class MvxTabbedPagePresentationAttribute : Attribute
    {
        public MvxTabbedPagePresentationAttribute()
        {
        }

        public MvxTabbedPagePresentationAttribute(TabbedPosition tabbedPosition)
        {
            TabbedPosition = tabbedPosition;
        }

        public TabbedPosition TabbedPosition { get; set; }

        /// <summary>
        /// Not read: a tab page is added to the tabbed page as it is, which is what the pages ask
        /// for by setting it to false.
        /// </summary>
        public bool WrapInNavigationPage { get; set; }

        public bool Animated { get; set; }

        public bool NoHistory { get; set; }
    }
}
