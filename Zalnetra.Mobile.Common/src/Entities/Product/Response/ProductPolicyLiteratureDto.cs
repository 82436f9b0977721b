/*
 * Literature entry whose product literature id and document id are both nullable, with a name and
 * a start date.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Product.Response
{
    public class ProductPolicyLiteratureDto
    {
        public int? ProductLiteratureId { get; set; }

        public int? DocumentId { get; set; }

        public string Name { get; set; }

        public DateTime StartDate { get; set; }
    }
}
