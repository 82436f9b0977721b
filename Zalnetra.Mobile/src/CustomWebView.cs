/*
 * Extends the Xamarin.Forms WebView with two bindable boolean properties, each backed by a
 * BindableProperty so it can be data-bound or styled; the class only stores these values and does
 * not act on them itself.
 */
using Xamarin.Forms;

namespace Zalnetra.Mobile
{
    public class CustomWebView : WebView
    {
        /// <summary>
        /// EnabledScroll reads true until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty EnabledScrollProperty = BindableProperty.Create(propertyName: "EnabledScroll",
            returnType: typeof(bool),
            declaringType: typeof(CustomWebView),
            defaultValue: true);

        public bool EnabledScroll
        {
            get { return (bool)GetValue(EnabledScrollProperty); }
            set { SetValue(EnabledScrollProperty, value); }
        }

        /// <summary>
        /// ShouldBeResize reads false until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty ShouldBeResizeProperty = BindableProperty.Create(propertyName: "ShouldBeResize",
            returnType: typeof(bool),
            declaringType: typeof(CustomWebView),
            defaultValue: false);

        public bool ShouldBeResize
        {
            get { return (bool)GetValue(ShouldBeResizeProperty); }
            set { SetValue(ShouldBeResizeProperty, value); }
        }
    }
}
