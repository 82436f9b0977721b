// Stands in for Android.Views (View, ViewGroup, Window, MotionEvent, ScaleGestureDetector and their enums)
// and Android.Util (TypedValue, DisplayMetrics, ComplexUnitType) of Mono.Android.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class View : Java.Lang.Object
    {
        private static int _lastId;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Id { get; set; }

        /// <summary>The laid-out height in pixels; the stand-in lays nothing out, so it stays 0.</summary>
        public int Height { get; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public Drawable Background { get; private set; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public bool IsFocused { get; private set; }

        public static int GenerateViewId()
        {
            return Interlocked.Increment(ref _lastId);
        }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        public void ClearFocus()
        {
            IsFocused = false;
        }

        /// <summary>Asks for a redraw; the stand-in draws nothing, so there is nothing to do.</summary>
        public void Invalidate()
        {
        }

        /// <summary>A plain view handles no touch.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            return false;
        }

        protected virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public void AddView(View child)
        {
            // A view can be added twice or to two groups, where Android throws an
            // IllegalStateException for a child that already has a parent.
            _children.Add(child);
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int MarginEnd { get; set; }
        }
    }

    /// <summary>The activity's window: its decor view, status-bar colour and flags.</summary>
    public class Window : Java.Lang.Object
    {
        public View DecorView { get; } = new View(Android.App.Application.Context);

        public Color StatusBarColor { get; private set; }

        public WindowManagerFlags Flags { get; private set; }

        public void SetStatusBarColor(Color color)
        {
            StatusBarColor = color;
        }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 1
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Secure = 0x2000
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        PointerDown = 5,
        PointerUp = 6
    }

    /// <summary>A touch: its action and where each finger is.</summary>
    public sealed class MotionEvent : Java.Lang.Object
    {
        private readonly PointF[] _pointers;

        public MotionEvent(MotionEventActions action, params PointF[] pointers)
        {
            Action = action;
            _pointers = pointers;
        }

        public MotionEventActions Action { get; }

        public int PointerCount => _pointers.Length;

        public float GetX(int pointerIndex)
        {
            return _pointers[pointerIndex].X;
        }

        public float GetY(int pointerIndex)
        {
            return _pointers[pointerIndex].Y;
        }
    }

    /// <summary>
    /// Detects a pinch: while two or more fingers move, ScaleFactor is the ratio of their current spread
    /// to the previous one, reported through the listener.
    /// </summary>
    public class ScaleGestureDetector : Java.Lang.Object
    {
        private readonly IOnScaleGestureListener _listener;
        private float _previousSpan;
        private bool _inProgress;

        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener)
        {
            _listener = listener;
        }

        public float ScaleFactor { get; private set; } = 1f;

        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.PointerCount < 2 || e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            {
                if (_inProgress)
                {
                    _inProgress = false;
                    _listener.OnScaleEnd(this);
                }

                return true;
            }

            // Only the first two pointers set the span, and scaling begins at once with no minimum
            // span or slop, unlike Android, which averages all pointers about their focus.
            var span = (float)Math.Sqrt(Math.Pow(e.GetX(1) - e.GetX(0), 2) + Math.Pow(e.GetY(1) - e.GetY(0), 2));
            if (!_inProgress)
            {
                _previousSpan = span;
                _inProgress = _listener.OnScaleBegin(this);
                return true;
            }

            ScaleFactor = _previousSpan > 0 ? span / _previousSpan : 1f;
            if (_listener.OnScale(this))
            {
                _previousSpan = span;
            }

            return true;
        }

        public interface IOnScaleGestureListener
        {
            bool OnScale(ScaleGestureDetector detector);

            bool OnScaleBegin(ScaleGestureDetector detector);

            void OnScaleEnd(ScaleGestureDetector detector);
        }
    }
}

namespace Android.Util
{
    public class TypedValue : Java.Lang.Object
    {
        public int Data { get; set; }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    /// <summary>The stand-in phone's display: 1080 by 1920 pixels at 3 pixels a dp, font scale 1.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;

        public float Density { get; set; } = 3f;

        public float ScaledDensity { get; set; } = 3f;
    }
}
