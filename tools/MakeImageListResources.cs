// Writes a designer resource set holding one image list of placeholder images (Placeholder.cs), for a
// control whose art is missing (e.g. the TimeGrid's iconlist). Build and run under Mono (an X display
// is needed):
//   mcs -r:System.Drawing -r:System.Windows.Forms tools/MakeImageListResources.cs tools/Placeholder.cs -out:/tmp/MakeImageListResources.exe
//   xvfb-run -a mono /tmp/MakeImageListResources.exe Velnelin.Application.UI.Controls/resources/TimeGrid.resources iconlist.ImageStream 1 16
using System;
using System.Drawing;
using System.Resources;

static class MakeImageListResources
{
	// usage: MakeImageListResources.exe <output.resources> <resource name> <image count> <image size>
	static void Main(string[] args)
	{
		int count = int.Parse(args[2]);
		int size = int.Parse(args[3]);
		using (ResourceWriter writer = new ResourceWriter(args[0]))
		{
			writer.AddResource(args[1], Placeholder.MakeImageList(count, new Size(size, size)));
		}
	}
}
