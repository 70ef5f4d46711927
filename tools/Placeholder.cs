// The placeholder every tool here draws where art is missing: a plain disc of one flat colour, so the
// place of a missing picture shows; as an image, an icon or an image list. Compiled together with each
// tool (see their headers).
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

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

	public static Icon MakeIcon(Size size)
	{
		using (Bitmap bmp = Make(size.Width, size.Height, Color.Transparent))
		using (MemoryStream ms = new MemoryStream())
		{
			Icon.FromHandle(bmp.GetHicon()).Save(ms);
			ms.Position = 0;
			return new Icon(ms);
		}
	}

	public static ImageListStreamer MakeImageList(int count, Size size)
	{
		ImageList list = new ImageList();
		list.ColorDepth = ColorDepth.Depth32Bit;
		list.ImageSize = size;
		Image[] images = new Image[count];
		for (int i = 0; i < count; i++)
		{
			images[i] = Make(size.Width, size.Height, Color.Transparent);
			list.Images.Add(images[i]);
		}
		ImageListStreamer stream = list.ImageStream;
		// Mono's streamer made from a live list leaves its size and images unset, which its
		// serializer reads; fill them in.
		typeof(ImageListStreamer).GetField("images", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stream, images);
		typeof(ImageListStreamer).GetField("image_size", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stream, size);
		return stream;
	}
}
