using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;
using Zalnetra.Mobile.Controls;
using Zalnetra.Mobile.Convertors;

namespace Zalnetra.Mobile.Controls.CashBenefitControls
{
    /// <summary>
    /// A control to edit a single claim period out of a list of claim periods.
    /// </summary>
    public partial class CashBenefitClaimDetailsView : ContentView
    {
        /// <summary>
        /// The title property
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CashBenefitClaimDetailsView));

        /// <summary>
        /// The available items property
        /// </summary>
        public static readonly BindableProperty AvailableItemsProperty = BindableProperty.Create(nameof(AvailableItems), typeof(IList), typeof(CashBenefitClaimDetailsView));

        /// <summary>
        /// The selected available item property
        /// </summary>
        public static readonly BindableProperty SelectedAvailableItemProperty = BindableProperty.Create(nameof(SelectedAvailableItem), typeof(object), typeof(CashBenefitClaimDetailsView), null, BindingMode.TwoWay);

        /// <summary>
        /// The available Item Member path property
        /// </summary>
        public static readonly BindableProperty MemberPathAvailableProperty = BindableProperty.Create(nameof(MemberPathAvailable), typeof(string), typeof(CashBenefitClaimDetailsView));

        private ICommand _selectedAvailableItemCommand;

        /// <summary>
        /// Gets the available item command.
        /// </summary>
        /// <value>
        /// The available item command.
        /// </value>
        public ICommand SelectedAvailableItemCommand => _selectedAvailableItemCommand ?? (_selectedAvailableItemCommand = new Command<object>(ExecuteSelectedAvailableItemCommand));

        /// <summary>
        /// Executes the selected available item command command.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private async void ExecuteSelectedAvailableItemCommand(object param)
        {
            // Assigning the tapped item here is what hides the list and shows the edit form,
            // through the visibility bindings set up in the constructor.
            SelectedAvailableItem = param;
        }

        #region DateInputControl

        /// <summary>
        /// The title property
        /// </summary>
        public static readonly BindableProperty DateTitleProperty = BindableProperty.Create(nameof(DateTitle), typeof(string), typeof(CashBenefitClaimDetailsView));

        /// <summary>
        /// The selected date property
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(CashBenefitClaimDetailsView), default(DateTime), BindingMode.TwoWay);

        /// <summary>
        /// The date error message property
        /// </summary>
        public static readonly BindableProperty DateErrorMsgProperty = BindableProperty.Create(nameof(DateErrorMsg), typeof(string), typeof(CashBenefitClaimDetailsView));

        /// <summary>
        /// The maximum date property
        /// </summary>
        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(CashBenefitClaimDetailsView), DateTime.MaxValue);

        /// <summary>
        /// The minimum date property
        /// </summary>
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(CashBenefitClaimDetailsView), default(DateTime));
        #endregion

        #region InputControl
        /// <summary>
        /// The is visible amount property
        /// </summary>
        public static readonly BindableProperty IsVisibleAmountProperty = BindableProperty.Create(nameof(IsVisibleAmount), typeof(bool), typeof(CashBenefitClaimDetailsView), false);

        /// <summary>
        /// The amount title property
        /// </summary>
        public static readonly BindableProperty AmountTitleProperty = BindableProperty.Create(nameof(AmountTitle), typeof(string), typeof(CashBenefitClaimDetailsView));

        /// <summary>
        /// The amount property
        /// </summary>
        public static readonly BindableProperty AmountProperty = BindableProperty.Create(nameof(Amount), typeof(object), typeof(CashBenefitClaimDetailsView), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Clearing the amount field yields an empty string, which is turned into null so
            // callers see "no amount" rather than blank text. The reassignment re-enters this
            // handler with null, which is not a string, so it stops after one pass.
            if (string.Empty.Equals(newValue as string))
            {
                (bindable as CashBenefitClaimDetailsView).Amount = null;
            }
        });

        /// <summary>
        /// The amount error message property
        /// </summary>
        public static readonly BindableProperty AmountErrorMsgProperty = BindableProperty.Create(nameof(AmountErrorMsg), typeof(string), typeof(CashBenefitClaimDetailsView));
        #endregion

        /// <summary>
        /// The remove command property
        /// </summary>
        public static readonly BindableProperty RemoveCommandProperty = BindableProperty.Create(nameof(RemoveCommand), typeof(ICommand), typeof(CashBenefitClaimDetailsView));

        /// <summary>
        /// The can remove property
        /// </summary>
        public static readonly BindableProperty CanRemoveProperty = BindableProperty.Create(nameof(CanRemove), typeof(bool), typeof(CashBenefitClaimDetailsView), true);

        /// <summary>
        /// Initializes a new instance of the <see cref="CashBenefitClaimDetailsView"/> class.
        /// </summary>
        public CashBenefitClaimDetailsView()
        {
            InitializeComponent();

            // The context is set on the inner layout, not on the view itself, so the view's own
            // BindingContext stays the one the host supplies. The remove button passes that outer
            // context as its parameter.
            MainContext.BindingContext = this;

            TitleLbl.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            // The form with title, date and amount shows only once an item has been picked;
            // setting SelectedAvailableItem back to null returns the view to the list.
            DisplayForm.SetBinding(IsVisibleProperty, new Binding(nameof(SelectedAvailableItem), converter: new IsNotNullConverter(), source: this));
            // This is bound to DisplayForm's visibility rather than to SelectedAvailableItem, so
            // the two forms swap together and exactly one of them is shown.
            SelectionForm.SetBinding(IsVisibleProperty, new Binding(nameof(IsVisible), converter: new InvertedBooleanConvertor(), source: DisplayForm));

            AvailableRV.SetBinding(RepeaterView.ItemsSourceProperty, new Binding(nameof(AvailableItems), source: this));
            // A tap on a list item runs SelectedAvailableItemCommand with that item, which sets
            // SelectedAvailableItem and so switches to the display form.
            AvailableRV.SetBinding(RepeaterView.ItemClickCommandProperty, new Binding(nameof(SelectedAvailableItemCommand), source: this));

            DateCtrl.SetBinding(DateInputControl.TitleTextProperty, new Binding(nameof(DateTitle), source: this));
            // SelectedDate, like MinimumDate, defaults to default(DateTime), which is
            // DateTime.MinValue, and MaximumDate defaults to DateTime.MaxValue. The date is
            // therefore unbounded and starts at the earliest value unless the host binds these.
            DateCtrl.SetBinding(DateInputControl.DateProperty, new Binding(nameof(SelectedDate), source: this));
            DateCtrl.SetBinding(DateInputControl.ErrorTextProperty, new Binding(nameof(DateErrorMsg), source: this));
            DateCtrl.SetBinding(DateInputControl.MaximumDateProperty, new Binding(nameof(MaximumDate), source: this));
            DateCtrl.SetBinding(DateInputControl.MinimumDateProperty, new Binding(nameof(MinimumDate), source: this));

            // The numeric keyboard only limits what is typed; the amount still arrives through
            // Text as a string, or as null after clearing.
            AmountCtrl.KeyboardType = Keyboard.Numeric;
            // IsVisibleAmount defaults to false, so the amount label and input stay hidden unless
            // the host turns them on.
            AmountSection.SetBinding(IsVisibleProperty, new Binding(nameof(IsVisibleAmount), source: this));
            AmountFieldName.SetBinding(Label.TextProperty, new Binding(nameof(AmountTitle), source: this));
            // Amount is typed as object so this binding can carry the input's text as well as the
            // null that an empty entry is turned into.
            AmountCtrl.SetBinding(InputControl.TextProperty, new Binding(nameof(Amount), source: this));
            AmountCtrl.SetBinding(InputControl.ErrorTextProperty, new Binding(nameof(AmountErrorMsg), source: this));

            // CanRemove defaults to true, so the remove button is shown unless the host sets it to
            // false.
            RemoveBtn.SetBinding(IsVisibleProperty, new Binding(nameof(CanRemove), source: this));
            // If no RemoveCommand is bound, the button still shows but does nothing when tapped.
            RemoveBtn.SetBinding(Button.CommandProperty, new Binding(nameof(RemoveCommand), source: this));
            // The parameter is the object the host set as this view's BindingContext, so a shared
            // RemoveCommand can tell which claim period to drop.
            RemoveBtn.SetBinding(Button.CommandParameterProperty, new Binding(nameof(BindingContext), source: this));
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the available items.
        /// </summary>
        /// <value>
        /// The available items.
        /// </value>
        public IList AvailableItems
        {
            get { return (IList)GetValue(AvailableItemsProperty); }
            set { SetValue(AvailableItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected available item.
        /// </summary>
        /// <value>
        /// The selected available item.
        /// </value>
        public object SelectedAvailableItem
        {
            get { return GetValue(SelectedAvailableItemProperty); }
            set { SetValue(SelectedAvailableItemProperty, value); }
        }

        /// <summary>
        /// Gets or sets the available item Member path.
        /// </summary>
        /// <value>
        /// The available item Member path.
        /// </value>
        public string MemberPathAvailable
        {
            get { return (string)GetValue(MemberPathAvailableProperty); }
            set { SetValue(MemberPathAvailableProperty, value); }
        }

        #region DateInputControl
        /// <summary>
        /// Gets or sets the date title.
        /// </summary>
        /// <value>
        /// The date title.
        /// </value>
        public string DateTitle
        {
            get { return (string)GetValue(DateTitleProperty); }
            set { SetValue(DateTitleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>
        /// The date.
        /// </value>
        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date error message.
        /// </summary>
        /// <value>
        /// The date error message.
        /// </value>
        public string DateErrorMsg
        {
            get { return (string)GetValue(DateErrorMsgProperty); }
            set { SetValue(DateErrorMsgProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum date.
        /// </summary>
        /// <value>
        /// The maximum date.
        /// </value>
        public DateTime MaximumDate
        {
            get { return (DateTime)GetValue(MaximumDateProperty); }
            set { SetValue(MaximumDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum date.
        /// </summary>
        /// <value>
        /// The minimum date.
        /// </value>
        public DateTime MinimumDate
        {
            get { return (DateTime)GetValue(MinimumDateProperty); }
            set { SetValue(MinimumDateProperty, value); }
        }
        #endregion
        #region InputControl
        /// <summary>
        /// Gets or sets the is visible amount.
        /// </summary>
        /// <value>
        /// The is visible amount.
        /// </value>
        public bool IsVisibleAmount
        {
            get { return (bool)GetValue(IsVisibleAmountProperty); }
            set { SetValue(IsVisibleAmountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount title.
        /// </summary>
        /// <value>
        /// The amount title.
        /// </value>
        public string AmountTitle
        {
            get { return (string)GetValue(AmountTitleProperty); }
            set { SetValue(AmountTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>
        /// The amount.
        /// </value>
        public object Amount
        {
            get { return GetValue(AmountProperty); }
            set { SetValue(AmountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount error message.
        /// </summary>
        /// <value>
        /// The amount error message.
        /// </value>
        public string AmountErrorMsg
        {
            get { return (string)GetValue(AmountErrorMsgProperty); }
            set { SetValue(AmountErrorMsgProperty, value); }
        }
        #endregion

        /// <summary>
        /// Gets or sets the remove command.
        /// </summary>
        /// <value>
        /// The remove command.
        /// </value>
        public ICommand RemoveCommand
        {
            get { return (ICommand)GetValue(RemoveCommandProperty); }
            set { SetValue(RemoveCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CashBenefitClaimDetailsView"/> can be removed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if it can be removed; otherwise, <c>false</c>.
        /// </value>
        public bool CanRemove
        {
            get { return (bool)GetValue(CanRemoveProperty); }
            set { SetValue(CanRemoveProperty, value); }
        }
    }
}
