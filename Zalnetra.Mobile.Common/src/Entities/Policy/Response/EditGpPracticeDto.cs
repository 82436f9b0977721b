/*
 * Practice details extended with an IsEditable flag and a Message string.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class EditGpPracticeDto : GpPracticeDto
    {
        public Boolean IsEditable { get; set; }

        public String Message { get; set; }

        bool HasNotification { get; set; }
    }
}
