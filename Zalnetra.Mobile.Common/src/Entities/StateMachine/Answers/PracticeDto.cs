/*
 * Practice record with a nullable id, a name, four address lines, a postcode, telephone and
 * practice code strings, a required open date and a nullable close date, an integer status and
 * type, and a nullable distance.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System;

    public class PracticeDto
    {
        public int? PracticeId { get; set; }

        public string Name { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string Address4 { get; set; }

        public string Postcode { get; set; }

        public string Telephone { get; set; }

        public string PracticeCode { get; set; }

        public DateTime OpenDate { get; set; }

        public DateTime? CloseDate { get; set; }

        public int Status { get; set; }

        public int Type { get; set; }

        public int? Distance { get; set; }
    }
}
