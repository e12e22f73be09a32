using System.Collections.Generic;

namespace MeldeTroLib
{
    /// <summary>
    /// Holds the texts of the language that LocaInitializer loaded.
    /// </summary>
    public class LocaConfig
    {
        /// <summary>
        /// Maps keys to texts; LocaHelper.Tr returns its fallback for a missing key.
        /// </summary>
        public Dictionary<string, string> Texts = new Dictionary<string, string>();
    }
}
