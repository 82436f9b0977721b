/*
 * Wording text with a list of TagDto entries, each pairing a tag with its text.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class StartWordingDto
    {
        public string Text { get; set; }

        public TagDto[] Tags { get; set; }
    }

    public class TagDto
    {
        public string Tag { get; set; }

        public string Text { get; set; }
    }
}
