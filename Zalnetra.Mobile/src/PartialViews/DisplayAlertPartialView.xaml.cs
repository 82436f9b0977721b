/*
 * A content view whose share button shows a warning alert and writes the user's choice into the
 * two-way bindable ContinueClick property, which resets itself to false after every change.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.PartialViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayAlertPartialView : ContentView
    {
        /// <summary>
        /// Every change resets the value to false. Setting true raises the callback, which sets
        /// false and raises it once more; that second set changes nothing, so the loop stops. A
        /// two-way source therefore sees true and then false.
        /// </summary>
        public static readonly BindableProperty ContinueClickProperty = BindableProperty.Create(
            propertyName: "ContinueClick",
            returnType: typeof(bool),
            declaringType: typeof(DisplayAlertPartialView),
            defaultValue: default(Boolean),
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((DisplayAlertPartialView)bindable).ContinueClick = false;
            }
            );

        public DisplayAlertPartialView()
        {
            InitializeComponent();
            ShareButton.Clicked += new EventHandler(ShareButton_Clicked);
        }

        async void ShareButton_Clicked(object sender, EventArgs e)
        {
            // DisplayAlert returns true for Continue and false for Cancel.
            ContinueClick = await Application.Current.MainPage.DisplayAlert("Warning", "You are responsible for any access to this document once it leaves the app.", "Continue", "Cancel");
        }

        public bool ContinueClick
        {
            get { return (bool)GetValue(ContinueClickProperty); }
            set { SetValue(ContinueClickProperty, value); }
        }
    }
}
