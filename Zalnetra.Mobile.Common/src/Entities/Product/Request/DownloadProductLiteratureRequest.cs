/*
 * Selects one product literature item by its integer id.
 */
namespace Zalnetra.Mobile.Common.Entities.Product.Request
{
    public class DownloadProductLiteratureRequest
    {
        public int ProductLiteratureId { get; set; }
    }
}
