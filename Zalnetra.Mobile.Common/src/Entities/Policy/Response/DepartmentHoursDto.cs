/*
 * One opening-hours line: a period label and its hours text.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class DepartmentHoursDto
    {
        public String Period { get; set; }
        public String Hours { get; set; }
    }
}
