/*
 * Passes two page types: the selected one and the one to navigate to.
 */
using System;

namespace Zalnetra.Mobile.PageModelParameters
{
    public class TabbedMenuParameter
    {
        public Type SelectedType { get; set; }
        public Type NavigateTo { get; set; }
    }
}
