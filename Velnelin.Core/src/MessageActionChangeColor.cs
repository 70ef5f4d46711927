/*
 * Rule action that sets a message's colour to a stored integer and saves the message. The colour
 * is held as state and round-trips through a numeric string, and the message data provider is
 * fetched from the plugin context on first use. Content must convert to IMessage, or execution
 * fails before anything changes.
 */
using System;

using Velnelin.Core.Configuration;


namespace Velnelin.Core
{
	public class MessageActionChangeColor : MessageActionBase
	{
		public MessageActionChangeColor() :
			base(new Guid("53d61744-f7c4-49db-987a-1d208c222d22"),
					"MessageActionChangeColor",
					"change background to | the specified color |")
		{
		}


		public MessageActionChangeColor(int color) : this()
		{
			color_ = color;
		}


		// IPrototype implementation	
		protected override IRuleAction CreateConcretePrototype()
		{
			return new MessageActionChangeColor();
		}


		protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context)
		{
			Utility.EnsureConvertible<IMessage>(content, "content");
			
			if(provider_ == null)
			{
				provider_ = ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>();
			}
			IMessage message = content as IMessage;
			message.Color = color_;
			// The save happens only when the message reports its Color dirty flag after the
			// assignment.
			if((message.DirtyFlags & MessageDirtyFlags.Color) != 0)
			{
				provider_.Save(message);
			}
		}


		// IRulePart implementation
		public override void Deserialize(IProperty state)
		{
			// Reads the "color" entry that Serialize writes as the first value of the first child
			// property.
			color_ = Utility.NumberFromString((string) (state.Values[0] as IProperty).Values[0]);
		}


		public override void Serialize(IProperty state)
		{
			state.Values.Add(new Property("color", Utility.NumberToString(color_)));
		}


		// Data
		private int color_;
		private IMessageDataProvider provider_;
	}
}
