/*
 * A reusable view shows a heading, captioned text entries for a provider name, postcode, practice
 * name, speciality and registration number, and a tappable link. Each shown value and caption is a
 * bindable property on the view. The constructor binds every child control to those properties, so
 * a page sets or binds the properties and the controls follow. Three boolean flags show or hide
 * the name, speciality and registration groups as units. Tapping the link label runs a lazily
 * built command that opens the link text through the platform launcher.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Controls.CashBenefitControls
{
    public partial class ProviderDetailsView : ContentView
    {
        #region Commands

        /// <summary>
        /// Backing field for the command; it stays null until the public getter first runs.
        /// </summary>
        private ICommand _alternativelyVisitLinkCommand;
        public ICommand AlternativelyVisitLinkCommand
        {
            get
            {
                // Builds the command on first read and returns that same instance on every later
                // read. The tap recognizer therefore keeps one stable command for the view's
                // lifetime.
                return _alternativelyVisitLinkCommand ?? (_alternativelyVisitLinkCommand = new Command(ExecuteAlternativelyVisitLinkCommand));
            }
        }

        /// <summary>
        /// The Command constructor takes a plain action, so this handler is async void. The command
        /// returns to its caller at the first await, and nothing awaits the launch.
        /// </summary>
        private async void ExecuteAlternativelyVisitLinkCommand()
        {
            // A null, empty or whitespace-only link makes a tap do nothing, so an unset link label
            // can be tapped without effect.
            if (string.IsNullOrWhiteSpace(AlternativelyVisitLink))
                return;

            // The string must parse as an absolute URI, scheme included, for the Uri constructor
            // to accept it. The launcher then hands it to whatever the device uses for that
            // scheme.
            await Xamarin.Essentials.Launcher.OpenAsync(new Uri(AlternativelyVisitLink));
        }

        #endregion Commands

        /// <summary>
        /// Heading text shown by TextLbl. It defaults to null, which leaves the label empty.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(propertyName: "Text", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Shows or hides the provider name caption and entry together. It defaults to false, so
        /// both stay hidden until a page sets it true.
        /// </summary>
        public static readonly BindableProperty IsProviderNameVisibleProperty =
            BindableProperty.Create(propertyName: "IsProviderNameVisible", returnType: typeof(bool), declaringType: typeof(ProviderDetailsView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public bool IsProviderNameVisible
        {
            get { return (bool)GetValue(IsProviderNameVisibleProperty); }
            set { SetValue(IsProviderNameVisibleProperty, value); }
        }

        /// <summary>
        /// Properties ending in Field hold caption text for the label above an entry. The matching
        /// unsuffixed property holds the value typed into that entry.
        /// </summary>
        public static readonly BindableProperty ProviderNameFieldProperty =
            BindableProperty.Create(propertyName: "ProviderNameField", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string ProviderNameField
        {
            get { return (string)GetValue(ProviderNameFieldProperty); }
            set { SetValue(ProviderNameFieldProperty, value); }
        }

        /// <summary>
        /// The Entry text binding is two-way by default, so typing writes back here. Because this
        /// property is also two-way by default, a page that binds it receives the typed value.
        /// </summary>
        public static readonly BindableProperty ProviderNameProperty =
            BindableProperty.Create(propertyName: "ProviderName", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string ProviderName
        {
            get { return (string)GetValue(ProviderNameProperty); }
            set { SetValue(ProviderNameProperty, value); }
        }

        /// <summary>
        /// Caption for the postcode entry. The postcode group has no visibility flag in this class.
        /// </summary>
        public static readonly BindableProperty PostcodeFieldProperty =
            BindableProperty.Create(propertyName: "PostcodeField", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string PostcodeField
        {
            get { return (string)GetValue(PostcodeFieldProperty); }
            set { SetValue(PostcodeFieldProperty, value); }
        }

        /// <summary>
        /// Postcode value kept in step with PostcodeEntry in both directions.
        /// </summary>
        public static readonly BindableProperty PostcodeProperty =
            BindableProperty.Create(propertyName: "Postcode", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string Postcode
        {
            get { return (string)GetValue(PostcodeProperty); }
            set { SetValue(PostcodeProperty, value); }
        }

        /// <summary>
        /// Caption for the practice name entry. Like the postcode, this group has no visibility
        /// flag here.
        /// </summary>
        public static readonly BindableProperty PracticeNameFieldProperty =
            BindableProperty.Create(propertyName: "PracticeNameField", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string PracticeNameField
        {
            get { return (string)GetValue(PracticeNameFieldProperty); }
            set { SetValue(PracticeNameFieldProperty, value); }
        }

        /// <summary>
        /// Practice name value kept in step with PracticeNameEntry in both directions.
        /// </summary>
        public static readonly BindableProperty PracticeNameProperty =
            BindableProperty.Create(propertyName: "PracticeName", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string PracticeName
        {
            get { return (string)GetValue(PracticeNameProperty); }
            set { SetValue(PracticeNameProperty, value); }
        }

        /// <summary>
        /// One flag drives three controls: the speciality caption, its entry and its example label.
        /// It defaults to false, hiding all three.
        /// </summary>
        public static readonly BindableProperty IsSpecialityVisibleProperty =
            BindableProperty.Create(propertyName: "IsSpecialityVisible", returnType: typeof(bool), declaringType: typeof(ProviderDetailsView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public bool IsSpecialityVisible
        {
            get { return (bool)GetValue(IsSpecialityVisibleProperty); }
            set { SetValue(IsSpecialityVisibleProperty, value); }
        }

        /// <summary>
        /// Caption text for the speciality entry.
        /// </summary>
        public static readonly BindableProperty SpecialityFieldProperty =
            BindableProperty.Create(propertyName: "SpecialityField", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string SpecialityField
        {
            get { return (string)GetValue(SpecialityFieldProperty); }
            set { SetValue(SpecialityFieldProperty, value); }
        }

        /// <summary>
        /// Hint text shown under the speciality entry. It is hidden together with the rest of the
        /// speciality group.
        /// </summary>
        public static readonly BindableProperty SpecialityExampleProperty =
            BindableProperty.Create(propertyName: "SpecialityExample", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string SpecialityExample
        {
            get { return (string)GetValue(SpecialityExampleProperty); }
            set { SetValue(SpecialityExampleProperty, value); }
        }

        /// <summary>
        /// Speciality value kept in step with SpecialtyEntry in both directions.
        /// </summary>
        public static readonly BindableProperty SpecialityProperty =
            BindableProperty.Create(propertyName: "Speciality", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string Speciality
        {
            get { return (string)GetValue(SpecialityProperty); }
            set { SetValue(SpecialityProperty, value); }
        }

        /// <summary>
        /// Shows or hides the registration caption, entry and example label together. It defaults
        /// to false.
        /// </summary>
        public static readonly BindableProperty IsRegistrationNumberVisibleProperty =
            BindableProperty.Create(propertyName: "IsRegistrationNumberVisible", returnType: typeof(bool), declaringType: typeof(ProviderDetailsView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public bool IsRegistrationNumberVisible
        {
            get { return (bool)GetValue(IsRegistrationNumberVisibleProperty); }
            set { SetValue(IsRegistrationNumberVisibleProperty, value); }
        }

        /// <summary>
        /// Caption text for the registration number entry.
        /// </summary>
        public static readonly BindableProperty RegistrationNumberFieldProperty =
            BindableProperty.Create(propertyName: "RegistrationNumberField", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string RegistrationNumberField
        {
            get { return (string)GetValue(RegistrationNumberFieldProperty); }
            set { SetValue(RegistrationNumberFieldProperty, value); }
        }

        /// <summary>
        /// Hint text for the registration number, shown only while IsRegistrationNumberVisible is
        /// true.
        /// </summary>
        public static readonly BindableProperty RegistrationNumberExampleProperty =
            BindableProperty.Create(propertyName: "RegistrationNumberExample", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string RegistrationNumberExample
        {
            get { return (string)GetValue(RegistrationNumberExampleProperty); }
            set { SetValue(RegistrationNumberExampleProperty, value); }
        }

        /// <summary>
        /// Registration number value kept in step with RegistrationNumberEntry in both directions.
        /// </summary>
        public static readonly BindableProperty RegistrationNumberProperty =
            BindableProperty.Create(propertyName: "RegistrationNumber", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string RegistrationNumber
        {
            get { return (string)GetValue(RegistrationNumberProperty); }
            set { SetValue(RegistrationNumberProperty, value); }
        }

        /// <summary>
        /// The same string is both displayed by AlternativelyVisitLinkLbl and opened on tap. If the
        /// displayed text differs from a valid URI, the tap opens nothing.
        /// </summary>
        public static readonly BindableProperty AlternativelyVisitLinkProperty =
            BindableProperty.Create(propertyName: "AlternativelyVisitLink", returnType: typeof(string), declaringType: typeof(ProviderDetailsView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string AlternativelyVisitLink
        {
            get { return (string)GetValue(AlternativelyVisitLinkProperty); }
            set { SetValue(AlternativelyVisitLinkProperty, value); }
        }        
        
        /// <summary>
        /// InitializeComponent must run first, because it creates the named child controls. Until
        /// then the SetBinding calls below would find those fields null.
        /// </summary>
        public ProviderDetailsView()
        {
            InitializeComponent();

            // Every binding names this view as its source, so the BindingContext the view inherits
            // from its page does not redirect it. Pages reach these controls only through the
            // view's own properties.
            TextLbl.SetBinding(Label.TextProperty, new Binding("Text", source: this));
            ProviderNameFieldLbl.SetBinding(Label.TextProperty, new Binding("ProviderNameField", source: this));
            // The same flag is bound to both the label and the entry, so the caption and its field
            // appear and disappear as a pair.
            ProviderNameFieldLbl.SetBinding(IsVisibleProperty, new Binding("IsProviderNameVisible", source: this));
            ProviderNameEntry.SetBinding(Entry.TextProperty, new Binding("ProviderName", source: this));
            ProviderNameEntry.SetBinding(IsVisibleProperty, new Binding("IsProviderNameVisible", source: this));
            PostcodeFieldLbl.SetBinding(Label.TextProperty, new Binding("PostcodeField", source: this));
            PostcodeEntry.SetBinding(Entry.TextProperty, new Binding("Postcode", source: this));
            PracticeNameFieldLbl.SetBinding(Label.TextProperty, new Binding("PracticeNameField", source: this));
            PracticeNameEntry.SetBinding(Entry.TextProperty, new Binding("PracticeName", source: this));
            // Binding paths are plain strings checked only at run time. If a property is renamed,
            // its path here must change too, or the control silently stops updating.
            SpecialtyFieldLbl.SetBinding(Label.TextProperty, new Binding("SpecialityField", source: this));
            SpecialtyFieldLbl.SetBinding(IsVisibleProperty, new Binding("IsSpecialityVisible", source: this));
            SpecialtyEntry.SetBinding(Entry.TextProperty, new Binding("Speciality", source: this));
            // The entry, its caption and the example label below all follow IsSpecialityVisible.
            SpecialtyEntry.SetBinding(IsVisibleProperty, new Binding("IsSpecialityVisible", source: this));
            SpecialityExampleLbl.SetBinding(Label.TextProperty, new Binding("SpecialityExample", source: this));
            SpecialityExampleLbl.SetBinding(IsVisibleProperty, new Binding("IsSpecialityVisible", source: this));
            RegistrationNumberFieldLbl.SetBinding(Label.TextProperty, new Binding("RegistrationNumberField", source: this));
            RegistrationNumberFieldLbl.SetBinding(IsVisibleProperty, new Binding("IsRegistrationNumberVisible", source: this));
            RegistrationNumberEntry.SetBinding(Entry.TextProperty, new Binding("RegistrationNumber", source: this));
            // The registration entry follows the same flag as its caption and example label.
            RegistrationNumberEntry.SetBinding(IsVisibleProperty, new Binding("IsRegistrationNumberVisible", source: this));
            RegistrationNumberExampleLbl.SetBinding(Label.TextProperty, new Binding("RegistrationNumberExample", source: this));
            RegistrationNumberExampleLbl.SetBinding(IsVisibleProperty, new Binding("IsRegistrationNumberVisible", source: this));
            AlternativelyVisitLinkLbl.SetBinding(Label.TextProperty, new Binding("AlternativelyVisitLink", source: this));
            // Reading AlternativelyVisitLinkCommand through this binding is what first creates the
            // command. From then on, each tap on the link label runs
            // ExecuteAlternativelyVisitLinkCommand.
            AlternativelyVisitLinkTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AlternativelyVisitLinkCommand", source: this));
        }

    }
}
