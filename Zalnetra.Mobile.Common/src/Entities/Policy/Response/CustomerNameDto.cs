/*
 * Name parts of a customer, with a notification flag inherited from BaseNotificationDto;
 * GetFullName joins the parts into one display string.
 */
using Zalnetra.Mobile.Common.Entities.Policy.Base;
using System;
using System.Text;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class CustomerNameDto : BaseNotificationDto
    {
        public string Title { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string Surname { get; set; }

        /// <summary>
        /// Appends each non-blank part followed by a space, with the surname last and no space
        /// after it. Title "Dr", FirstName "Ann" and Surname "Lee" give "Dr Ann Lee"; a blank
        /// surname leaves a trailing space, and all blank gives an empty string.
        /// </summary>
        public string GetFullName(bool includeMiddleName = false)
        {
            var name = new StringBuilder();

            if (!String.IsNullOrWhiteSpace(Title))
            {
                name.Append(Title);
                name.Append(" ");
            }

            if (!String.IsNullOrWhiteSpace(FirstName))
            {
                name.Append(FirstName);
                name.Append(" ");
            }

            // The middle name is used only when the caller asks for it, even if it is set.
            if (includeMiddleName && !String.IsNullOrWhiteSpace(MiddleName))
            {
                name.Append(MiddleName);
                name.Append(" ");
            }

            if (!String.IsNullOrWhiteSpace(Surname))
            {
                name.Append(Surname);
            }

            return name.ToString();
        }
    }
}
