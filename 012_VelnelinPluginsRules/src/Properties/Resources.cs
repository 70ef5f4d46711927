using System.Drawing;

namespace Velnelin.Plugins.Rules.Properties
{
    /// <summary>
    /// Images of this assembly. The original art is not in the tree, so each is a blank placeholder
    /// of the size its name or use suggests.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank(int size)
        {
            return new Bitmap(size, size);
        }

        internal static Bitmap ac0009_24 { get { return Blank(24); } }
        internal static Bitmap ac0051_24 { get { return Blank(24); } }
        internal static Bitmap aol { get { return Blank(16); } }
        internal static Bitmap copy1 { get { return Blank(16); } }
        internal static Bitmap ei0013_24 { get { return Blank(24); } }
        internal static Bitmap funnel_delete1 { get { return Blank(16); } }
        internal static Bitmap funnel_down1 { get { return Blank(16); } }
        internal static Bitmap funnel_new2 { get { return Blank(16); } }
        internal static Bitmap funnel_preferences2 { get { return Blank(16); } }
        internal static Bitmap funnel_up1 { get { return Blank(16); } }
        internal static Bitmap gears_run1 { get { return Blank(16); } }
        internal static Bitmap gtalk { get { return Blank(16); } }
        internal static Bitmap icq { get { return Blank(16); } }
        internal static Bitmap msn1 { get { return Blank(16); } }
        internal static Bitmap nd0068_24 { get { return Blank(24); } }
        internal static Bitmap skype { get { return Blank(16); } }
        internal static Bitmap wi0018_24 { get { return Blank(24); } }
        internal static Bitmap wi0029_24 { get { return Blank(24); } }
        internal static Bitmap wi0064_24 { get { return Blank(24); } }
        internal static Bitmap wi0149_24 { get { return Blank(24); } }
        internal static Bitmap wi0164_24 { get { return Blank(24); } }
        internal static Bitmap wi0176_24 { get { return Blank(24); } }
        internal static Bitmap yahoo { get { return Blank(16); } }
    }
}
