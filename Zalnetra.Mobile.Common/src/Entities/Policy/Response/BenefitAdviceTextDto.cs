/*
 * Benefit advice with a title, nested advice text and gauge text; Limit and Remaining are nullable
 * floats, so either may be absent.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class BenefitAdviceTextDto
    {
        public string Title { get; set; }

        public AdviceTextDto AdviceText { get; set; }

        public string GaugeText { get; set; }

        public Boolean HasGauge { get; set; }

        public float? Limit { get; set; }

        public float? Remaining { get; set; }
    }
}
