/*
 * Holds the caption of a custom node editor; the caption is required at construction and cannot
 * change afterwards.
 */
namespace Velnelin.Core.Plugins
{
	public sealed class CustomNodeEditor : ICustomNodeEditor
	{
		#region Ctors/Dtor

		public CustomNodeEditor(string caption)
		{
			Utility.EnsureNotNull(caption, "caption");
			caption_ = caption;
		}

		#endregion

		#region ICustomNodeEditor Members

		/// <inheritdoc/>
		public string Caption
		{
			get {return caption_;}
		}

		#endregion

		#region Private Members

		private string caption_;

		#endregion
	}
}
