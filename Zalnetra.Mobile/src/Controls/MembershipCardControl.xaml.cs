/*
 * Shows a membership card as a Xamarin.Forms view whose public bindable properties feed its
 * XAML-named frame, labels and icon; the constructor binds each element to these properties with
 * the control itself as the source. A change in the plan label's height runs a check that shrinks
 * that label's font by 10% when its bottom edge reaches the card's usable bottom, and each later
 * height change can shrink it again. The icon binding is only created from the IsSelectPlan change
 * callback, after which it follows IsProtocol.
 */
using Zalnetra.Mobile.Convertors;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Controls
{
    public partial class MembershipCardControl : ContentView
    {
        public static readonly BindableProperty CardEnabledProperty = BindableProperty.Create(nameof(CardEnabled), typeof(bool), typeof(MembershipCardControl), false);
        public static readonly BindableProperty CustomerNameProperty = BindableProperty.Create(nameof(CustomerName), typeof(string), typeof(MembershipCardControl), null);
        public static readonly BindableProperty PlanNameProperty = BindableProperty.Create(nameof(PlanName), typeof(string), typeof(MembershipCardControl), null);
        public static readonly BindableProperty IsProtocolProperty = BindableProperty.Create(nameof(IsProtocol), typeof(bool), typeof(MembershipCardControl), false);
        /// <summary>
        /// The callback runs only when the value really changes, so with the default false the icon
        /// is first bound once IsSelectPlan becomes true; the new value is not otherwise read, and
        /// later changes just replace the binding with an equal one.
        /// </summary>
        public static readonly BindableProperty IsSelectPlanProperty = BindableProperty.Create(nameof(IsSelectPlan), typeof(bool), typeof(MembershipCardControl), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is MembershipCardControl element && newValue is bool value)
            {
                //Setting binding for image inside ContentView
                //Setting Based on IsProtocol boolean property
                element.MembershipCardPrimaryIcon.SetBinding(Image.SourceProperty, new Binding(nameof(IsProtocol), converter: new BoolToObjectConverter<string> { TrueObject = "protocolcardlogo.png", FalseObject = "wpacardlogo.png" }, source: element));

            }
        });
        public static readonly BindableProperty CustomerNumberProperty = BindableProperty.Create(nameof(CustomerNumber), typeof(string), typeof(MembershipCardControl), null);
        public static readonly BindableProperty UnderwritingTermProperty = BindableProperty.Create(nameof(UnderwritingTerm), typeof(string), typeof(MembershipCardControl), null);

        /// <summary>
        /// InitializeComponent must run before any SetBinding call, because the named elements such
        /// as card and PlanNameLbl are created by it.
        /// </summary>
        public MembershipCardControl()
		{
			InitializeComponent ();
            this.card.SetBinding(Frame.IsEnabledProperty, new Binding(nameof(CardEnabled), source: this));
            this.CustomerNameLbl.SetBinding(Label.TextProperty, new Binding(nameof(CustomerName), source: this));

            //Setting binding for label which is used to show/hide title along with customer name
            this.CustomerNumberTitleLbl.SetBinding(Label.IsVisibleProperty, new Binding(nameof(CustomerNameLbl.Text), converter: new StringEmptyToBoolConverter(), source: this.CustomerNameLbl));
            this.CustomerNumberLbl.SetBinding(Label.TextProperty, new Binding(nameof(CustomerNumber), source: this));
            this.PlanNameLbl.SetBinding(Label.TextProperty, new Binding(nameof(PlanName), source: this));
            this.UnderwritingTermLbl.SetBinding(Label.TextProperty, new Binding(nameof(UnderwritingTerm), source: this));

            // The handler sees every property change on the label, so it filters for Height.
            this.PlanNameLbl.PropertyChanged += PlanNameLbl_PropertyChanged;
		}

        private void PlanNameLbl_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PlanNameLbl.Height))
            {
                ResizeFontSize();
            }
        }

        /// <summary>
        /// Nothing happens for a null or empty plan name, so an empty label keeps its font size.
        /// </summary>
        private void ResizeFontSize()
        {
            //Checking for plan name label is empty or not.
            //Based on text reduce font size
            if (!string.IsNullOrEmpty(PlanNameLbl.Text))
            {
                //Reducing Font Size for Plan name if total height of control 
                //and card is less than total height of plan label with margin
                double totalMargin = this.GridLayout.Margin.Top + this.GridLayout.Margin.Bottom;
                // The card's bottom minus the name label's vertical margins is compared with the
                // plan label's bottom plus the grid's vertical margins; e.g. card Y 0 and height
                // 200 with margins 10+10 gives 180, plan label Y 150 and height 30 with grid
                // margins 5+5 gives 190, and 180 <= 190 so the font shrinks.
                if (card.Y + card.Height - (this.CustomerNameLbl.Margin.Top + this.CustomerNameLbl.Margin.Bottom) <= this.PlanNameLbl.Y + this.PlanNameLbl.Height + totalMargin)
                {
                    // The shrink compounds on each pass (16 becomes 14.4, then 12.96) and has no
                    // lower limit.
                    PlanNameLbl.FontSize *= 0.9;
                }
            }
        }
        /// <summary>
        /// Bound to the frame's IsEnabled; defaults to false.
        /// </summary>
        public bool CardEnabled
        {
            get { return (bool)GetValue(CardEnabledProperty); }
            set { SetValue(CardEnabledProperty, value); }
        }

        public string CustomerName
        {
            get { return (string)GetValue(CustomerNameProperty); }
            set { SetValue(CustomerNameProperty, value); }
        }

        public string PlanName
        {
            get { return (string)GetValue(PlanNameProperty); }
            set { SetValue(PlanNameProperty, value); }
        }

        /// <summary>
        /// Chooses between the two logo file names through the converter, once IsSelectPlan has set
        /// up that binding.
        /// </summary>
        public bool IsProtocol
        {
            get { return (bool)GetValue(IsProtocolProperty); }
            set { SetValue(IsProtocolProperty, value); }
        }

        public bool IsSelectPlan
        {
            get { return (bool)GetValue(IsSelectPlanProperty); }
            set { SetValue(IsSelectPlanProperty, value); }
        }
        /// <summary>
        /// Shown in CustomerNumberLbl; its title label's visibility depends on the customer name
        /// text, not on this value.
        /// </summary>
        public string CustomerNumber
        {
            get { return (string)GetValue(CustomerNumberProperty); }
            set { SetValue(CustomerNumberProperty, value); }
        }
        public string UnderwritingTerm
        {
            get { return (string)GetValue(UnderwritingTermProperty); }
            set { SetValue(UnderwritingTermProperty, value); }
        }
    }
}
