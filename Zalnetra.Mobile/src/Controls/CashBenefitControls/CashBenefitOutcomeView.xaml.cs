/*
 * Shows a framed result panel whose colors follow one flag. When IsFaild changes, the background
 * of MainContext and the title text color both switch, because both are bound to it through
 * converters that each hold a color for true and a color for false. Title sets the title label's
 * text, and SelectedItems becomes the items source of the BenefitItems repeater. All of these
 * bindings are set up in code in the constructor against this view.
 */
using Zalnetra.Mobile.Convertors;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Controls.CashBenefitControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashBenefitOutcomeView : ContentView
    {
        /// <summary>
        /// Every property here defaults to TwoWay, so a page binding with no explicit mode also
        /// writes changes made on the control back to its own source.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(propertyName: nameof(Title),
              returnType: typeof(string),
              declaringType: typeof(CashBenefitOutcomeView),
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: null);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        public static readonly BindableProperty DateFieldProperty =
            BindableProperty.Create(propertyName: nameof(DateField),
              returnType: typeof(string),
              declaringType: typeof(CashBenefitOutcomeView),
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: null);

        public string DateField
        {
            get { return (string)GetValue(DateFieldProperty); }
            set { SetValue(DateFieldProperty, value); }
        }


        public static readonly BindableProperty AmountFieldProperty =
            BindableProperty.Create(propertyName: nameof(AmountField),
              returnType: typeof(string),
              declaringType: typeof(CashBenefitOutcomeView),
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: null);

        public string AmountField
        {
            get { return (string)GetValue(AmountFieldProperty); }
            set { SetValue(AmountFieldProperty, value); }
        }


        /// <summary>
        /// Defaults to false, so the panel starts with the two false-side colors until a binding or
        /// caller sets it.
        /// </summary>
        public static readonly BindableProperty IsFaildProperty =
            BindableProperty.Create(propertyName: nameof(IsFaild),
              returnType: typeof(bool),
              declaringType: typeof(CashBenefitOutcomeView),
              defaultValue: false,
              defaultBindingMode: BindingMode.TwoWay);

        public bool IsFaild
        {
            get { return (bool)GetValue(IsFaildProperty); }
            set { SetValue(IsFaildProperty, value); }
        }


        /// <summary>
        /// Any IList is accepted, and whatever is assigned goes straight to the repeater as its
        /// items source.
        /// </summary>
        public static readonly BindableProperty SelectedItemsProperty =
          BindableProperty.Create(propertyName: nameof(SelectedItems),
            returnType: typeof(IList),
            declaringType: typeof(CashBenefitOutcomeView),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null);

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }


        public CashBenefitOutcomeView()
        {
            InitializeComponent();

            // Bindings declared in the XAML under MainContext then resolve against this view's own
            // properties. Without this line they would resolve against the page's inherited
            // context.
            MainContext.BindingContext = this;

            // Each binding passes source: this, so it keeps working whatever BindingContext a
            // parent assigns.
            MainContext.SetBinding(Frame.BackgroundColorProperty, new Binding(nameof(IsFaild), converter: new BoolToObjectConverter<Color>
            {
                TrueObject = ResourcesHelper.RededfColor,
                FalseObject = ResourcesHelper.Greenfd8Color
            }, source: this));

            // Bound to the same IsFaild path as the background, so the title color always changes
            // together with the frame color.
            TitleLbl.SetBinding(Label.TextColorProperty, new Binding(nameof(IsFaild), converter: new BoolToObjectConverter<Color>
            {
                TrueObject = ResourcesHelper.Red769Color,
                FalseObject = ResourcesHelper.Greenb6fColor
            }, source: this));

            TitleLbl.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            // Replacing SelectedItems with a new list re-points the repeater at that list.
            BenefitItems.SetBinding(RepeaterView.ItemsSourceProperty, new Binding(nameof(SelectedItems), source: this));
        }
    }
}
