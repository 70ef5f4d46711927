/*
 * Export wraps the object's state in a root property named after it, lets the object fill it, and
 * writes that tree recursively. Import picks a new object from the name, with "rule" the only name
 * it accepts, reads the tree back, and checks that the root's name matches. ToText and FromText
 * form a pair: each value is written as text together with its type name, so the reader can
 * rebuild the value as that type.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Velnelin.Core
{
	/// <summary>
	/// Writes an <see cref="ISupportXmlImportExport"/> object's property tree as XML and reads it back.
	/// A property is an element named "property" with its name; each value is a nested property, an
	/// element "value" with the value's type and text, or an element "null".
	/// </summary>
	public static class XmlImportExportImpl
	{
		public static XmlTextWriter CreateWriter(StringBuilder sb, bool indent)
		{
			// The StringWriter appends to the caller's builder and formats with the invariant
			// culture.
			XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
			writer.Formatting = indent ? Formatting.Indented : Formatting.None;
			return writer;
		}

		public static XmlTextReader CreateReader(string xml)
		{
			XmlTextReader reader = new XmlTextReader(new StringReader(xml));
			// Whitespace nodes have an empty Name, so if they were kept, indented XML would reach
			// the default case in ReadProperty and throw.
			reader.WhitespaceHandling = WhitespaceHandling.None;
			return reader;
		}

		public static void Export(ISupportXmlImportExport item, string name, XmlWriter writer)
		{
			Property state = new Property(name);
			item.Serialize(state);
			WriteProperty(state, writer);
			writer.Flush();
		}

		/// <summary>
		/// Builds the object the name stands for and fills it from the XML.
		/// </summary>
		public static object Import(string name, XmlReader reader)
		{
			ISupportXmlImportExport item;
			switch (name)
			{
				case "rule":
					item = new Rule();
					break;
				default:
					throw new NotSupportedException(String.Format("Cannot import '{0}'.", name));
			}
			// Moves past the XML declaration and any comments so that ReadProperty starts on the
			// root element.
			reader.MoveToContent();
			IProperty state = ReadProperty(reader);
			if (state.Name != name)
				throw new XmlException(String.Format("Expected '{0}', found '{1}'.", name, state.Name));
			item.Deserialize(state);
			return item;
		}

		static void WriteProperty(IProperty property, XmlWriter writer)
		{
			writer.WriteStartElement("property");
			writer.WriteAttributeString("name", property.Name);
			foreach (object value in property.Values)
			{
				IProperty child = value as IProperty;
				if (child != null)
				{
					WriteProperty(child, writer);
				}
				else if (value == null)
				{
					writer.WriteElementString("null", String.Empty);
				}
				else
				{
					Type type = value.GetType();
					writer.WriteStartElement("value");
					// Core-library types such as System.Int32 resolve by their full name alone;
					// all other types carry their assembly-qualified name so that Type.GetType can
					// load them.
					writer.WriteAttributeString("type", type.Assembly == typeof(object).Assembly ? type.FullName : type.AssemblyQualifiedName);
					writer.WriteString(ToText(value));
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}

		static IProperty ReadProperty(XmlReader reader)
		{
			Property property = new Property(reader.GetAttribute("name"));
			// An empty element has no end tag, so reading past it is enough; ReadEndElement would
			// fail here.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return property;
			}
			reader.Read();
			// Each case moves the reader past its own element, so the loop stops on this
			// property's end tag.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "property":
						property.Values.Add(ReadProperty(reader));
						break;
					case "null":
						property.Values.Add(null);
						reader.Skip();
						break;
					case "value":
						// The true argument makes a type name that cannot be resolved throw
						// instead of returning null.
						Type type = Type.GetType(reader.GetAttribute("type"), true);
						property.Values.Add(FromText(type, reader.ReadElementString()));
						break;
					default:
						throw new XmlException(String.Format("Unexpected element '{0}'.", reader.Name));
				}
			}
			reader.ReadEndElement();
			return property;
		}

		static string ToText(object value)
		{
			// The "B" form puts the Guid in braces, and new Guid parses it back. DateTime uses the
			// round-trip mode so that its Kind survives, and an enum is written by name so that
			// Enum.Parse can read it.
			if (value is Guid)
				return ((Guid)value).ToString("B");
			if (value is DateTime)
				return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
			if (value is Enum)
				return value.ToString();
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		static object FromText(Type type, string text)
		{
			if (type == typeof(Guid))
				return new Guid(text);
			if (type == typeof(DateTime))
				return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
			if (type.IsEnum)
				return Enum.Parse(type, text);
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
