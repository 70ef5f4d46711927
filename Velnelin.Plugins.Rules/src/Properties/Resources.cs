/*
 * Supplies the assembly's images: each property asks Placeholder for a square bitmap of 16 or 24
 * pixels holding a steel-blue disc. Nothing is cached, so every read draws and returns a new
 * Bitmap that the caller then holds.
 */
using System.Drawing;

namespace Velnelin.Plugins.Rules.Properties
{
    /// <summary>
    /// Images of this assembly. The original art is not in the tree, so each is a placeholder, a plain
    /// steel-blue disc as tools/Placeholder.cs draws the others, of the size its name or use suggests.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Draws a disc inset by an eighth of the side on each edge, with integer division setting
        /// the numbers: for 16 the disc starts at 2 with diameter 12, and for 24 it starts at 3
        /// with diameter 18. Every caller here passes 16 or 24.
        /// </summary>
        internal static Bitmap Placeholder(int size)
        {
            Bitmap bmp = new Bitmap(size, size);
            // The Graphics is disposed once drawing ends, while the bitmap itself is returned
            // undisposed.
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillEllipse(Brushes.SteelBlue, size / 8, size / 8, size - size / 4, size - size / 4);
            }
            return bmp;
        }

        /// <summary>
        /// Each name ending in _24 gets the 24-pixel size; all the other names get 16.
        /// </summary>
        internal static Bitmap ac0009_24 { get { return Placeholder(24); } }
        internal static Bitmap ac0051_24 { get { return Placeholder(24); } }
        internal static Bitmap aol { get { return Placeholder(16); } }
        internal static Bitmap copy1 { get { return Placeholder(16); } }
        internal static Bitmap ei0013_24 { get { return Placeholder(24); } }
        internal static Bitmap funnel_delete1 { get { return Placeholder(16); } }
        internal static Bitmap funnel_down1 { get { return Placeholder(16); } }
        internal static Bitmap funnel_new2 { get { return Placeholder(16); } }
        internal static Bitmap funnel_preferences2 { get { return Placeholder(16); } }
        internal static Bitmap funnel_up1 { get { return Placeholder(16); } }
        internal static Bitmap gears_run1 { get { return Placeholder(16); } }
        internal static Bitmap gtalk { get { return Placeholder(16); } }
        internal static Bitmap icq { get { return Placeholder(16); } }
        internal static Bitmap msn1 { get { return Placeholder(16); } }
        internal static Bitmap nd0068_24 { get { return Placeholder(24); } }
        internal static Bitmap skype { get { return Placeholder(16); } }
        internal static Bitmap wi0018_24 { get { return Placeholder(24); } }
        internal static Bitmap wi0029_24 { get { return Placeholder(24); } }
        internal static Bitmap wi0064_24 { get { return Placeholder(24); } }
        internal static Bitmap wi0149_24 { get { return Placeholder(24); } }
        internal static Bitmap wi0164_24 { get { return Placeholder(24); } }
        internal static Bitmap wi0176_24 { get { return Placeholder(24); } }
        internal static Bitmap yahoo { get { return Placeholder(16); } }
    }
}
