// Writes a designer resource set holding one image list of placeholder images (Placeholder.cs), for a
// control whose art is missing (e.g. the TimeGrid's iconlist). Build and run under Mono (an X display
// is needed):
//   mcs -r:System.Drawing -r:System.Windows.Forms tools/MakeImageListResources.cs tools/Placeholder.cs -out:/tmp/MakeImageListResources.exe
//   xvfb-run -a mono /tmp/MakeImageListResources.exe 009_VelnelinApplicationUIControls/resources/TimeGrid.resources iconlist.ImageStream 1 16
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

static class MakeImageListResources
{
	// usage: MakeImageListResources.exe <output.resources> <resource name> <image count> <image size>
	static void Main(string[] args)
	{
		int count = int.Parse(args[2]);
		int size = int.Parse(args[3]);
		using (ResourceWriter writer = new ResourceWriter(args[0]))
		{
			ImageList list = new ImageList();
			list.ColorDepth = ColorDepth.Depth32Bit;
			list.ImageSize = new Size(size, size);
			Image[] images = new Image[count];
			for (int i = 0; i < count; i++)
			{
				images[i] = Placeholder.Make(size, size, Color.Transparent);
				list.Images.Add(images[i]);
			}
			ImageListStreamer stream = list.ImageStream;
			// Mono's streamer made from a live list leaves its size and images unset, which its
			// serializer reads; fill them in.
			typeof(ImageListStreamer).GetField("images", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stream, images);
			typeof(ImageListStreamer).GetField("image_size", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stream, new Size(size, size));
			writer.AddResource(args[1], stream);
		}
	}
}
