/*
 * Keeps per-context state as objects keyed by non-null strings in a dictionary. The indexer,
 * Get<T> and TryGet<T> all read through the private Get, which rejects null keys.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
	public sealed class ContextProcessorContextState : IContextProcessorContextState
	{
		#region Ctors/Dtor

		public ContextProcessorContextState()
		{
			state_ = new Dictionary<string, object>();
		}

		#endregion

		#region IContextProcessorContextState Members

		/// <inheritdoc/>
		public object this[string key]
		{
			// A missing key and a key stored with null both read as null here; TryGet tells them
			// apart by its return value.
			get
			{
				object value = null;
				Get(key, out value);
				return value;
			}
			set
			{
				Utility.EnsureNotNull(key, "key");
				state_[key] = value;
			}
		}

		/// <inheritdoc/>
		public T Get<T>(string key) where T : class
		{
			object value = null;
			if (!Get(key, out value))
				return default(T);

			// Throws InvalidCastException when the stored object is not a T.
			return (T)value;
		}

		/// <inheritdoc/>
		public bool TryGet<T>(string key, out T value)
		{
			object item = null;
			if (Get(key, out item))
			{
				value = (T)item;
				return true;
			}

			value = default(T);
			return false;
		}

		#endregion

		#region Private Members

		private bool Get(string key, out object value)
		{
			Utility.EnsureNotNull(key, "key");
			value = null;
			return state_.TryGetValue(key, out value);
		}

		private Dictionary<string, object>	state_;

		#endregion
	}
}
