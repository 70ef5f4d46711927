/*
 * A named, persistent topic filed under a category, with flags, an image, a creation date, a
 * caller tag and a linked contact. DirtyFlags holds TopicDirtyFlags bits, and the link is exposed
 * both as an object and as an id.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/ITopic.cs#3 $

namespace Velnelin.Core {
	using System;
	using System.Drawing;

	using Velnelin.Core.Contacts;

	public interface ITopic : 
		INamedPersistentContent, ISupportXmlImportExport {
		TopicDirtyFlags DirtyFlags { get; set; }
		TopicFlags TopicFlags { get; set; }
		ICategory Category { get; }

		Image Image { get; set; }
		DateTime DateCreated { get; }
		object Tag { get; set; }

		IContact LinkedContact { get; set; }
		string LinkedContactId { get; set; }
	}
}
#endregion
