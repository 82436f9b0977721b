/*
 * Customer, contract and policy id triple reused by several customer requests and responses.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    public class BaseCustomerDto
    {
        public Int32 CustomerId { get; set; }

        public Int32 ContractId { get; set; }

        public Int32 PolicyId { get; set; }
    }
}
