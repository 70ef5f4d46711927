/*
 * A named, persistent template that holds a rule plus example text, and it can be imported and
 * exported as XML.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IRuleTemplate.cs#5 $

namespace Velnelin.Core {
	public interface IRuleTemplate : INamedPersistentContent, ISupportXmlImportExport {
		string Example { get; set; }
		IRule Template { get; set; }
	}
}
#endregion
