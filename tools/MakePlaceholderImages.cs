// Draws the placeholder images again (tools/Placeholder.cs), each at its own size and in its own
// format; a JPEG or GIF, which Mono writes without transparency, gets a white ground. Build and run
// under Mono:
//   mcs -r:System.Drawing -r:System.Windows.Forms tools/MakePlaceholderImages.cs tools/Placeholder.cs -out:/tmp/MakePlaceholderImages.exe
//   mono /tmp/MakePlaceholderImages.exe Velnelin/Resources/Images/*
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

static class MakePlaceholderImages
{
	// usage: MakePlaceholderImages.exe <image file>...
	static void Main(string[] args)
	{
		foreach (string path in args)
		{
			Size size;
			ImageFormat format;
			using (Image old = Image.FromFile(path))
			{
				size = old.Size;
				format = old.RawFormat;
			}
			using (Bitmap bmp = Placeholder.Make(size.Width, size.Height, format.Equals(ImageFormat.Jpeg) || format.Equals(ImageFormat.Gif) ? Color.White : Color.Transparent))
			{
				if (format.Equals(ImageFormat.Icon))
				{
					using (FileStream file = File.Create(path))
						Icon.FromHandle(bmp.GetHicon()).Save(file);
				}
				else
				{
					bmp.Save(path, format);
				}
			}
		}
	}
}
