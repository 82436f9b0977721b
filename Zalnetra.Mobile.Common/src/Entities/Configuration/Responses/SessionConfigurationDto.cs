/*
 * Named configuration entry that pairs a Name with a BaseUrl string.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Configuration.Responses
{
    public class SessionConfigurationDto
    {
        public String BaseUrl { get; set; }

        public String Name { get; set; }
    }
}
