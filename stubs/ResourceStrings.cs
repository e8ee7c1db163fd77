// Stand-in for the product's hidden string table, which is not part of this source. It holds no
// text of the original: each id is returned as its own digits.
namespace telmeren.Drawing
{
    internal static class ResourceStrings
    {
        public static string Get(int id)
        {
            return id.ToString();
        }
    }
}
