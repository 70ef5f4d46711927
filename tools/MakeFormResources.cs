// Writes the designer resources of a form whose art is missing: a placeholder icon ($this.Icon) and,
// when asked, an image list of placeholder images (imageList1.ImageStream), drawn by Placeholder.cs.
// Build and run under Mono (an X display is needed, e.g. xvfb-run -a):
//   mcs -r:System.Drawing -r:System.Windows.Forms tools/MakeFormResources.cs tools/Placeholder.cs -out:/tmp/MakeFormResources.exe
//   xvfb-run -a mono /tmp/MakeFormResources.exe 016_VelnelinProvidersTransportMail/resources/POP3AccountConfig.resources 5 24
//   xvfb-run -a mono /tmp/MakeFormResources.exe 001_VelnelinProvidersTransportRSS/resources/RSSAccountConfig.resources 0 0
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

static class MakeResources
{
	// usage: make-resources.exe <output.resources> <image count> <image size>
	static void Main(string[] args)
	{
		int count = int.Parse(args[1]);
		int size = int.Parse(args[2]);
		using (ResourceWriter writer = new ResourceWriter(args[0]))
		{
			using (Bitmap bmp = Placeholder.Make(16, 16, Color.Transparent))
			{
				Icon icon = Icon.FromHandle(bmp.GetHicon());
				using (MemoryStream ms = new MemoryStream())
				{
					icon.Save(ms);
					ms.Position = 0;
					writer.AddResource("$this.Icon", new Icon(ms));
				}
			}
			if (count > 0)
			{
				ImageList list = new ImageList();
				list.ColorDepth = ColorDepth.Depth32Bit;
				list.ImageSize = new Size(size, size);
				for (int i = 0; i < count; i++)
					list.Images.Add(Placeholder.Make(size, size, Color.Transparent));
				ImageListStreamer stream = list.ImageStream;
				// Mono's streamer made from a live list leaves its size and images unset, which
				// its serializer reads; fill them in.
				Image[] images = new Image[count];
				for (int i = 0; i < count; i++)
					images[i] = list.Images[i];
				typeof(ImageListStreamer).GetField("images", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(stream, images);
				typeof(ImageListStreamer).GetField("image_size", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(stream, new Size(size, size));
				writer.AddResource("imageList1.ImageStream", stream);
			}
		}
	}
}
