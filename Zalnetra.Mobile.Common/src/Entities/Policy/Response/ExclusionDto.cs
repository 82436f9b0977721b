/*
 * One exclusion: its text and a type label, both strings.
 */
using System;

namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class ExclusionDto
    {
        public string Text { get; set; }
        public string Type { get; set; }
    }
}
