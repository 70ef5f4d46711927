/*
 * Stores a message's dirty flags as the first value of a property named "message.dirty.flags"; the
 * default constructor marks every flag with All.
 */
namespace Velnelin.Core
{
	/// <summary>
	/// Encapsulates a message dirty flags property.
	/// </summary>
	public sealed class MessageDirtyFlagsProperty : Property, IMessageDirtyFlagsProperty
	{
		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public MessageDirtyFlagsProperty() : this(MessageDirtyFlags.All)
		{	
		}

		/// <summary>
		/// Constructs MessageDirtyFlagsProperty for the specified dirt flag.
		/// </summary>
		public MessageDirtyFlagsProperty(MessageDirtyFlags flags) : base("message.dirty.flags")
		{
			DirtyFlags = flags;
		}

		#endregion

		#region IMessageDirtyFlagsProperty Members

		/// <summary>
		/// Gets or sets the dirty flags.
		/// </summary>
		public MessageDirtyFlags DirtyFlags
		{
			get { return (MessageDirtyFlags) Values[0];}
			set
			{
				// The first assignment adds the value and later ones overwrite position 0, so the
				// property always holds exactly one value.
				if (Values.Empty) 
					Values.Add(value);
				else
					Values[0] = value;
			}
		}
		#endregion
	}
}
