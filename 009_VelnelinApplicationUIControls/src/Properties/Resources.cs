using System.Drawing;

namespace Velnelin.Application.UI.Controls.Properties
{
    /// <summary>
    /// Images of this assembly. The original art is not in the tree, so each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap clip16_;

        internal static Bitmap clip_16
        {
            get
            {
                if (clip16_ == null)
                {
                    clip16_ = new Bitmap(16, 16);
                }
                return clip16_;
            }
        }
    }
}
