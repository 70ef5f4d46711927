/*
 * Defines a rule condition that matches a message's Subject header by containment against a word
 * list.
 */
namespace Velnelin.Core {
	public sealed class MessageSubjectCondition : MessageHeaderMatchConditionBase {
		public MessageSubjectCondition()
			: base( new System.Guid( "e4717cc9-5d5d-4ea8-8503-337ac5915864" ), "MessageSubjectCondition", "Subject", "with | specific words | in the subject", new TextMatching( TextMatchingKind.Contains ) ) {
		}

		/// <summary>
		/// Each given word is appended to the inherited word list after the default setup.
		/// </summary>
		public MessageSubjectCondition( params string[] words ) : this() {
			this.WordList.AddRange( words );
		}

		protected override IRuleCondition CreateConcretePrototype() {
			return new MessageSubjectCondition();
		}
	}
}
