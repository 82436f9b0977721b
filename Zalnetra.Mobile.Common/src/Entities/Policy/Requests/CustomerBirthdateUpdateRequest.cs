/*
 * Customer, contract and policy ids together with the new date of birth.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class CustomerBirthdateUpdateRequest : BaseCustomerDto
    {
        public DateTime DateOfBirth { get; set; }
    }
}
