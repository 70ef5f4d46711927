using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Base class for rule actions.
	/// </summary>
	public abstract class RuleActionBase : RulePartBase, IRuleAction
	{
		/// <summary>
		/// Used to create actual prototype.
		/// 
		/// Important note: prototype should not include original source item to prevent cross-referencing.
		/// </summary>
		/// <returns></returns>
		protected abstract IRuleAction CreateConcretePrototype();

		/// <summary>
		/// Executes the action on the content.
		/// </summary>
		/// <param name="content"></param>
		/// <param name="context"></param>
		public abstract void Execute(IContent content, IRuleDrivenContentProcessorContext context);

		/// <summary>
		/// Creates action.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="name"></param>
		protected RuleActionBase(Guid id, string name) : base(id, name) { }

		/// <summary>
		/// Creates action.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="name"></param>
		/// <param name="description"></param>
		protected RuleActionBase(Guid id, string name, string description) : base(id, name, description) { }

		/// <summary>
		/// Both prototype paths go through CreateConcretePrototype, so derived actions implement
		/// copying once and callers get the same result either way.
		/// </summary>
		public IRuleAction CreatePrototype()
		{
			return this.CreateConcretePrototype();
		}

		protected override IPrototype OnCreatePrototype()
		{
			// The cast assumes every concrete prototype also implements IPrototype; an action
			// whose prototype does not will throw InvalidCastException here.
			return (IPrototype)this.CreateConcretePrototype();
		}

		/// <summary>
		/// Fixed for every action so rule code can tell actions apart from other rule parts without
		/// type checks.
		/// </summary>
		public override RulePartKind Kind
		{
			get
			{
				return RulePartKind.Action;
			}
		}
	}
}
