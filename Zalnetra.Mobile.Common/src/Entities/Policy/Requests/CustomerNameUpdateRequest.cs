/*
 * Request body for a name update: the title and name parts, added to whatever BaseCustomerDto
 * contributes.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class CustomerNameUpdateRequest : BaseCustomerDto
    {
        public string Title { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string Surname { get; set; }
    }
}
