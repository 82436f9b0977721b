/*
 * Branding settings: colours and resource or icon names held as unparsed strings, plus a flag for
 * grey-scale tab highlighting.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class CustomBrandingDto
    {
        /// <summary>
        /// Nothing here parses or validates the strings, so consumers must interpret each colour
        /// value.
        /// </summary>
        public string NavigationBarHexColour { get; set; }
        public string CommandButtonColour { get; set; }
        public string MembershipCardHexColour { get; set; }
        public string AccentHexColour { get; set; }
        public string MembershipCardResourceName { get; set; }
        public string MembershipCardPrimaryIconName { get; set; }
        public string MembershipCardSecondaryIconName { get; set; }
        public bool UseGreyScaleTabHighlight { get; set; }
    }
}
