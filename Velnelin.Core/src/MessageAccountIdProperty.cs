/*
 * Stores a message account Guid as the first value of a property named "message.account.id"; the
 * default constructor stores Guid.Empty.
 */
using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Encapsulates a message account id property.
	/// </summary>
	public sealed class MessageAccountIdProperty : Property, IMessageAccountIdProperty
	{
		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public MessageAccountIdProperty() : this(Guid.Empty)
		{	
		}

		/// <summary>
		/// Constructs MessageAccountIdProperty for the specified id.
		/// </summary>
		public MessageAccountIdProperty(Guid accountId) : base("message.account.id")
		{
			AccountId = accountId;
		}

		#endregion

		#region IMessageAccountIdProperty Members

		/// <summary>
		/// Gets or sets the account Guid.
		/// </summary>
		public Guid AccountId
		{
			get { return ((Guid)Values[0]);}
			set
			{
				// The first assignment adds the value and later ones replace position 0. The
				// constructor always assigns once, so the getter's cast always finds a value.
				if (Values.Empty) 
					Values.Add(value);
				else
					Values[0] = value;
			}


		}

		#endregion
	}
}
