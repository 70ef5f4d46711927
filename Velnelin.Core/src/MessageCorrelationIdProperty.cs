/*
 * Defines a property that holds a message correlation id as its first value, defaulting to the
 * empty string, and a colour property that stores an integer, defaulting to 0.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
	public sealed class MessageCorrelationIdProperty : Property, IMessageCorrelationIdProperty
	{
		#region Ctors/Dtor

		/// <summary>
		/// Ctor.
		/// </summary>
		public MessageCorrelationIdProperty()
			: this(string.Empty)
		{
		}

		/// <summary>
		/// Ctor.
		/// </summary>
		public MessageCorrelationIdProperty(string correlationId)
			: base("message.correlation.id")
		{
			CorrelationId = correlationId;
		}

		#endregion

		#region IMessageCorrelationIdProperty Members

		/// <inheritdoc/>
		public string CorrelationId
		{
			get {return Values[0] as string;}
			set 
			{
				Utility.EnsureNotNull(value, "correlationId");
				// The first assignment, from the constructor, adds the value; later ones overwrite
				// index 0, so the property keeps a single value. Null is rejected before either
				// path.
				if (Values.Empty)
					Values.Add(value);
				else
					((IList<object>)Values)[0] = value; 
			}
		}

		#endregion
	}

	public sealed class MessageColorProperty : MessageIntProperty
	{
		#region Ctors/Dtor

		public MessageColorProperty()
			: this(0)
		{
		}

		/// <param name="value">The color of the property expressed as an ARGB value</param>
		public MessageColorProperty(int value)
			: base("message.color", value)
		{
		}

		#endregion
	}
}
