using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Klaxon
{
    /// <summary>
    /// One image of the skin, Skin/NAME.png beside the program, loaded when first used.
    /// </summary>
    class KlaxonSkin
    {
        private string myName;
        private Bitmap myBitmap;

        public KlaxonSkin(string name)
        {
            myName = name;
        }

        /// <summary>
        /// True on a screen of at least 480 pixels on its shorter side.
        /// </summary>
        public static bool IsVGA
        {
            get { return Math.Min(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height) >= 480; }
        }

        public static implicit operator Bitmap(KlaxonSkin skin)
        {
            if (skin.myBitmap == null)
                skin.myBitmap = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skin", skin.myName + ".png"));
            return skin.myBitmap;
        }
    }
}
