/*
 * Message formats: paragraph, list or bold; Paragraph is the zero default.
 */
namespace Zalnetra.Mobile.Controls.CashBenefitControls
{
    public enum MessageType
    {
        Paragraph,
        List,
        Bold
    }
}
