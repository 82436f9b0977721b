/*
 * Request keyed only by an integer CustomerId.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class CustomerSpecificRequest
    {
        public Int32 CustomerId { get; set; }
    }
}
