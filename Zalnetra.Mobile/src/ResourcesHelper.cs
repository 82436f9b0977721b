/*
 * Exposes named colours and a style as static properties, read from a colours dictionary and a
 * main style dictionary. Each dictionary is created on first use and then reused. Plain lookups
 * give default(T) when a key is absent or holds another type. GetColorOrDefault searches a given
 * dictionary and its merged dictionaries first, then falls back to the shared colours dictionary.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace Zalnetra.Mobile
{
    public static class ResourcesHelper
    {
        private static Styles.Colors.ColorsStyle _colorsResources = null;
        private static Styles.MainStyle _mainStyleResources = null;

        #region Resources

        /// <summary>
        /// Resolved against the application resources; PinkSwanColor is read on every access,
        /// because it is passed as the default argument.
        /// </summary>
        public static Color AccentColor => GetColorOrDefault("AccentColor", PinkSwanColor, App.Current.Resources);

        #region Colors

        public static Color PinkSwanColor => GetColor("PinkSwanColor");
        public static Color SuvaGreyColor => GetColor("SuvaGreyColor");
        public static Color BlueColor => GetColor("BlueColor");
        public static Color BlueDF6Color => GetColor("BlueDF6Color");
        public static Color LightBlueColor => GetColor("LightBlueColor");
        public static Color DarkBlueColor => GetColor("DarkBlueColor");
        public static Color GreenColor => GetColor("GreenColor");
        public static Color BlackColor => GetColor("BlackColor");
        public static Color OrangeColor => GetColor("OrangeColor");
        public static Color ClaimStatusGreenColor => GetColor("ClaimStatusGreenColor");
        public static Color ClaimStatusRedColor => GetColor("ClaimStatusRedColor");
        public static Color ClaimStatusCyanColor => GetColor("ClaimStatusCyanColor");
        public static Color YellowColor => GetColor("YellowColor");
        public static Color RedColor => GetColor("RedColor");
        public static Color Red769Color => GetColor("Red769Color");
        public static Color RededfColor => GetColor("RededfColor");
        public static Color Greenfd8Color => GetColor("Greenfd8Color");
        public static Color Greenb6fColor => GetColor("Greenb6fColor");

        #endregion

        #region Styles

        public static Style SecondaryBodyStyle => GetStyle("SecondaryBodyStyle");

        #endregion

        #endregion

        #region Get Colors

        /// <summary>
        /// The key "Transparent" returns Color.Transparent without creating the colours dictionary.
        /// </summary>
        private static Color GetColor(string key)
        {
            if (IsTransparentKeyColor(key))
                return Color.Transparent;

            if (_colorsResources == null)
                _colorsResources = new Styles.Colors.ColorsStyle();

            return Get<Color>(key, _colorsResources);
        }

        #endregion

        #region Get Styles

        private static Style GetStyle(string key)
        {
            if (_mainStyleResources == null)
                _mainStyleResources = new Styles.MainStyle();

            return Get<Style>(key, _mainStyleResources);
        }

        #endregion

        #region Get Base Methods

        /// <summary>
        /// Searches only the given dictionary itself, not its merged dictionaries.
        /// </summary>
        private static T Get<T>(string key, ResourceDictionary resource)
        {
            if (resource.ContainsKey(key))
            {
                var resourceObj = resource[key];
                if (resourceObj is T)
                {
                    return (T)resourceObj;
                }
            }

            return default;
        }

        /// <summary>
        /// Returns a found flag together with the value. A key that is present with the wrong type
        /// stops the search with false and does not look into merged dictionaries. A missing key is
        /// looked up in each merged dictionary in turn, and the first hit wins.
        /// </summary>
        private static (bool, T) GetValueOrDefault<T>(string key, T defaultValue, ResourceDictionary resource)
        {
            if (resource.ContainsKey(key))
            {
                var resourceObj = resource[key];
                if (resourceObj is T)
                {
                    return (true, (T)resourceObj);
                }
                else
                {
                    return (false, defaultValue);
                }
            }

            if (resource.MergedDictionaries != null && resource.MergedDictionaries.Any())
            {
                foreach (var dict in resource.MergedDictionaries)
                {
                    var result = GetValueOrDefault(key, defaultValue, dict);
                    if (result.Item1)
                    {
                        return result;
                    }
                }
            }

            return (false, defaultValue);
        }

        #endregion

        #region Private Methods

        private static bool IsTransparentKeyColor(string key) => "Transparent".Equals(key);

        /// <summary>
        /// When the search reports no match, the value is replaced by GetColor(key) from the
        /// colours dictionary, so an unknown key ends as default(Color), or as Transparent for the
        /// key "Transparent".
        /// </summary>
        public static Color GetColorOrDefault(string key, Color defaultValue, ResourceDictionary resource)
        {
            var result = GetValueOrDefault(key, defaultValue, resource);
            var resultValue= result.Item2;
            if(!result.Item1)
                resultValue= GetColor(key);

            return resultValue;
        }
        #endregion
    }
}
