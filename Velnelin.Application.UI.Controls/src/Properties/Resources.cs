using System.Drawing;

namespace Velnelin.Application.UI.Controls.Properties
{
    /// <summary>
    /// Images of this assembly. The original art is not in the tree, so each is a placeholder: a plain
    /// steel-blue disc, as tools/Placeholder.cs draws the others.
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
                    using (Graphics g = Graphics.FromImage(clip16_))
                    {
                        g.FillEllipse(Brushes.SteelBlue, 2, 2, 12, 12);
                    }
                }
                return clip16_;
            }
        }
    }
}
