// Stand-in for the nsoftware IP*Works Netcode component: base64 and uuencode decoding through MimeKit's decoders.
using System;
using System.ComponentModel;
using MimeKit.Encodings;

namespace nsoftware.IPWorks
{
	/// <summary>
	/// Only these two formats exist here, whereas the real NetcodeFormats also covers others, such
	/// as quoted-printable and URL encoding.
	/// </summary>
	public enum NetcodeFormats
	{
		fmtUUEncode = 0,
		fmBase64 = 1
	}

	public class Netcode : Component
	{
		byte[] encoded_ = new byte[0];
		byte[] decoded_ = new byte[0];

		public Netcode()
		{
			Format = NetcodeFormats.fmtUUEncode;
		}

		public Netcode(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		public string About { get; set; }

		public NetcodeFormats Format { get; set; }

		public string EncodedData
		{
			get { return RawText.FromBytes(encoded_); }
			set { encoded_ = RawText.ToBytes(value); }
		}

		public byte[] EncodedDataB
		{
			get { return encoded_; }
			set { encoded_ = value ?? new byte[0]; }
		}

		public string DecodedData
		{
			get { return RawText.FromBytes(decoded_); }
			set { decoded_ = RawText.ToBytes(value); }
		}

		public byte[] DecodedDataB
		{
			get { return decoded_; }
			set { decoded_ = value ?? new byte[0]; }
		}

		/// <summary>Decodes EncodedData in the current Format into DecodedData/DecodedDataB.</summary>
		public void DecodeToString()
		{
			IMimeDecoder decoder;
			switch (Format)
			{
				case NetcodeFormats.fmBase64:
					decoder = new Base64Decoder();
					break;
				case NetcodeFormats.fmtUUEncode:
					decoder = new UUDecoder();
					break;
				default:
					throw new IPWorksNetcodeException(1, "Unsupported format: " + Format, null);
			}
			byte[] output = new byte[decoder.EstimateOutputLength(encoded_.Length)];
			int length = decoder.Decode(encoded_, 0, encoded_.Length, output);
			decoded_ = new byte[length];
			Array.Copy(output, decoded_, length);
		}
	}
}
