/*
 * Date of birth plus the HasNotification flag from BaseNotificationDto.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class BirthdateDto : BaseNotificationDto
    {
        public DateTime DateOfBirth { get; set; }
    }
}
