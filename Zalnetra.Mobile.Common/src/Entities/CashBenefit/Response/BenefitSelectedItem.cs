/*
 * One entry with a date, an optional amount, a description and a list of failed-rule messages.
 */
using System;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class BenefitSelectedItem
    {
        public BenefitSelectedItem()
        {

        }

        public DateTime ReceiptOrTreatmentDate{get;set;}

        /// <summary>
        /// Nullable, so a missing amount is null rather than zero.
        /// </summary>
        public double? Amount{get;set;}

        public string Description{get;set;}

        public IList<string> FailedRules{get;set;}
    }
}
