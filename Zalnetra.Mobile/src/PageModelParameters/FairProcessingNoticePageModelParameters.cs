/*
 * Passes a fair processing policy id and its text to a page.
 */
namespace Zalnetra.Mobile.PageModelParameters
{
    public class FairProcessingNoticePageModelParameters
    {
        public int FairProcessingPolicyId { get; set; }
        public string Text { get; set; }
    }
}
