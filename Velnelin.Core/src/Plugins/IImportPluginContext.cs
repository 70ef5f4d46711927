using System;

namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Provides an interface of the import phase context.
	/// </summary>
	public interface IImportPluginContext
	{
		/// <summary>
		/// Gets the main window handle.
		/// </summary>
		IntPtr WindowHandle { get; }

		/// <summary>
		/// Gets the application folder manager.
		/// </summary>
		IFolderManager FolderManager { get; }

		/// <summary>
		/// Gets the hierarchy builder provided by Velnelin.
		/// </summary>
		IHierarchyBuilder HierarchyBuilder { get; }

		/// <summary>
		/// Gets a progress object provided by Velnelin.
		/// </summary>
		IImportProgress Progress { get; }

		/// <summary>
		/// Creates a context that provides mean for dispatching the inbound content.
		/// </summary>
		/// <returns>A content context.</returns>
		IContentProcessorContext CreateInboundContext();

		/// <summary>
		/// Dispatches the inbound content.
		/// </summary>
		/// <param name="content">The content object.</param>
		/// <param name="context">Context associated with content.</param>
		void ProcessInboundContent(IContent content, IContentProcessorContext context);
	}
}
