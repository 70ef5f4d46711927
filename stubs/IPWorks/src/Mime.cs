// Stand-in for the nsoftware IP*Works Mime component: splits a MIME entity into its parts with MimeKit.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using MimeKit;

namespace nsoftware.IPWorks
{
	public class Mime : Component
	{
		class PartInfo
		{
			internal string ContentType = "";
			internal string ContentTypeAttr = "";
			internal string ContentDisposition = "";
			internal string Filename = "";
			internal string Name = "";
			internal string Headers = "";
			internal string DecodedString = "";
			internal byte[] DecodedBytes = new byte[0];
		}

		string message_ = "";
		string messageHeaders_ = "";
		readonly List<PartInfo> parts_ = new List<PartInfo>();

		public Mime()
		{
		}

		public Mime(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		public string About { get; set; }

		/// <summary>The entity body (raw, still transfer-encoded); with no MessageHeaders, the whole entity.</summary>
		public string Message
		{
			get { return message_; }
			set { message_ = value ?? ""; }
		}

		public byte[] MessageB
		{
			get { return RawText.ToBytes(message_); }
			set { message_ = RawText.FromBytes(value); }
		}

		public string MessageHeaders
		{
			get { return messageHeaders_; }
			set { messageHeaders_ = value ?? ""; }
		}

		/// <summary>
		/// Parses MessageHeaders + Message. A multipart entity yields its direct children as parts
		/// (nested multiparts stay whole, their raw body in PartDecodedString); any other entity
		/// yields one part.
		/// </summary>
		public void DecodeFromString()
		{
			parts_.Clear();
			MimeEntity entity;
			try
			{
				entity = Load(messageHeaders_, message_);
			}
			catch (Exception ex)
			{
				throw new IPWorksMimeException(1, "Cannot parse MIME entity: " + ex.Message, ex);
			}

			Multipart multipart = entity as Multipart;
			if (multipart != null)
			{
				foreach (MimeEntity child in multipart)
					parts_.Add(Describe(child));
			}
			else
			{
				parts_.Add(Describe(entity));
			}
		}

		public int PartCount
		{
			get { return parts_.Count; }
		}

		/// <summary>Bare lowercase media type, e.g. "text/plain".</summary>
		public IndexedProperty<string> PartContentType
		{
			get { return new IndexedProperty<string>(i => Part(i).ContentType); }
		}

		/// <summary>Content-Type parameters as "name=value; name=value".</summary>
		public IndexedProperty<string> PartContentTypeAttr
		{
			get { return new IndexedProperty<string>(i => Part(i).ContentTypeAttr); }
		}

		public IndexedProperty<string> PartContentDisposition
		{
			get { return new IndexedProperty<string>(i => Part(i).ContentDisposition); }
		}

		/// <summary>Content-Disposition filename, "" when absent.</summary>
		public IndexedProperty<string> PartFilename
		{
			get { return new IndexedProperty<string>(i => Part(i).Filename); }
		}

		/// <summary>Content-Type name parameter, "" when absent.</summary>
		public IndexedProperty<string> PartName
		{
			get { return new IndexedProperty<string>(i => Part(i).Name); }
		}

		/// <summary>The part's raw header block.</summary>
		public IndexedProperty<string> PartHeaders
		{
			get { return new IndexedProperty<string>(i => Part(i).Headers); }
		}

		/// <summary>
		/// Transfer-decoded content read in the system default encoding; for multipart and message
		/// parts, the raw body (one char per byte) so that it can be parsed again.
		/// </summary>
		public IndexedProperty<string> PartDecodedString
		{
			get { return new IndexedProperty<string>(i => Part(i).DecodedString); }
		}

		public IndexedProperty<byte[]> PartDecodedStringB
		{
			get { return new IndexedProperty<byte[]>(i => Part(i).DecodedBytes); }
		}

		PartInfo Part(int index)
		{
			if (index < 0 || index >= parts_.Count)
				throw new IPWorksMimeException(2, "Part index out of range: " + index, null);
			return parts_[index];
		}

		internal static MimeEntity Load(string headers, string body)
		{
			MemoryStream data = new MemoryStream();
			if (!string.IsNullOrEmpty(headers))
			{
				byte[] h = RawText.ToBytes(headers.TrimEnd('\r', '\n') + "\r\n\r\n");
				data.Write(h, 0, h.Length);
			}
			byte[] b = RawText.ToBytes(body);
			data.Write(b, 0, b.Length);
			data.Position = 0;
			return MimeEntity.Load(data);
		}

		internal static FormatOptions RawFormat()
		{
			FormatOptions options = FormatOptions.Default.Clone();
			options.NewLineFormat = NewLineFormat.Dos;
			return options;
		}

		/// <summary>The entity's header block as raw text, each header on its own (folded) lines.</summary>
		internal static string RawHeaders(MimeEntity entity)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Header header in entity.Headers)
			{
				sb.Append(header.Field).Append(':');
				string value = RawText.FromBytes(header.RawValue).TrimEnd('\r', '\n');
				sb.Append(value).Append("\r\n");
			}
			return sb.ToString();
		}

		/// <summary>The entity's body as raw (transfer-encoded) text.</summary>
		internal static string RawBody(MimeEntity entity)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				entity.WriteTo(RawFormat(), stream, true);
				return RawText.FromBytes(stream.ToArray());
			}
		}

		static PartInfo Describe(MimeEntity entity)
		{
			PartInfo info = new PartInfo();
			ContentType type = entity.ContentType;
			info.ContentType = type.MimeType.ToLowerInvariant();

			List<string> attrs = new List<string>();
			foreach (Parameter p in type.Parameters)
				attrs.Add(p.Name + "=" + p.Value);
			info.ContentTypeAttr = string.Join("; ", attrs.ToArray());

			if (entity.ContentDisposition != null)
			{
				info.ContentDisposition = (entity.ContentDisposition.Disposition ?? "").ToLowerInvariant();
				info.Filename = entity.ContentDisposition.FileName ?? "";
			}
			info.Name = type.Name ?? "";
			info.Headers = RawHeaders(entity);

			MimePart part = entity as MimePart;
			if (part != null)
			{
				using (MemoryStream stream = new MemoryStream())
				{
					if (part.Content != null)
						part.Content.DecodeTo(stream);
					info.DecodedBytes = stream.ToArray();
				}
				info.DecodedString = Encoding.Default.GetString(info.DecodedBytes);
			}
			else
			{
				info.DecodedString = RawBody(entity);
				info.DecodedBytes = RawText.ToBytes(info.DecodedString);
			}
			return info;
		}
	}
}
