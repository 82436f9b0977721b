/*
 * Renders a CustomWebView on Android and, when the element asks to be resized, swaps in a web
 * client that sets the element's HeightRequest from the loaded page's content height once a page
 * finishes. OnElementChanged installs that client on the native control, and the client keeps the
 * element to write back to it. Dispose passes to its base only once.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Zalnetra.Mobile.CustomWebView), typeof(Zalnetra.Mobile.Droid.Renderers.CustomWebViewRenderer))]

namespace Zalnetra.Mobile.Droid.Renderers
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        private bool _isDisposed;

        public CustomWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            // Control is used below, so the base call must run first.
            base.OnElementChanged(e);
            // The as-cast gives null for a plain WebView, so such elements keep the default
            // client.
            var webView = Element as CustomWebView;

            if (webView != null)
            {
                // Only elements with ShouldBeResize get the resizing client; others keep the
                // default one.
                if (webView.ShouldBeResize)
                {
                    Control.SetWebViewClient(new ExtendedWebViewClient(webView));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls return here, so the base disposal and finalizer suppression run only
            // once.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            base.Dispose(disposing);
            GC.SuppressFinalize(this);
        }

        private class ExtendedWebViewClient : WebViewClient
        {
            private CustomWebView _webView;

            public ExtendedWebViewClient(CustomWebView webView)
            {
                _webView = webView;
            }

            public override async void OnPageFinished(global::Android.Webkit.WebView view, string url)
            {
                if (_webView != null)
                {
                    // Polls up to 10 times at 100 ms, about one second; if the height is still 0
                    // the element's HeightRequest becomes 0.
                    var tries = 10;
                    // The post-decrement checks before counting down, so starting at 10 allows
                    // exactly ten waits before giving up.
                    while (view.ContentHeight == 0 && tries-- > 0)
                        await Task.Delay(100);
                    _webView.HeightRequest = view.ContentHeight;
                }
                // The base handler runs after the height has been applied.
                base.OnPageFinished(view, url);
            }
        }
    }
}
