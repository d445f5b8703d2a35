using System.Drawing;
using System.Globalization;

namespace Klaxon
{
    static class KlaxonSettings
    {
        public static readonly Font SmallFont = new Font(FontFamily.GenericSansSerif, 9.0f);

        /// <summary>
        /// The volume in percent that sounds play at.
        /// </summary>
        public static int Volume = 100;

        /// <summary>
        /// Follows the system's time format: true when its short time pattern uses the 24-hour
        /// hour.
        /// </summary>
        public static bool Is24HourMode
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("H"); }
        }
    }
}
