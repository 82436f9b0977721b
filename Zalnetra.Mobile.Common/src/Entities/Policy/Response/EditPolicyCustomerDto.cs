using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    /// <summary>
    /// The customer's name with the titles the member may choose from.
    /// </summary>
    public class EditPolicyCustomerDto : CustomerNameDto
    {
        public List<string> Titles { get; set; }

        public bool IsEditable { get; set; }

        public string Message { get; set; }
    }
}
