/*
 * Response describing one benefit for a claim: its id and name, heading, title and amount and date
 * label strings, the start date, the available items, an extra question, item-level questions and
 * an information block. Collections and nested objects are references and stay null unless set.
 */
using System;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.CashBenefit.Response
{
    public class CashBenefitClaimDetailsDto
    {
        public CashBenefitClaimDetailsDto()
        {
        }

        public int BenefitId { get; set; }
        public string BenefitName { get; set; } 
        public string HeadingMessage { get; set; }
        public string Title { get; set; }
        public string AmountText { get; set; }
        public string TreatmentDateText { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime BenefitStartDate { get; set; }
        public IList<CashBenefitAvailableDto> AvailableItems { get; set; }
        public string ExtraQuestion { get; set; }
        public IList<QuestionDto> ItemQuestions { get; set; }
        public CahsBenefitInformationDto Information{ get; set; }
    }
}
