/*
 * Search text plus an integer search type and a 64-bit condition id.
 */
using System;
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class ProviderEsSearchRequest : BaseSearchRequest
    {
        public Int32 SearchType { get; set; }

        public Int64 ConditionId { get; set; }
    }
}
