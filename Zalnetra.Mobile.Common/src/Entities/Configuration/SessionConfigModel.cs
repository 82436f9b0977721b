/*
 * Session settings held as three strings: a Url, an ApiKey and an Environment name.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Configuration
{
    public class SessionConfigModel
    {
        public String Url { get; set; }

        public String ApiKey { get; set; }

        public String Environment { get; set; }
    }
}
