/*
 * Base for items that carry a Guid identifier plus a name and a description. Every constructor
 * ends in the three-argument one, which passes the id to UniqueItemBase and then assigns the name
 * and description through the virtual properties. The overloads without an id pass in the result
 * of Utility.NewId. Name is returned as stored, while Description reads back as an empty string
 * when it is null.
 */
namespace Velnelin.Core
{
	using System;



	/// <summary>Represents a base for a named item that is to have a unique identifier.</summary>
	public abstract class UniqueNamedItemBase : UniqueItemBase, INamedItem
	{
		/// <summary>Initializes a new instance of this class, generating a unique identifier using <see cref="Velnelin.Core.Internal.Utility.NewId"/> which is assigned to <see cref="UniqueItemBase.Id"/>.</summary>
		protected UniqueNamedItemBase()
			: this(Utility.NewId())
		{
		}
		/// <summary>Initializes a new instance of this class, assigning a unique ID to <see cref="UniqueItemBase.Id"/>.</summary>
		/// <param name="id">A <see cref="System.Guid"/> that is to be assigned to <see cref="UniqueItemBase.Id"/>.</param>
		/// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
		protected UniqueNamedItemBase(Guid id)
			: this(id, null, null)
		{
		}
		/// <summary>Initializes a new instance of this class.</summary>
		/// <param name="name">Value to be assigned to the <see cref="Name"/> property.</param>
		protected UniqueNamedItemBase(string name)
			: this(Utility.NewId(), name, null)
		{
			Name = name;
		}
		/// <summary>Initializes a new instance of this class.</summary>
		/// <param name="id">A <see cref="System.Guid"/> that is to be assigned to the <see cref="UniqueItemBase.Id"/> property.</param>
		/// <param name="name">Value to be assigned to the <see cref="Name"/> property.</param>
		/// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
		protected UniqueNamedItemBase(Guid id, string name)
			: this(id, name, null)
		{
			Name = name;
		}
		/// <summary>Initializes a new instance of this class.</summary>
		/// <param name="name">Value to be assigned to the <see cref="Name"/> property.</param>
		/// <param name="description">Value to be assigned to <see cref="Description"/>.</param>
		protected UniqueNamedItemBase(string name, string description)
			: this(Utility.NewId(), name, description)
		{
		}
		/// <summary>Initializes a new instance of this class.</summary>
		/// <param name="id">A <see cref="System.Guid"/> that is to be assigned to the <see cref="UniqueItemBase.Id"/> property.</param>
		/// <param name="name">Value to be assigned to the <see cref="Name"/> property.</param>
		/// <param name="description">Value to be assigned to <see cref="Description"/>.</param>
		/// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
		protected UniqueNamedItemBase(Guid id, string name, string description)
			: base(id)
		{
			// Name and Description are virtual, so a derived override runs here before the derived
			// constructor body has initialised its own fields.
			Name = name;
			Description = description;
		}


		#region INamedItem Members
		/// <summary>Name of this item.</summary>
		public virtual string Name
		{
			// There is no null check, so a null name is stored and returned as null.
			get { return name_; }
			set { name_ = value; }
		}

		/// <summary>Description of this item.</summary>
		public virtual string Description
		{
			// Null maps to string.Empty on read, so callers of this implementation, such as
			// RulePartBase.ToString, never see null.
			get { return (desc_ == null) ? string.Empty : desc_; }
			set { desc_ = value; }
		}
		#endregion


		/// <summary>
		/// Both start as null, and only the setters change them.
		/// </summary>
		string name_;
		string desc_;
	}
}
