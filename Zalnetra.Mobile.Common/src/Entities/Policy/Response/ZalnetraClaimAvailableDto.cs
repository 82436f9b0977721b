/*
 * Flags saying which claim routes are visible or available, with contact phone details for each
 * product held in ProductPhoneDto.
 */
using System;
using System.Collections.Generic;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class ZalnetraClaimAvailableDto
    {
        /// <summary>
        /// Visible and available are independent flags; nothing here ties one to the other.
        /// </summary>
        public Boolean IsPmiVisible { get; set; }

        public Boolean IsPmiAvailable { get; set; }

        public Boolean UseSimplifiedQuestionFlow { get; set; }

        public Boolean UseComplexQuestionFlow { get; set; }

        public ProductPhoneDto PmiProductPhone { get; set; }

        public Boolean IsCashPlanVisible { get; set; }

        public ProductPhoneDto CashProductPhone { get; set; }

        public Boolean IsRemoteGpVisible { get; set; }
    }

    /// <summary>
    /// Department contact: a label, text, a phone number and opening hours as period-and-hours
    /// pairs.
    /// </summary>
    public class ProductPhoneDto
    {
        public String Department { get; set; }

        public String Text { get; set; }

        public String Phone { get; set; }

        public List<DepartmentHoursDto> OpeningHours { get; set; }
    }
}
