/*
 * Search text plus an integer search type, without a condition id.
 */
using System;
using Zalnetra.Mobile.Common.Entities.Policy.Base;

namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class ProviderSearchRequest : BaseSearchRequest
    {
        public Int32 SearchType { get; set; }
    }
}
