/*
 * Makes an Android EditText accept capital letters only while the effect is attached, and restores
 * its earlier input type and filters when the effect is removed.
 */
using System;
using System.Linq;
using Android.Text;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using EditText = Android.Widget.EditText;

[assembly: Xamarin.Forms.ResolutionGroupName("Zalnetra")]
[assembly: Xamarin.Forms.ExportEffect(typeof(Zalnetra.Mobile.Droid.Renderers.Effects.EntryAllCapitalEffect), nameof(Zalnetra.Mobile.Droid.Renderers.Effects.EntryAllCapitalEffect))]

namespace Zalnetra.Mobile.Droid.Renderers.Effects
{
    public class EntryAllCapitalEffect : PlatformEffect
    {
        private InputTypes _oldInputType;
        private IInputFilter[] _oldFilters;
        protected override void OnAttached()
        {
            try
            {
                // Controls that are not an EditText are left untouched, and any exception raised
                // while attaching is swallowed.
                if (!(Control is EditText edittext))
                    return;

                _oldInputType = edittext.InputType;
                // ToArray copies the filters into a new array, so the saved set is not changed by
                // the list built below.
                _oldFilters = edittext.GetFilters().ToArray();

                // The cap-characters flag asks the keyboard for capitals, and the appended
                // InputFilterAllCaps uppercases any text that still reaches the field, such as
                // pasted text.
                edittext.SetRawInputType(InputTypes.ClassText | InputTypes.TextFlagCapCharacters);
                var filters = _oldFilters.ToList();
                filters.Add(new InputFilterAllCaps());
                edittext.SetFilters(filters.ToArray());
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDetached()
        {
            try
            {
                if (!(Control is EditText edittext))
                    return;

                // Restores the values saved in OnAttached. If attaching returned early, these
                // still hold their field defaults.
                edittext.SetRawInputType(_oldInputType);
                edittext.SetFilters(_oldFilters);
            }
            catch (Exception)
            {
            }
        }
    }
}
