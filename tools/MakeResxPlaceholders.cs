// Draws the placeholder images (Placeholder.cs) again into the designer .resx files: each image list
// and icon keeps its count and size, only its value is written anew. Build and run under Mono (an X
// display is needed, e.g. xvfb-run -a):
//   mcs -r:System.Drawing -r:System.Windows.Forms tools/MakeResxPlaceholders.cs tools/Placeholder.cs -out:/tmp/MakeResxPlaceholders.exe
//   xvfb-run -a mono /tmp/MakeResxPlaceholders.exe Velnelin.Application.UI/src/*.resx Velnelin.Application.UI.Controls/src/*.resx Velnelin.Plugins.Rules/src/Views/*.resx
using System;
using System.Drawing;
using System.IO;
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
		using (MemoryStream ms = new MemoryStream())
		{
			Placeholder.MakeIcon(new Icon(new MemoryStream(old)).Size).Save(ms);
			return ms.ToArray();
		}
	}

	static byte[] MakeImageList(byte[] old)
	{
		ImageList oldList = new ImageList();
		oldList.ImageStream = (ImageListStreamer)new BinaryFormatter().Deserialize(new MemoryStream(old));
		MemoryStream ms = new MemoryStream();
		new BinaryFormatter().Serialize(ms, Placeholder.MakeImageList(oldList.Images.Count, oldList.ImageSize));
		return ms.ToArray();
	}
}
