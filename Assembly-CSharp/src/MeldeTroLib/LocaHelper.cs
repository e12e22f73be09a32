/*
 * Returns the loaded text for a key, or the given fallback when the key is missing.
 */
namespace MeldeTroLib.Text
{
    public static class LocaHelper
    {
        public static string Tr(string key, string fallback)
        {
            string text;
            return DIContainer.LocaConfig.Texts.TryGetValue(key, out text) ? text : fallback;
        }
    }
}
