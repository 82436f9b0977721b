namespace Zalnetra.Mobile.Common.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class MemberPathHelper
    {
        public const char SEPARATOR_MEMBER_PATH = '|';

        /// <summary>
        ///     *MultiFormatType Method* --- uses Reflection to get dynamically the members named in "memberPath"
        ///     (split by "separator") from the provided "instance" object, and cast them to string
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="memberPath"></param>
        /// <returns>The non-empty string values of the members named in the memberPath parameter, from the instance of the class</returns>
        public static string[] MultiFormatType(object instance, string memberPath, char separator = SEPARATOR_MEMBER_PATH)
        {
            if (string.IsNullOrEmpty(memberPath))
            {
                return new[] { instance?.ToString() ?? "" };
            }
            if (memberPath.IndexOf(separator) == -1)
            {
                return new[] { instance?.GetType().GetProperty(memberPath)?.GetValue(instance)?.ToString() ?? "" };
            }
            string[] paths = memberPath.Split(separator);
            List<string> descriptions = new List<string>();
            foreach (string path in paths)
            {
                string description = instance?.GetType().GetProperty(path)?.GetValue(instance)?.ToString() ?? "";
                if (!string.IsNullOrEmpty(description))
                {
                    descriptions.Add(description);
                }
            }
            return descriptions.ToArray();
        }

        /// <summary>
        ///     *FormatType Method* --- uses Reflection to get dynamically the "memberPath" member from the
        ///     provided "instance" object, and cast it to string
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="memberPath"></param>
        /// <returns>A string with the value of the member whose name is contained in the memberPath parameter, from the instance of the class</returns>
        public static string FormatType(object instance, string memberPath)
        {
            // A null instance always gives an empty string, even when memberPath is empty.
            if (instance == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(memberPath))
            {
                return instance?.ToString() ?? "";
            }

            return instance?.GetType().GetProperty(memberPath)?.GetValue(instance)?.ToString() ?? "";
        }



    }
}
