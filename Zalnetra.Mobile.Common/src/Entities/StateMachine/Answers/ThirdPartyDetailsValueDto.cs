/*
 * Third-party answer holding a nullable incident date, the solicitor's name, address, email and
 * telephone, a case handler and a case reference number, all as strings.
 */
namespace Zalnetra.Mobile.Common.Entities.StateMachine.Answers
{
    using System;

    public class ThirdPartyDetailsValueDto
    {
        public DateTime? DateOfIncident { get; set; }

        public string SolicitorName { get; set; }

        public string SolicitorAddress { get; set; }

        public string SolicitorEmail { get; set; }

        public string SolicitorTelephoneNumber { get; set; }

        public string CaseHandler { get; set; }

        public string CaseReferenceNumber { get; set; }
    }
}
