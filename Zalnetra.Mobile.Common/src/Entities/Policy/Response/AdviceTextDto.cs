/*
 * Advice text node whose Items array nests further nodes, forming a tree.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Response
{
    public class AdviceTextDto
    {
        public string Text { get; set; }

        public AdviceTextDto[] Items { get; set; }
    }
}
