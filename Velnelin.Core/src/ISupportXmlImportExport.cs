#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/ISupportXmlImportExport.cs#3 $

namespace Velnelin.Core {
	using Velnelin.Core;


	// ISupportXmlImportExport /////////////////////////////////////
	/// <summary>
	///		Allows the storage and retrieval of implementing
	///		objects in Xml form.
	/// </summary>
	public interface ISupportXmlImportExport {
		/// <summary>
		/// The same IProperty type serves both directions, so Serialize and Deserialize must agree
		/// on the layout.
		/// </summary>
		void Serialize(IProperty state);
		void Deserialize(IProperty state);
	}
}
#endregion
