// The blank placeholder every tool here draws where art is missing: a plain disc of one flat colour,
// so the place of a missing picture shows. Compiled together with each tool (see their headers).
using System.Drawing;

static class Placeholder
{
	public static Bitmap Make(int width, int height, Color ground)
	{
		Bitmap bmp = new Bitmap(width, height);
		using (Graphics g = Graphics.FromImage(bmp))
		{
			g.Clear(ground);
			g.FillEllipse(Brushes.SteelBlue, width / 8, height / 8, width - width / 4, height - height / 4);
		}
		return bmp;
	}
}
