// Stand-in for the maker's extension library: string helpers.
namespace Garretor.Extensions.Windows.Forms
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
