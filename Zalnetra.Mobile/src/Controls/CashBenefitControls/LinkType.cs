/*
 * Three link kinds: URL, Form and Tap; URL is the zero default.
 */
namespace Zalnetra.Mobile.Controls.CashBenefitControls
{
    public enum LinkType
    {
        URL,
        Form,
        Tap
    }
}
