/*
 * Keeps the state that every transport account shares and carries it through a property
 * collection. Serialize first lets the derived account add its own properties, then adds the four
 * base keys. Deserialize first calls the derived hook, then reads each base key through
 * TryGetValue. Initialize runs the other account's Serialize output through this account's
 * Deserialize, so the copy takes that account's id as well. The description is built on its first
 * read and then reused.
 */
using System;

namespace Velnelin.Core {
	/// <summary>
	/// Base of the transport accounts: keeps the id, name, user name and active flag, and writes
	/// them into the collection that the derived account extends.
	/// </summary>
	public abstract class TransportAccountBase : ITransportAccount {
		private const string IdProperty = "id";
		private const string NameProperty = "name";
		private const string HumanReadableUserNameProperty = "humanreadableusername";
		private const string ActiveProperty = "active";

		private Guid id_;
		private string name_;
		private string humanReadableUserName_;
		private bool active_;
		private ITransportAccountDescription description_;

		/// <summary>
		/// A new account gets a fresh Guid, an empty name and user name, and starts out active.
		/// </summary>
		protected TransportAccountBase() {
			id_ = Guid.NewGuid();
			name_ = "";
			humanReadableUserName_ = "";
			active_ = true;
		}

		public ITransportAccountDescription Description {
			get {
				// CreateDescription runs only while no description is cached, so later reads
				// return the same object.
				if ( description_ == null )
					description_ = CreateDescription();
				return description_;
			}
		}

		public string HumanReadableUserName {
			get { return humanReadableUserName_; }
			set { humanReadableUserName_ = value; }
		}

		public string Name {
			get { return name_; }
			set { name_ = value; }
		}

		public bool Active {
			get { return active_; }
			set { active_ = value; }
		}

		public Guid Id {
			get { return id_; }
		}

		public abstract ITransportAccount Clone();

		/// <summary>
		/// Copies the other account's state, id included, into this one.
		/// </summary>
		public void Initialize( ITransportAccount account ) {
			Utility.EnsureNotNull( account, "account" );
			Deserialize( account.Serialize() );
		}

		public virtual IPropertyCollection Serialize() {
			PropertyCollection collection = new PropertyCollection();
			// The derived account's properties go in before the base keys.
			OnBeforeSerialize( collection );
			collection.Add( new Property( IdProperty, id_ ) );
			collection.Add( new Property( NameProperty, name_ ) );
			collection.Add( new Property( HumanReadableUserNameProperty, humanReadableUserName_ ) );
			collection.Add( new Property( ActiveProperty, active_ ) );
			return collection;
		}

		/// <summary>
		/// Keys missing from the collection leave the current values in place.
		/// </summary>
		public virtual void Deserialize( IPropertyCollection collection ) {
			Utility.EnsureNotNull( collection, "collection" );
			OnBeforeDeserialize( collection );
			object value;
			// Only a Guid value replaces the id; any other type leaves the current id in place,
			// and the active flag works the same way with bool.
			if ( TryGetValue( collection, IdProperty, out value ) && value is Guid )
				id_ = (Guid)value;
			// A name that is present but null or not a string becomes "" rather than null; the
			// user name below works the same way.
			if ( TryGetValue( collection, NameProperty, out value ) )
				name_ = value as string ?? "";
			if ( TryGetValue( collection, HumanReadableUserNameProperty, out value ) )
				humanReadableUserName_ = value as string ?? "";
			if ( TryGetValue( collection, ActiveProperty, out value ) && value is bool )
				active_ = (bool)value;
		}

		protected virtual void OnBeforeSerialize( IPropertyCollection collection ) {
		}

		protected virtual void OnBeforeDeserialize( IPropertyCollection collection ) {
		}

		protected abstract ITransportAccountDescription CreateDescription();

		private static bool TryGetValue( IPropertyCollection collection, string name, out object value ) {
			IProperty property;
			value = null;
			// A property with no values counts as absent, so the caller keeps its current field;
			// otherwise only the first value is used.
			if ( !collection.TryGetValue( name, out property ) || property.Values.Count == 0 )
				return false;
			value = property.Values[0];
			return true;
		}
	}
}
