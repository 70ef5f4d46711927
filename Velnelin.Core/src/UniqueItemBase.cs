/*
 * Gives each item a Guid identity, fixed at construction, from Utility.NewId unless one is
 * supplied.
 */
using System;
namespace Velnelin.Core
{
	public abstract class UniqueItemBase : IUniqueItem
	{
		private Guid id_;
	 
		protected UniqueItemBase() : this(Utility.NewId()) {}
		 
		protected UniqueItemBase(Guid id)
		{
			id_ = id;
		}
	
		public Guid Id
		{
			get { return id_; }
		}
	
	}
}
