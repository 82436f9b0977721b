/*
 * Lets a Xamarin.Forms scroll view zoom its content with a pinch on Android. The content sits in a
 * Frame sized at four times the measured content, and a pinch changes the content's Scale. After
 * each change, the renderer works out a box of allowed scroll offsets around the scaled content.
 * On each Scrolled event, it scrolls back into that box if the position fell outside it. The
 * bounds depend on the content size, the visible height taken from the scroll view's first Height
 * change, and the screen orientation; an orientation change resets the visible height.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using MvvmCross;
using Zalnetra.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static System.Math;

[assembly: ExportRenderer(typeof(Zalnetra.Mobile.Controls.Zoom.ZoomableScrollView), typeof(Zalnetra.Mobile.Droid.Renderers.ZoomableScrollViewRenderer))]

namespace Zalnetra.Mobile.Droid.Renderers
{
    public class ZoomableScrollViewRenderer : ScrollViewRenderer, ScaleGestureDetector.IOnScaleGestureListener
    {
        private readonly IScreenDetails _screenDetails;
        ScaleGestureDetector mScaleDetector;
        private bool _isDisposed;

        /// <summary>
        /// currentScale runs from minZoom to maxZoom and maps to a content scale of 2 minus
        /// currentScale, so -2 gives 4x and 1 gives 1x.
        /// </summary>
        float minZoom = -2.0f;
        float maxZoom = 1.0f;
        float currentScale = 1f;

        /// <summary>
        /// Null until the scroll view reports a height, and set back to null on a configuration
        /// change so that the next height is taken again.
        /// </summary>
        double? VisibleContentHeight;

        (double MinX, double MaxX, double MinY, double MaxY) XYScrollDetails = (-1, -1, -1, -1);

        Android.Content.Res.Orientation _orientation = Android.Content.Res.Orientation.Portrait;

        /// <summary>
        /// -2 marks a size that has not been measured yet. The bounds check in
        /// ScrollView_PropertyChanged requires both values to be zero or more.
        /// </summary>
        double widthContent = -2;
        double heightContent = -2;

        public ZoomableScrollViewRenderer(Context context) : base(context)
        {
            _screenDetails = Mvx.IoCProvider.Resolve<IScreenDetails>();
        }

        Xamarin.Forms.ScrollView _currentScrollView;
        Xamarin.Forms.ScrollView CurrentScrollView
        {
            get
            {
                return _currentScrollView;
            }
            // Handlers are moved from the old scroll view to the new one, so only one view's
            // events reach this renderer.
            set
            {
                if (_currentScrollView != null)
                {
                    _currentScrollView.PropertyChanged -= ScrollView_PropertyChanged;
                    CurrentScrollView.Scrolled -= Current_Scrolled;

                    _currentScrollView = null;
                }

                _currentScrollView = value;
                _currentScrollView.PropertyChanged += ScrollView_PropertyChanged;
                CurrentScrollView.Scrolled += Current_Scrolled;
            }
        }

        Frame _frame;
        Frame Frame
        {
            get
            {
                return _frame;
            }
            set
            {
                _frame = value;
                if (_frame != null)
                {
                    _frame.AnchorX = 0;
                    _frame.AnchorY = 0;
                    // Size changes on the content feed Content_PropertyChanged, which records the
                    // sizes the zoom math uses.
                    _frame.Content.PropertyChanged += Content_PropertyChanged;
                }
            }
        }

        private async void Content_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Height))
            {
                // The width comes from the screen service, not the content, so widthContent holds
                // the screen width while heightContent holds the content's own height.
                widthContent = _screenDetails.GetWidth();
                heightContent = Frame.Content.Height;
            }

            if (e.PropertyName == "ItemsSource")
            {
                // With minZoom at -2 the multiplier is 4, matching the largest content scale. For
                // example, a 1080 by 900 content gives a 4320 by 3600 frame.
                var multiplier = Abs((int)minZoom) * 2;
                Frame.WidthRequest = widthContent * multiplier;
                Frame.HeightRequest = heightContent * multiplier;

                // Needs VisibleContentHeight; until the scroll view has a height the bounds are
                // left for ScrollView_PropertyChanged to compute.
                if (VisibleContentHeight.HasValue)
                {
                    XYScrollDetails = CalculateScrollXY(Frame.WidthRequest, Frame.HeightRequest, Frame.Content.Width, Frame.Content.Height, widthContent, VisibleContentHeight.Value, _orientation);
                }
                // After a short pause the view is scrolled to (100, 100). The Scrolled handler
                // then moves it inside the bounds if they have been set.
                await Task.Delay(50);
                await CurrentScrollView.ScrollToAsync(100, 100, false);
            }
        }

        private async void ScrollView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the first height after a reset counts; later height changes leave the stored
            // value and the bounds alone.
            if (e.PropertyName == nameof(Height) && !VisibleContentHeight.HasValue)
            {
                VisibleContentHeight = CurrentScrollView.Height;
                CurrentScrollView.Orientation = Xamarin.Forms.ScrollOrientation.Both;

                if (Frame.WidthRequest >= 0 &&
                    Frame.WidthRequest >= 0 &&
                    Frame.HeightRequest >= 0 &&
                    widthContent >= 0 &&
                    heightContent >= 0)
                {
                    // Uses the same mapping as OnScale, so the bounds follow the zoom already in
                    // effect. At currentScale 1 this is simply the content size.
                    var scale = 1f + (1f - currentScale);
                    var scaledWidth = widthContent * scale;
                    var scaledHeight = heightContent * scale;

                    XYScrollDetails = CalculateScrollXY(Frame.WidthRequest, Frame.HeightRequest, scaledWidth, scaledHeight, widthContent, VisibleContentHeight.Value, _orientation);
                    await CurrentScrollView.ScrollToAsync(100, 100, false);
                }
            }
        }

        protected override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            _orientation = newConfig.Orientation;
            // Scrolling is limited to horizontal until the next first height change sets it back
            // to Both with fresh bounds.
            CurrentScrollView.Orientation = Xamarin.Forms.ScrollOrientation.Horizontal;
            VisibleContentHeight = null;
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            base.DispatchTouchEvent(e);
            // The base view still receives every touch for scrolling; the return value is whatever
            // the scale detector reports.
            return mScaleDetector.OnTouchEvent(e);
        }

        private async void Current_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (sender is Xamarin.Forms.ScrollView scrollview)
            {
                // Each axis is checked on its own, and a single scroll call corrects both when
                // either one is out of range.
                var x = CalculateXY(e.ScrollX, XYScrollDetails.MinX, XYScrollDetails.MaxX);
                var y = CalculateXY(e.ScrollY, XYScrollDetails.MinY, XYScrollDetails.MaxY);

                bool scrollBackNeeded = x.IsCorrected || y.IsCorrected;
                if (scrollBackNeeded)
                {
                    await scrollview.ScrollToAsync(x.Value, y.Value, false);
                }
            }
        }

        /// <summary>
        /// Clamps a scroll offset into the range min to max. A negative bound means it is not set
        /// and that side is skipped, so the starting (-1, -1, -1, -1) clamps nothing. For example,
        /// xy 2500 with bounds 1000 to 2000 returns (true, 2000).
        /// </summary>
        private static (bool IsCorrected, double Value) CalculateXY(double xy, double minXY, double maxXY)
        {
            double xyFinal = xy;
            bool isCorrected = false;

            if (minXY >= 0 && xy < minXY)
            {
                xyFinal = minXY;
                isCorrected = true;
            }

            if (maxXY >= 0 && xy > maxXY)
            {
                xyFinal = maxXY;
                isCorrected = true;
            }

            return (isCorrected, xyFinal);
        }

        public bool OnScale(ScaleGestureDetector detector)
        {
            // Spreading the fingers gives a factor above 1, which lowers currentScale and raises
            // the content scale. For example, a factor of 1.1 starting from 1 gives 0.9, and a
            // Scale of 1.1.
            currentScale += 1f - detector.ScaleFactor;
            // Clamped to the range minZoom to maxZoom, so the content Scale stays between 1 and 4.
            if (currentScale < minZoom)
            {
                currentScale = minZoom;
            }
            if (currentScale > maxZoom)
            {
                currentScale = maxZoom;
            }

            if (currentScale < 1)
            {
                var scaleSet = 1f + (1f - currentScale);
                Frame.Content.Scale = scaleSet;

                var scaledWidth = widthContent * scaleSet;
                var scaledHeight = heightContent * scaleSet;

                XYScrollDetails = CalculateScrollXY(Frame.WidthRequest, Frame.HeightRequest, scaledWidth, scaledHeight, widthContent, VisibleContentHeight.Value, _orientation);
            }
            else if (currentScale >= 1)
            {
                Frame.Content.Scale = 1;
                XYScrollDetails = CalculateScrollXY(Frame.WidthRequest, Frame.HeightRequest, widthContent, heightContent, widthContent, VisibleContentHeight.Value, _orientation);
            }

            this.Invalidate();
            // Returning true tells the detector the event was used, so the next ScaleFactor is
            // measured from this event.
            return true;
        }

        public bool OnScaleBegin(ScaleGestureDetector detector)
        {
            return true;
        }

        public void OnScaleEnd(ScaleGestureDetector detector)
        {

        }

        /// <summary>
        /// In portrait, the scaled view is centered in the base frame: minX is the left margin, and
        /// maxX is the offset that puts the view's right edge at the screen edge. For example, base
        /// 4320, view 2160 and screen 1080 give minX 1080 and maxX 2160. Landscape divides the
        /// horizontal margin by 2.5 instead of 2.
        /// </summary>
        private static (double minX, double maxX, double minY, double maxY) CalculateScrollXY(
            double baseWidth, double baseHeight,
            double viewWidth, double viewHeight,
            double screenWidth, double screenHeight,
            Android.Content.Res.Orientation orientation = Android.Content.Res.Orientation.Portrait)
        {
            double minX, maxX, minY, maxY;

            if (orientation == Android.Content.Res.Orientation.Portrait)
            {
                minX = (baseWidth - viewWidth) / 2;
                maxX = (minX + viewWidth) - (screenWidth);

                minY = (baseHeight - viewHeight) / 2;
                maxY = (minY + viewHeight) - screenHeight;
            }
            else
            {
                minX = (baseWidth - viewWidth) / 2.5;
                maxX = (minX + viewWidth) - (screenWidth);

                minY = (baseHeight - viewHeight) / 2;
                maxY = (minY + viewHeight) - (screenHeight);
            }

            return (minX, maxX, minY, maxY);
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the base disposal runs once.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            base.Dispose(disposing);
            GC.SuppressFinalize(this);
        }
    }
}
