/*
 * Carries only the VereficationModeEnum mode that a page should use.
 */
using Zalnetra.Mobile.Common.Enums;

namespace Zalnetra.Mobile.PageModelParameters
{
    public class SignUpParameter
    {
        public VereficationModeEnum Mode { get; set; }
    }
}
