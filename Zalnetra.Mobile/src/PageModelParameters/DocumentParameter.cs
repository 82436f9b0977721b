/*
 * Passes a document's file name and content bytes to another page.
 */
namespace Zalnetra.Mobile.PageModelParameters
{
    public class DocumentParameter
    {
        public string FileName { get; set; }

    public byte[] ArrayBytes { get; set; }
    }
}
