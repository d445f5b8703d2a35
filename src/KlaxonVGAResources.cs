/*
 * Holds the shared colors, fonts and digit background skin of the VGA screens; as static readonly
 * fields, each is created once and reused by every screen.
 */
using System.Drawing;

namespace Klaxon.VGA
{
    static class KlaxonVGAResources
    {
        public static readonly Color BackColor = Color.Black;
        public static readonly Color ForeColor = Color.White;

        public static readonly Font EnormousFont = new Font(FontFamily.GenericSansSerif, 48.0f, FontStyle.Bold);
        public static readonly Font HugeFont = new Font(FontFamily.GenericSansSerif, 32.0f, FontStyle.Bold);
        public static readonly Font LargeFont = new Font(FontFamily.GenericSansSerif, 16.0f, FontStyle.Bold);
        public static readonly Font MediumFont = new Font(FontFamily.GenericSansSerif, 24.0f, FontStyle.Bold);

        /// <summary>
        /// Its PNG loads only when first converted to Bitmap.
        /// </summary>
        public static readonly KlaxonSkin AlarmHorizontalDigitBackground = new KlaxonSkin("HorizontalDigitBackground");
    }
}
