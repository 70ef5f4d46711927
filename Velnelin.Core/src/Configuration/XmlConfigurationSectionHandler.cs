/*
 * Builds a strongly typed configuration object from a config section: it reads the target type
 * name from the section's type attribute and deserializes the whole section node with
 * XmlSerializer. Deserialization failures are logged as fatal and rethrown.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Configuration;
using System.Security;
using Logger = log4net.ILog;

namespace Velnelin.Core.Configuration
{
	/// <summary>
	/// Xml config section handler. Used to deserialize strongly-typed
	/// config sections.
	/// </summary>
	public sealed class XmlConfigurationSectionHandler : IConfigurationSectionHandler
	{
		#region IConfigurationSectionHandler Members

		/// <see cref="System.Configuration.IConfigurationSectionHandler"/>
		public object Create(object parent, object configContext, XmlNode section)
		{
			string typeName = section.Attributes["type"].InnerText;
			// Throws if the type cannot be found; the lookup is case-sensitive and runs outside
			// the try, so its failure is not logged.
			Type type = Type.GetType(typeName, true, false);

			XmlNodeReader reader = new XmlNodeReader(section);
			try
			{
				XmlSerializer serializer = new XmlSerializer(type);

				return serializer.Deserialize(reader);
			}
			catch (Exception ex)
			{
				BugTracker.Logger.FatalFormat("FATAL EXCEPTION CAUGHT: {0}", ex.ToString());
				throw;
			}
		}//Create

		#endregion
	}//class XmlConfigurationSectionHandler
}//namespace Velnelin.Core.Configuration
