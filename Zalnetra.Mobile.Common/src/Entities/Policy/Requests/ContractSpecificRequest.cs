/*
 * Request keyed only by an integer ContractId; PolicyLiteraturesForPostDto reuses it.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class ContractSpecificRequest
    {
        public Int32 ContractId { get; set; }
    }
}
