// Stands in for Android.Widget (TextView, EditText, Button, ArrayAdapter, Filter, RelativeLayout, LinearLayout,
// NumberPicker), Android.Text (InputTypes, input filters, IKeyListener) and Android.Webkit of Mono.Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
            TextSize = 14;
        }

        public virtual string Text { get; set; }

        public Paint Paint { get; } = new Paint();

        public Color TextColor { get; private set; }

        /// <summary>Set in scaled pixels (sp); read back in pixels, as on Android.</summary>
        public float TextSize
        {
            get => Paint.TextSize;
            set => SetTextSize(ComplexUnitType.Sp, value);
        }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            var metrics = Resources.System.DisplayMetrics;
            Paint.TextSize = unit == ComplexUnitType.Sp ? size * metrics.ScaledDensity : unit == ComplexUnitType.Dip ? size * metrics.Density : size;
        }
    }

    /// <summary>A text field; text put in passes through its input filters.</summary>
    public class EditText : TextView
    {
        private IInputFilter[] _filters = new IInputFilter[0];

        public EditText(Context context) : base(context)
        {
            InputType = InputTypes.ClassText;
        }

        public override string Text
        {
            get => base.Text;
            set => base.Text = _filters.Aggregate(value, (text, filter) => filter.Filter(text));
        }

        public IKeyListener KeyListener { get; set; }

        public InputTypes InputType { get; set; }

        public IInputFilter[] GetFilters()
        {
            return _filters;
        }

        public void SetFilters(IInputFilter[] filters)
        {
            _filters = filters;
        }

        public void SetRawInputType(InputTypes type)
        {
            InputType = type;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }
    }

    /// <summary>Picks a number between MinValue and MaxValue, shown through DisplayedValues when given.</summary>
    public class NumberPicker : View
    {
        private int _value;

        public NumberPicker(Context context) : base(context)
        {
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public string[] DisplayedValues { get; set; }

        public int Value
        {
            get => _value;
            set => _value = Math.Max(MinValue, Math.Min(MaxValue, value));
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public interface IFilterable
    {
        Filter Filter { get; }
    }

    /// <summary>Filters a list for a typed constraint, then publishes the result.</summary>
    public abstract class Filter : Java.Lang.Object
    {
        public void InvokeFilter(Java.Lang.ICharSequence constraint)
        {
            PublishResults(constraint, PerformFiltering(constraint));
        }

        protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);

        protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

        public class FilterResults : Java.Lang.Object
        {
            public int Count { get; set; }

            public Java.Lang.Object Values { get; set; }
        }
    }

    /// <summary>Rows for a list from an array of items; each row is a text view showing the item.</summary>
    public class ArrayAdapter : Java.Lang.Object
    {
        private readonly Context _context;
        private readonly List<Java.Lang.Object> _objects = new List<Java.Lang.Object>();

        public ArrayAdapter(Context context, int textViewResourceId)
        {
            _context = context;
        }

        public bool NotifyOnChange { get; private set; } = true;

        public virtual int Count => _objects.Count;

        /// <summary>Subclasses that filter give their own filter.</summary>
        public virtual Filter Filter => null;

        public void SetNotifyOnChange(bool notifyOnChange)
        {
            NotifyOnChange = notifyOnChange;
        }

        /// <summary>Tells the list showing the adapter to redraw; the stand-in draws no lists.</summary>
        public void NotifyDataSetChanged()
        {
        }

        public virtual Java.Lang.Object GetItem(int position)
        {
            return _objects[position];
        }

        public virtual long GetItemId(int position)
        {
            return position;
        }

        public virtual View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView ?? new TextView(_context);
            view.Text = GetItem(position)?.ToString();
            return view;
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1,
        TextFlagCapCharacters = 0x1000
    }

    /// <summary>Changes text as it is put into a field.</summary>
    public interface IInputFilter
    {
        string Filter(string source);
    }

    /// <summary>Turns letters into capitals.</summary>
    public class InputFilterAllCaps : Java.Lang.Object, IInputFilter
    {
        public string Filter(string source)
        {
            return source?.ToUpperInvariant();
        }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener
    {
    }
}

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        /// <summary>Height of the loaded page; the stand-in lays out no HTML, so it stays 0.</summary>
        public int ContentHeight { get; }

        public WebViewClient WebViewClient { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }
}
