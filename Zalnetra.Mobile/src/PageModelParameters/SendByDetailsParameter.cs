/*
 * Passes a single verification mode to a page.
 */
using Zalnetra.Mobile.Common.Enums;

namespace Zalnetra.Mobile.PageModelParameters
{
    public class SendByDetailsParameter 
    {
        public VereficationModeEnum Mode { get; set; }
    }
}
