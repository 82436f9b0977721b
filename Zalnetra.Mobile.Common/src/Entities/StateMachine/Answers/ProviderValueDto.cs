/*
 * Provider answer holding the chosen ProviderCustomerDto, with flags for unknown, not found,
 * search complete, more selected on search and condition provider.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    public class ProviderValueDto
    {
        public bool ProviderUnknown { get; set; }

        public bool ProviderNotFound { get; set; }

        public bool IsProviderSearchComplete { get; set; }

        public ProviderCustomerDto Provider { get; set; }

        public bool MoreSelectedOnProviderSearch { get; set; }

        public bool IsConditionProvider { get; set; }
    }
}
