// Draws the placeholder images (Placeholder.cs) again into the designer .resx files: each image list
// and icon keeps its count and size, only its value is written anew. Build and run under Mono (an X
// display is needed, e.g. xvfb-run -a):
//   mcs -r:System.Drawing -r:System.Windows.Forms tools/MakeResxPlaceholders.cs tools/Placeholder.cs -out:/tmp/MakeResxPlaceholders.exe
//   xvfb-run -a mono /tmp/MakeResxPlaceholders.exe 008_VelnelinApplicationUI/src/*.resx 009_VelnelinApplicationUIControls/src/*.resx 012_VelnelinPluginsRules/src/Views/*.resx
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

static class MakeResxPlaceholders
{
	// usage: MakeResxPlaceholders.exe <file.resx>...
	static void Main(string[] args)
	{
		Regex data = new Regex("(<data name=\"[^\"]*\" type=\"System\\.(Windows\\.Forms\\.ImageListStreamer|Drawing\\.Icon),[^>]*>\\s*<value>)([^<]*)(</value>)");
		foreach (string path in args)
		{
			string text = File.ReadAllText(path);
			text = data.Replace(text, delegate(Match m)
			{
				byte[] old = Convert.FromBase64String(m.Groups[3].Value);
				byte[] made = m.Groups[2].Value == "Drawing.Icon" ? MakeIcon(old) : MakeImageList(old);
				StringBuilder sb = new StringBuilder("\n");
				string b64 = Convert.ToBase64String(made);
				for (int i = 0; i < b64.Length; i += 80)
					sb.Append("        ").Append(b64.Substring(i, Math.Min(80, b64.Length - i))).Append('\n');
				return m.Groups[1].Value + sb + m.Groups[4].Value;
			});
			File.WriteAllText(path, text);
		}
	}

	static byte[] MakeIcon(byte[] old)
	{
		Size size = new Icon(new MemoryStream(old)).Size;
		using (Bitmap bmp = Placeholder.Make(size.Width, size.Height, Color.Transparent))
		using (MemoryStream ms = new MemoryStream())
		{
			Icon.FromHandle(bmp.GetHicon()).Save(ms);
			return ms.ToArray();
		}
	}

	static byte[] MakeImageList(byte[] old)
	{
		ImageList oldList = new ImageList();
		oldList.ImageStream = (ImageListStreamer)new BinaryFormatter().Deserialize(new MemoryStream(old));
		int count = oldList.Images.Count;
		Size size = oldList.ImageSize;
		ImageList list = new ImageList();
		list.ColorDepth = ColorDepth.Depth32Bit;
		list.ImageSize = size;
		Image[] images = new Image[count];
		for (int i = 0; i < count; i++)
		{
			images[i] = Placeholder.Make(size.Width, size.Height, Color.Transparent);
			list.Images.Add(images[i]);
		}
		ImageListStreamer stream = list.ImageStream;
		// Mono's streamer made from a live list leaves its size and images unset, which its
		// serializer reads; fill them in.
		typeof(ImageListStreamer).GetField("images", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stream, images);
		typeof(ImageListStreamer).GetField("image_size", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stream, size);
		MemoryStream ms = new MemoryStream();
		new BinaryFormatter().Serialize(ms, stream);
		return ms.ToArray();
	}
}
