/*
 * Titled list of literature entries with a message string; the list is null unless assigned.
 */
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.Product.Response
{
    public class ProductPolicyLiteraturesDto
    {
        public string Title { get; set; }

        public List<ProductPolicyLiteratureDto> Literatures { get; set; }

        public string Message { get; set; }
    }
}
