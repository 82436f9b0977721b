/*
 * Applies branding from a CustomBrandingDto with a protocol flag, or switches to the default
 * brand.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Response;

namespace Zalnetra.Mobile.Services.BrandingService
{
    public interface IBrandingService
    {
        void SetBranding(CustomBrandingDto customBranding, bool isProtocol);

        void UseDefautBrand();
    }
}
