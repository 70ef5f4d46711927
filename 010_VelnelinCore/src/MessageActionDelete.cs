/*
 * Rule action with a fixed id and the text "delete it"; its execute step does nothing here, and it
 * holds no state, so saving and loading write and read nothing.
 */
using System;

namespace Velnelin.Core
{
	public sealed class MessageActionDelete : MessageActionBase
	{
		public MessageActionDelete()
			: base(new Guid("00b0ccaf-cf38-4eb2-99f4-70761aae4f06"),
				"MessageActionDelete", "delete it")
		{}

		protected override IRuleAction CreateConcretePrototype()
		{
			return new MessageActionDelete();
		}

		protected override void OnExecute(IContent content,
			IRuleDrivenContentProcessorContext context)
		{}

		#region ISupportVelnelinPersist Members

		public override void Deserialize(IProperty state)
		{ }

		public override void Serialize(IProperty state)
		{ }

		#endregion
	}
}
