/*
 * Combines conditions, actions and exceptions into one named, persistent rule. The rule has an
 * enabled switch, one direction and one supported content type, and it can be copied or made from
 * a prototype.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IRule.cs#21 $

namespace Velnelin.Core {
	/// <summary>
	///		Represents a rule that is processed on each
	///		inbound or outbound message.
	/// </summary>
	public interface IRule : INamedPersistentContent, ICopyable, IPrototype, ISupportXmlImportExport {
		bool IsUserDefined { get; }
		bool Enabled { get; set; }
		/// <summary>
		/// The new modifier hides the inherited CreatePrototype so that it returns an IRule, and
		/// callers need no cast.
		/// </summary>
		new IRule CreatePrototype();
		IRule Copy();

		ContentDirection Direction { get; }
		IContentType SupportedContentType { get; }
		
		/// <summary>
		/// The two Add overloads are chosen by the argument's static type, while exceptions have
		/// their own method.
		/// </summary>
		void Add(IRuleCondition condition);
		void Add(IRuleAction action);
		void AddException(IRuleCondition exception);
		
		IRuleConditionCollection Conditions { get; }
		IRuleActionCollection Actions { get; }
		IRuleConditionCollection Exceptions { get; }
	}
}
#endregion
