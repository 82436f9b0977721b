// Stands in for Xamarin.Forms.Platform.Android: FormsAppCompatActivity, the renderer bases the Android head derives from
// (ViewRenderer, DatePickerRenderer, ImageButtonRenderer, WebViewRenderer, ScrollViewRenderer), PlatformEffect
// and ExportRendererAttribute. Forms.Init and the headless platform are in Forms/.
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.App;
using Xamarin.Forms;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using FormsApplication = Xamarin.Forms.Application;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The activity that hosts a Forms application.</summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private FormsApplication _application;
        private bool _started;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>Makes the application the current one; its MainPage is what the activity shows.</summary>
        protected void LoadApplication(FormsApplication application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            FormsApplication.Current = application;
        }

        /// <summary>The first start of the activity starts the application (its OnStart).</summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (!_started && _application != null)
            {
                _started = true;
                _application.SendStart();
            }
        }

        /// <summary>The current page handles Back first (a navigation page pops); only if it doesn't does the activity get it.</summary>
        public override void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() == true)
            {
                return;
            }

            base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    /// <summary>Renders a Forms element as an Android view group.</summary>
    public abstract class VisualElementRenderer<TElement> : AViewGroup where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }
    }

    /// <summary>Renders a Forms view through one native control.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }

    /// <summary>Shows a DatePicker as a field that opens a date dialog when the element takes focus.</summary>
    public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
    {
        private DatePickerDialog _dialog;

        public DatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                e.OldElement.Focused -= OnFocused;
            }

            if (e.NewElement != null)
            {
                SetNativeControl(new EditText(Context) { Text = e.NewElement.Date.ToString(e.NewElement.Format) });
                e.NewElement.Focused += OnFocused;
            }
        }

        /// <summary>The month runs from 0, as on Android.</summary>
        protected virtual DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
        {
            return new DatePickerDialog(Context, 0, (o, e) => Element.Date = e.Date, year, month, day);
        }

        private void OnFocused(object sender, FocusEventArgs e)
        {
            var date = Element.Date;
            _dialog = CreateDatePickerDialog(date.Year, date.Month - 1, date.Day);
            _dialog.Show();
        }
    }

    public class ImageButtonRenderer : AView
    {
        public ImageButtonRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>Renders a Forms WebView through an Android WebView.</summary>
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new global::Android.Webkit.WebView(Context));
            }
        }
    }

    public class ScrollViewRenderer : AViewGroup
    {
        public ScrollViewRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>An effect attached to an Android view (Control) inside its container.</summary>
    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
    {
    }

    /// <summary>Registers a renderer for a Forms element type.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
