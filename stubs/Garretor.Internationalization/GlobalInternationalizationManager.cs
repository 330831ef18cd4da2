// Stand-in for the maker's internationalization library: the process-wide language manager.
namespace Garretor.Internationalization
{
    public static class GlobalInternationalizationManager
    {
        public static LanguageManager Language { get; } = new LanguageManager();
    }
}
