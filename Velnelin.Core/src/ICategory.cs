using System;
using System.Drawing;

namespace Velnelin.Core {
	/// <summary>
	/// Represents a persistent category. Categories are discriminator tags that are used
	/// to group related topics. For example, a category could be 'Work'.
	/// </summary>
	public interface ICategory : INamedPersistentContentGroup, ISupportXmlImportExport {
		/// <summary>
		/// Gets or sets the category's dirty flags.
		/// </summary>
		CategoryDirtyFlags DirtyFlags { get; set; }

		/// <summary>
		/// Gets or sets the category's flags.
		/// </summary>
		CategoryFlags CategoryFlags { get; set; }

		/// <summary>
		/// Gets or sets the category's associated image.
		/// </summary>
		Image Image { get; set; }
		
		/// <summary>
		/// Gets the topics that are associated with an instance.
		/// </summary>
		ITopicCollection Topics { get; }

		/// <summary>
		/// Gets the date a category was created.
		/// </summary>
		DateTime DateCreated { get; }

		/// <summary>
		/// Gets or sets the keywords of a category.
		/// </summary>
		string Keywords {get; set;}
	}
}
