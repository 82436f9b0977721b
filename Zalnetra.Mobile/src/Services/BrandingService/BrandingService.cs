/*
 * Keeps the app's brand-dependent resources by swapping its own ResourceDictionary objects in and
 * out of a merged-dictionaries collection supplied by the caller. SetBranding stores custom
 * colours, icon names and a greyscale flag in fields. SwitchBrand then rebuilds a main dictionary
 * of colours, icon styles and a navigation bar style, and PrepareMembershipCardLogoStyle rebuilds
 * a separate dictionary for the membership card. When every custom string is blank, or when
 * UseDefautBrand is called, both dictionaries are built from built-in colours and image names.
 * Each rebuild removes the service's previous dictionary before adding the new one, so earlier
 * entries are replaced rather than stacked.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Services.BrandingService
{
    public class BrandingService : IBrandingService
    {
        /// <summary>
        /// Owned by the caller; this service adds and removes only its own two dictionaries.
        /// </summary>
        private ICollection<ResourceDictionary> _mergedDictionaries;

        /// <summary>
        /// Holds IsMainStyle, the colour keys, the ten icon styles and NavigationBarStyle for the
        /// active brand.
        /// </summary>
        private ResourceDictionary _currentResourceDictionary;
        /// <summary>
        /// Separate dictionary for the three membership card styles, rebuilt on every brand change.
        /// </summary>
        private ResourceDictionary _currentMembershipCartResourceDictionary;
        /// <summary>
        /// Picks the default primary card logo; it is set on every SetBranding call, even when the
        /// branding is null.
        /// </summary>
        private bool _isProtocol;

        private string _navigationBarHexColour;
        private string _commandButtonColour;
        private string _membershipCardHexColour;
        private string _accentHexColour;
        private string _membershipCardResourceName;
        private string _membershipCardPrimaryIconName;
        private string _membershipCardSecondaryIconName;
        /// <summary>
        /// Not part of IsDefautBrand. When false, custom icons and the greyscale-dependent colours
        /// keep their defaults even under a custom brand.
        /// </summary>
        private bool UseGreyScaleTabHighlight;

        /// <summary>
        /// True only when all seven custom strings are null, empty or whitespace; the greyscale
        /// flag and _isProtocol are not checked. Before any SetBranding call every field is null,
        /// so this starts true.
        /// </summary>
        private bool IsDefautBrand
        {
            get
            {
                return string.IsNullOrWhiteSpace(_navigationBarHexColour)
                        && string.IsNullOrWhiteSpace(_commandButtonColour)
                        && string.IsNullOrWhiteSpace(_membershipCardHexColour)
                        && string.IsNullOrWhiteSpace(_accentHexColour)
                        && string.IsNullOrWhiteSpace(_membershipCardResourceName)
                        && string.IsNullOrWhiteSpace(_membershipCardPrimaryIconName)
                        && string.IsNullOrWhiteSpace(_membershipCardSecondaryIconName);
            }
        }

        /// <summary>
        /// Builds and merges the default brand at once, so the collection holds default resources
        /// before any branding arrives.
        /// </summary>
        public BrandingService(ICollection<ResourceDictionary> mergedDictionaries)
        {
            _mergedDictionaries = mergedDictionaries;
            UseDefautBrand();
        }

        private void SwitchBrand()
        {
            // A branding object whose strings are all blank falls through to the default brand,
            // which also rebuilds the card styles before returning.
            if (!IsDefautBrand)
            {
                _mergedDictionaries.Remove(_currentResourceDictionary);
                _currentResourceDictionary = new ResourceDictionary();
                // False marks a custom brand; UseDefautBrand stores true under the same key.
                _currentResourceDictionary.Add("IsMainStyle", false);

                foreach (var branding in PrepareBrandingColors(false))
                {
                    _currentResourceDictionary.Add(branding.Key, branding.Value);
                }

                foreach (var iconStyle in PrepareGreyOrDefaultIconStyle(false))
                {
                    _currentResourceDictionary.Add(iconStyle.Key, iconStyle.Value);
                }

                var navBarStyle = PrepareNavBarStyle(false);
                _currentResourceDictionary.Add(navBarStyle.Item1, navBarStyle.Item2);

                // The old dictionary is removed at once, but this add is queued to the main
                // thread, so the card dictionary added below can be merged before this one.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _mergedDictionaries.Add(_currentResourceDictionary);
                });
            }
            else
            {
                UseDefautBrand();
                return;
            }
            // Reached only for a custom brand.
            PrepareMembershipCardLogoStyle(false);
        }

        /// <summary>
        /// Default brand gives a stretched background image. A custom brand gives a background
        /// colour if a navigation bar colour is set, and otherwise a style with no setters. The key
        /// is always NavigationBarStyle.
        /// </summary>
        private (string, Style) PrepareNavBarStyle(bool useDefaultBrand)
        {
            var style = new Style(typeof(Image));
            if (useDefaultBrand)
            {
                style.Setters.Add(new Setter { Property = Image.SourceProperty, Value = "navBarBackground.png" });
                style.Setters.Add(new Setter { Property = Image.AspectProperty, Value = Aspect.Fill });
            }
            else if (!string.IsNullOrWhiteSpace(_navigationBarHexColour))
            {
                style.Setters.Add(new Setter { Property = Image.BackgroundColorProperty, Value = Color.FromHex(_navigationBarHexColour) });
            }
            return ("NavigationBarStyle", style);
        }

        private void PrepareMembershipCardLogoStyle(bool useDefaultBrand)
        {
            // Null only on the first call, which comes from the constructor.
            if (_currentMembershipCartResourceDictionary != null)
            {
                _mergedDictionaries.Remove(_currentMembershipCartResourceDictionary);
            }

            _currentMembershipCartResourceDictionary = new ResourceDictionary();

            // The default logo depends on _isProtocol. No greyscale flag is passed, so a non-blank
            // custom primary icon name replaces it under any custom brand.
            _currentMembershipCartResourceDictionary.Add("MembershipCardPrimaryIconStyle", PrepareIconStyle<Image>(useDefaultBrand, _isProtocol? "protocolcardlogo" : "wpacardlogo", _membershipCardPrimaryIconName, Image.SourceProperty));
            // With an empty default, the default brand gets a secondary icon style with no source
            // setter.
            _currentMembershipCartResourceDictionary.Add("MembershipCardSecondaryIconStyle", PrepareIconStyle<Image>(useDefaultBrand, "", _membershipCardSecondaryIconName, Image.SourceProperty));
            
            var style = new Style(typeof(Image));
            
            // Either flag selects the bundled card background image.
            if (useDefaultBrand || IsDefautBrand)
            {
                style.Setters.Add(new Setter { Property = Image.SourceProperty, Value = "membershipCardBackground.png" });
            }
            else
            {
                // Only null is tested here, not blank strings. With both values null, the custom
                // card style keeps only the aspect setter.
                if (_membershipCardHexColour != null)
                {
                    style.Setters.Add(new Setter { Property = Image.BackgroundColorProperty, Value = Color.FromHex(_membershipCardHexColour) });
                }
                if (_membershipCardResourceName != null)
                {
                    style.Setters.Add(new Setter { Property = Image.SourceProperty, Value = _membershipCardResourceName });
                }
            }

            // Added in every case, after any source setter.
            style.Setters.Add(new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFill });

            _currentMembershipCartResourceDictionary.Add("MembershipCardStyle", style);

            _mergedDictionaries.Add(_currentMembershipCartResourceDictionary);
        }

        /// <summary>
        /// Builds ten keyed icon styles. Each uses its first name under the default brand, or under
        /// a custom brand whose greyscale flag is false; only a custom brand with the flag true
        /// switches to the second name. Example: ReplyIconStyle gives replyblue.png by default and
        /// reply.png under a greyscale custom brand.
        /// </summary>
        private Dictionary<string, Style> PrepareGreyOrDefaultIconStyle(bool useDefaultBrand)
        {
            return new Dictionary<string, Style>
            {
                {
                    "ReplyIconStyle",
                    PrepareIconStyle<Button>(useDefaultBrand, "replyblue", "reply", Button.ImageSourceProperty,UseGreyScaleTabHighlight, "ButtonStyle")
                },
                {
                    "AttachmentIconStyle",
                    PrepareIconStyle<Image>(useDefaultBrand, "attachmentblue", "attachment", Image.SourceProperty, UseGreyScaleTabHighlight)
                },
                {
                    "MakeClaimpageIconStyle",
                    PrepareIconStyle<Image>(useDefaultBrand, "makeclaimpageicon", "makeclaimpageiconGray", Image.SourceProperty, UseGreyScaleTabHighlight)
                },
                {
                    "EnvelopeClosedIconStyle",
                    PrepareIconStyle<Controls.ImageButton>(useDefaultBrand, "envelopeClosedBlue", "envelopeClosed", Controls.ImageButton.SourceProperty, UseGreyScaleTabHighlight)
                },
                {
                    "EnvelopeClosedImageIconStyle",
                    PrepareIconStyle<Image>(useDefaultBrand, "envelopeClosedBlue", "envelopeClosed", Image.SourceProperty, UseGreyScaleTabHighlight)
                },
                {
                    "PhoneIconStyle",
                    PrepareIconStyle<Controls.ImageButton>(useDefaultBrand, "phoneBlue", "phone", Controls.ImageButton.SourceProperty, UseGreyScaleTabHighlight)
                },
                {
                    "PhoneIconImageStyle",
                    PrepareIconStyle<Image>(useDefaultBrand, "phoneBlue", "phone", Image.SourceProperty, UseGreyScaleTabHighlight)
                },
                {
                    "PdfIconStyle",
                    PrepareIconStyle<Image>(useDefaultBrand, "pdfblue", "pdf", Image.SourceProperty, UseGreyScaleTabHighlight)
                },
                {
                    "RightArrowIconStyle",
                    PrepareIconStyle<Image>(useDefaultBrand, "arrowrightblue", "arrowright", Image.SourceProperty, UseGreyScaleTabHighlight, "BaseRightArrowIconStyle")
                },
                {
                    "AvailableIconStyle",
                    PrepareIconStyle<Image>(useDefaultBrand, "available", "availableGray", Image.SourceProperty, UseGreyScaleTabHighlight)
                }
            };
        }

        /// <summary>
        /// The default brand gets BlueColor with its RGB kept and alpha 0.2; any custom brand gets
        /// fully transparent.
        /// </summary>
        private Color PrepareActivityBackgroundColor(bool useDefaultBrand)
        {
            if (useDefaultBrand)
            {
                Color color = ResourcesHelper.BlueColor;
                color = new Color(color.R, color.G, color.B, 0.2);
                return color;
            }
            return Color.Transparent;
        }

        /// <summary>
        /// Builds twelve colour entries. AccentColor, CommandButtonColour and both spend ends
        /// follow the custom hex values when set, whatever the greyscale flag. The rest switch to
        /// greys or white only under a custom brand with the flag true.
        /// </summary>
        private Dictionary<string, Color> PrepareBrandingColors(bool useDefaultBrand)
        {
            var dict =  new Dictionary<string, Color>();

            Color? accentColor = null;
            // A blank or missing accent leaves null, which makes PrepareColor keep the blue
            // default.
            if(!String.IsNullOrWhiteSpace(_accentHexColour))
            {
               accentColor = Color.FromHex(_accentHexColour);
            }

            Color? commandButtonColour = null;
            if(!String.IsNullOrWhiteSpace(_commandButtonColour))
            {
                commandButtonColour = Color.FromHex(_commandButtonColour);
            }
            dict.Add("AccentColor", PrepareColor(ResourcesHelper.BlueColor, accentColor, useDefaultBrand));
            dict.Add("CommandButtonColour", PrepareColor(ResourcesHelper.BlueColor, commandButtonColour, useDefaultBrand));
            dict.Add("DisabledButtonColor", PrepareColor(ResourcesHelper.LightBlueColor, ResourcesHelper.PinkSwanColor, useDefaultBrand, UseGreyScaleTabHighlight));
            dict.Add("PressedButtonColor", PrepareColor(ResourcesHelper.DarkBlueColor, ResourcesHelper.PinkSwanColor, useDefaultBrand, UseGreyScaleTabHighlight));
            dict.Add("MainBlueOrGrayColor", PrepareColor(ResourcesHelper.BlueColor, ResourcesHelper.PinkSwanColor, useDefaultBrand, UseGreyScaleTabHighlight));
            dict.Add("MainBlueOrGrayColor2", PrepareColor(ResourcesHelper.BlueColor, ResourcesHelper.SuvaGreyColor, useDefaultBrand, UseGreyScaleTabHighlight));
            dict.Add("OutcomePhoneColor", PrepareColor(ResourcesHelper.BlueColor, Color.White, useDefaultBrand, UseGreyScaleTabHighlight));
            dict.Add("FullProgressColor", PrepareColor(ResourcesHelper.GreenColor, ResourcesHelper.SuvaGreyColor, useDefaultBrand, UseGreyScaleTabHighlight));
            dict.Add("ProgressColor", PrepareColor(ResourcesHelper.BlueColor, ResourcesHelper.SuvaGreyColor, useDefaultBrand, UseGreyScaleTabHighlight));
            // Under a custom brand with an accent, both spend ends take that same colour; without
            // an accent they keep their two built-in values.
            dict.Add("SpendStartColour", PrepareColor(Color.FromHex("#0B2D7B"), accentColor, useDefaultBrand));
            dict.Add("SpendEndColour", PrepareColor(Color.FromHex("#0AAEDD"), accentColor, useDefaultBrand));

            dict.Add("ActivityBackgroundColor", PrepareActivityBackgroundColor(useDefaultBrand));

            return dict;
        }

        /// <summary>
        /// Returns color only when the brand is custom, color is non-null and the flag is null or
        /// true. Example: a custom brand with PinkSwanColor and flag false gives defaultColor, and
        /// with flag true gives PinkSwanColor. A null flag, as for the accent entries, always lets
        /// color through.
        /// </summary>
        private Color PrepareColor(Color defaultColor, Color? color, bool useDefaltBrand, bool? useGreyScaleTabHighlight = null)
        {
            var returnColor = defaultColor;
            if (!useDefaltBrand && color != null)
            {
                if (useGreyScaleTabHighlight == null || (bool)useGreyScaleTabHighlight)
                {
                    returnColor = (Color)color;
                }
            }
            return returnColor;
        }
        
        /// <summary>
        /// Appends .png to the chosen name and adds one setter on bindableProperty; a blank chosen
        /// name leaves the style with no setters. baseResourceKey is set only when non-empty, and
        /// the style then inherits from that keyed style.
        /// </summary>
        private Style PrepareIconStyle<T>(bool useDefaultBrand,string defaultSource, string source, BindableProperty bindableProperty, bool? useGreyScaleTabHighlight = null, string baseResourceKey = "")
        {
            var iconStyle = new Style(typeof(T));
            if (!string.IsNullOrEmpty(baseResourceKey))
                iconStyle.BaseResourceKey = baseResourceKey;
            string sourceFile = defaultSource;
            if (!useDefaultBrand)
            {
                if (useGreyScaleTabHighlight == null || (bool)useGreyScaleTabHighlight)
                {
                    if (!string.IsNullOrWhiteSpace(source))
                    {
                        sourceFile = source;
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(sourceFile))
            {
                iconStyle.Setters.Add(new Setter { Property = bindableProperty, Value = sourceFile + ".png" });
            }

            return iconStyle;
        }

        /// <summary>
        /// Null branding keeps whatever custom values were stored before and only updates
        /// _isProtocol before rebuilding, so passing null does not restore the default brand.
        /// </summary>
        public void SetBranding(Common.Entities.Policy.Response.CustomBrandingDto customBranding, bool isProtocol)
        {
            _isProtocol = isProtocol;
            if (customBranding != null)
            {
                _navigationBarHexColour = customBranding.NavigationBarHexColour;
                _commandButtonColour = customBranding.CommandButtonColour;
                _membershipCardHexColour = customBranding.MembershipCardHexColour;
                _accentHexColour = customBranding.AccentHexColour;
                _membershipCardResourceName = customBranding.MembershipCardResourceName;
                _membershipCardPrimaryIconName = customBranding.MembershipCardPrimaryIconName;
                _membershipCardSecondaryIconName = customBranding.MembershipCardSecondaryIconName;
                UseGreyScaleTabHighlight = customBranding.UseGreyScaleTabHighlight;
            }

            SwitchBrand();
        }

        /// <summary>
        /// Does not clear the stored custom fields, so a later SetBranding with null rebuilds the
        /// earlier custom brand. Unlike SwitchBrand, it adds its dictionary synchronously on the
        /// calling thread.
        /// </summary>
        public void UseDefautBrand()
        {
            if (_currentResourceDictionary != null)
            {
                _mergedDictionaries.Remove(_currentResourceDictionary);
            }

            _currentResourceDictionary = new ResourceDictionary();
            _currentResourceDictionary.Add("IsMainStyle", true);
            foreach (var branding in PrepareBrandingColors(true))
            {
                _currentResourceDictionary.Add(branding.Key, branding.Value);
            }

            foreach (var iconStyle in PrepareGreyOrDefaultIconStyle(true))
            {
                _currentResourceDictionary.Add(iconStyle.Key, iconStyle.Value);
            }

            var navBarStyle = PrepareNavBarStyle(true);
            _currentResourceDictionary.Add(navBarStyle.Item1, navBarStyle.Item2);
            _mergedDictionaries.Add(_currentResourceDictionary);

            PrepareMembershipCardLogoStyle(true);
        }
    }
}
