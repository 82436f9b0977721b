/*
 * Holds a start and end date, each with an optional unknown flag, and converts explicitly to the
 * DTO used for date-interval answers.
 */
using Zalnetra.Mobile.Common.Entities.StateMachine.Answers;
using System;

namespace Zalnetra.Mobile.Models
{
    public class DateIntervalModel
    {
        public DateTime StartDate { get; set; }
        public BooleanItemModel UnknownStartDate { get; set; }
        public DateTime EndDate { get; set; }
        public BooleanItemModel UnknownEndDate { get; set; }

        public bool IsValid { get; set; }

        /// <summary>
        /// A null model converts to null. Each unknown flag is true whenever a BooleanItemModel is
        /// present, whatever its Value. Dates equal to DateTime.MinValue are left unset on the DTO.
        /// </summary>
        public static explicit operator DateIntervalValueDto(DateIntervalModel model)
        {
            if (model == null) {
                return null;
            }
            var rtn = new DateIntervalValueDto();
            rtn.IsStartDateUnknown = (model.UnknownStartDate != null);
            rtn.IsEndDateUnknown = (model.UnknownEndDate != null);
            if ( model.StartDate != DateTime.MinValue)
            {
                rtn.StartDate = model.StartDate;
            }
            if (model.EndDate != DateTime.MinValue)
            {
                rtn.EndDate = model.EndDate;
            }
            return rtn;
        }
    }
}
