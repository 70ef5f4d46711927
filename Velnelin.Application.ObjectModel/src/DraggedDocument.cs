using System.Security.Permissions;
using System.Windows.Forms;

using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Document users drag from one control to another
	/// This data structure is populated in dragged events
	/// </summary>
	public class DraggedDocument : IDraggedDocument
	{
		private string location_;

		public DraggedDocument(string location)
		{
			location_ = location;
		}

		public string Location
		{
			get
			{
				return location_;
			}
		}

		public static IDraggedDocument GetFromEventArgs(DragEventArgs e)
		{
			// The effect is reset first so that every early return leaves the drop refused.
			e.Effect = DragDropEffects.None;

			// Only payloads wrapped in DraggedObject are considered; other drag formats yield
			// null.
			bool ok = e.Data.GetDataPresent(typeof(DraggedObject));
			if (!ok)
				return null;

			DraggedObject data = (DraggedObject)e.Data.GetData(typeof(DraggedObject));
			if (data == null)
				return null;

			// Returns null when the wrapped value is not a document.
			return data.Value as IDraggedDocument;
		}
	}
}
