// Writes the designer resources of a form whose art is missing: a placeholder icon ($this.Icon) and,
// when asked, an image list of placeholder images (imageList1.ImageStream), drawn by Placeholder.cs.
// Build and run under Mono (an X display is needed, e.g. xvfb-run -a):
//   mcs -r:System.Drawing -r:System.Windows.Forms tools/MakeFormResources.cs tools/Placeholder.cs -out:/tmp/MakeFormResources.exe
//   xvfb-run -a mono /tmp/MakeFormResources.exe Velnelin.Providers.Transport.Mail/resources/POP3AccountConfig.resources 5 24
//   xvfb-run -a mono /tmp/MakeFormResources.exe Velnelin.Providers.Transport.RSS/resources/RSSAccountConfig.resources 0 0
using System;
using System.Drawing;
using System.Resources;

static class MakeResources
{
	// usage: make-resources.exe <output.resources> <image count> <image size>
	static void Main(string[] args)
	{
		int count = int.Parse(args[1]);
		int size = int.Parse(args[2]);
		using (ResourceWriter writer = new ResourceWriter(args[0]))
		{
			writer.AddResource("$this.Icon", Placeholder.MakeIcon(new Size(16, 16)));
			if (count > 0)
				writer.AddResource("imageList1.ImageStream", Placeholder.MakeImageList(count, new Size(size, size)));
		}
	}
}
