/*
 * One claim line with its date, a nullable Amount that is null when absent, a description and a
 * list of failed rule strings; RulesDto.ValidLines holds these.
 */
using System;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class CashBenefitValidLineDto
    {
        public CashBenefitValidLineDto()
        {
        }

        public DateTime ReceiptOrTreatmentDate { get; set; }
        public double? Amount { get; set; }
        public string Description { get; set; }
        public IList<string> FailedRules { get; set; }
    }
}
