/*
 * Feeds an autocomplete list from arbitrary objects, each turned into an array of labels by a
 * function the caller supplies. UpdateList must run before rows are drawn: it stores the objects,
 * the label function and the colours, hands joined label strings to the filter, and notifies the
 * list. GetView builds a bordered row with a heading for the first label and one subheading for
 * each further label. It reuses an offered row only when that row's child count matches. The
 * filter returns every stored entry whatever is typed, and publishes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;

namespace Zalnetra.Mobile.Droid.Renderers.Autocomplete
{
    public class SuggestCompleteAdapter : ArrayAdapter, IFilterable
    {
        /// <summary>
        /// Created once; UpdateList replaces its entries rather than the filter itself.
        /// </summary>
        private readonly SuggestFilter filter = new SuggestFilter();
        private Color headingColor = Color.Black;
        private Color subheadingColor = Color.Gray;
        /// <summary>
        /// Sizes are in scaled pixels, as applied in GetView.
        /// </summary>
        private float headingFontSize = 15;
        private float subheadingFontSize = 10;

        /// <summary>
        /// Starts empty, so Count is zero before the first update; each UpdateList replaces it
        /// wholesale.
        /// </summary>
        private List<object> resultList;
        /// <summary>
        /// Null until UpdateList runs, so GetItem and GetView throw if they are called earlier.
        /// </summary>
        private Func<object, string[]> labelFunc;
        private Android.Content.Context context;
        private bool _isDisposed;

        public SuggestCompleteAdapter(Android.Content.Context context, int textViewResourceId) : base(context, textViewResourceId)
        {
            this.context = context;
            this.resultList = new List<object>();
            this.SetNotifyOnChange(true);
        }

        public void UpdateList(IEnumerable<object> list, Func<object, string[]> labelFunc, Color headColor, Color subColor)
        {
            headingColor = headColor;
            subheadingColor = subColor;
            this.labelFunc = labelFunc;
            // The sequence is copied, so later changes to the caller's source do not shift Count
            // or positions.
            this.resultList = list.ToList();
            // Each object's labels are joined with commas, so labels "Paris" and "France" become
            // "Paris,France" for the filter.
            this.filter.SetFilter(resultList.Select(s => string.Join(",", labelFunc(s))));
            this.NotifyDataSetChanged();
        }

        public override int Count
        {
            get { return this.resultList.Count; }
        }

        public override Android.Widget.Filter Filter
        {
            get { return this.filter; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the label array for the position, not the stored object; GetObject gives the
            // object itself.
            return labelFunc(this.GetObject(position));
        }

        public object GetObject(int position)
        {
            return this.resultList[position];
        }

        public override long GetItemId(int position)
        {
            return base.GetItemId(position);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var data = GetObject(position);
            var labels = labelFunc(data);
                       
            RelativeLayout view;
            // A row is built when no view is offered for reuse, or the offered one has a different
            // number of labels, so its styling and child count are fixed here.
            if (convertView == null || ((RelativeLayout)convertView).ChildCount != labels.Length)
            {
                view = new RelativeLayout(context);


                // A newly created layout has no parameters yet, so a zero-size set is made before
                // both dimensions are set to match the parent.
                var layoutParams = view.LayoutParameters;
                if (layoutParams == null)
                {
                    layoutParams = new RelativeLayout.LayoutParams(0, 0);
                }

                layoutParams.Width = ViewGroup.LayoutParams.MatchParent;
                layoutParams.Height = ViewGroup.LayoutParams.MatchParent;

                // The border is a 2-pixel stroke drawn in the subheading colour.
                var background = new ShapeDrawable();
                var paint = background.Paint;
                paint.Color = subheadingColor;
                paint.SetStyle(Paint.Style.Stroke);
                paint.StrokeWidth = 2;
                view.SetBackgroundDrawable(background);

                var heading = new TextView(context);
                // Generated ids keep every child in the row distinct.
                heading.Id = View.GenerateViewId();
                heading.SetTextColor(headingColor);
                heading.SetTextSize(ComplexUnitType.Sp, headingFontSize);
                var headParams = new RelativeLayout.LayoutParams(0, 0)
                {
                    Height = ViewGroup.LayoutParams.WrapContent,
                    Width = ViewGroup.LayoutParams.WrapContent,
                    LeftMargin = 5,
                    TopMargin = 5
                };
                heading.LayoutParameters = headParams;
                // The first label is required; an empty label array throws here.
                var headingText = labels[0];
                heading.Text = headingText;
                view.AddView(heading);

                // No placement rules are set, so every child sits at the top of the row. A growing
                // run of line breaks pushes each subheading below the earlier lines: index 1 gets
                // two breaks, index 2 gets three, and so on.
                var subheadingText = System.Environment.NewLine;
                for (int i = 1; i < labels.Length ; i++)
                {
                    var labelText = labels[i];
                    subheadingText += System.Environment.NewLine;

                    var subheading = new TextView(context);
                    subheading.Id = View.GenerateViewId();
                    subheading.SetTextColor(subheadingColor);
                    subheading.SetTextSize(ComplexUnitType.Sp, subheadingFontSize);
                    var subheadParams = new RelativeLayout.LayoutParams(0, 0)
                    {
                        Height = ViewGroup.LayoutParams.WrapContent,
                        Width = ViewGroup.LayoutParams.WrapContent,
                        LeftMargin = 10,
                        MarginEnd = 5,
                    };
                    subheading.LayoutParameters = subheadParams;
                    subheading.Text = subheadingText + labelText;
                    view.AddView(subheading);
                }

                return view;
            }

            var layout = (RelativeLayout)convertView;
            if (layout != null)
            {
                // On reuse only the texts change, using the same prefix of i + 1 line breaks. The
                // colours and sizes set when the row was built stay, so a colour change from
                // UpdateList appears only on newly built rows.
                for (int i = 0; i < layout.ChildCount; i++)
                {
                    var textView = layout.GetChildAt(i) as TextView;
                    if (textView != null)
                    {
                        textView.Text = i == 0
                            ? labels[i]
                            : string.Concat(Enumerable.Repeat(System.Environment.NewLine, i + 1)) + labels[i];
                    }
                }
            }
            return layout;
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls return at once, so the base dispose runs a single time.
            if (this._isDisposed)
                return;

            this._isDisposed = true;

            base.Dispose(disposing);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds the joined label strings and ignores the typed constraint.
        /// </summary>
        private class SuggestFilter : Android.Widget.Filter
        {
            private IEnumerable<string> resultList;
            public SuggestFilter()
            {
            }

            public void SetFilter(IEnumerable<string> list)
            {
                this.resultList = list;
            }

            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                // Before SetFilter has been called, an empty result is returned.
                if (this.resultList == null) return new FilterResults()
                {
                    Count = 0,
                    Values = null
                };
                // All entries are returned whatever the constraint, so filtering never narrows the
                // list.
                var results = this.resultList.ToArray();
                return new FilterResults()
                {
                    Count = results.Length,
                    Values = results
                };
            }

            /// <summary>
            /// Nothing is done with the results here, so the adapter's list is not touched by
            /// filtering.
            /// </summary>
            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
            }
        }
    }
}
