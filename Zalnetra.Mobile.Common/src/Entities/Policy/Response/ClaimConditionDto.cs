/*
 * Condition with a 64-bit concept id, a description, synonyms and finding sites.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class ClaimConditionDto
    {
        public Int64 ConceptId { get; set;}

        public string Description { get; set; }

        public FindingSite[] FindingSites { get; set; }

        public string[] AliasesOrSynonyms { get; set; }
    }

    /// <summary>
    /// Key/value pair with lowercase property names, a 64-bit key and a string value.
    /// </summary>
    public class FindingSite
    {
        public Int64 key { get; set; }
        public string value { get; set; }
    }
}
