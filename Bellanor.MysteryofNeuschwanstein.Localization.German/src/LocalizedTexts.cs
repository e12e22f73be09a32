/*
 * Declares one static string-to-string dictionary shared across the application.
 */
using System.Collections.Generic;

namespace Bellanor.MysteryofNeuschwanstein.Localization
{
    public partial class LocalizedTexts
    {
        /// <summary>
        /// Has no initializer, so it is null until something assigns it.
        /// </summary>
        public static Dictionary<string, string> Texts;
    }
}
