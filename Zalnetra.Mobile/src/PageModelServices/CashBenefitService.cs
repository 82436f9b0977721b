/*
 * Unwraps ICashBenefitClient.Rules so callers get the OutcomeModel directly or an exception
 * instead of a status object.
 */
using Zalnetra.Mobile.Common.Entities.CashBenefit.Request;
using Zalnetra.Mobile.Common.RestAPI;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Models.CashBenefit;
using System;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.PageModelServices
{
    public class CashBenefitService
    {
        private readonly ICashBenefitClient _cashBenefitClient;

        public CashBenefitService(ICashBenefitClient cashBenefitClient)
        {
            _cashBenefitClient = cashBenefitClient;
        }
        
        public async Task<OutcomeModel> RulesAsync(RuleRequest content)
        {
            var response = await _cashBenefitClient.Rules(content);

            if (response.DidSucceed)
            {
                return response.Entity;
            }
            // Failure rethrows the client's own exception if there is one. Otherwise it throws a
            // plain Exception whose message is the response's ToString.
            if (response.HasException)
            {
                throw response.RaisedException;
            }

            throw new Exception(response.ToString());
        }
    }
}
