/*
 * Base for rule part editors, bound to one part type and one view type. Edit checks that the part
 * converts to PartType and creates a fresh ViewType from the view repository held by the
 * configuration manager. It stores that view in View and only then calls OnEdit, so overrides can
 * use View.
 */
using System;

using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Base class for all rule part editors
	/// </summary>
	public abstract class RulePartEditorBase<PartType, ViewType> : IRulePartEditor
		where PartType : IRulePart
		where ViewType : IView
	{
		private ViewType view_;

		protected RulePartEditorBase()
		{
		}

		public Type SupportedRulePartType
		{
			get
			{
				return typeof(PartType);
			}
		}

		public virtual void Edit(IRulePart rulePart)
		{
			Utility.EnsureConvertible<PartType>(rulePart, "rulePart");

			IViewRepository viewRepository = Velnelin.Core.Configuration.ConfigurationManager.Instance.PluginContext.GetPlugin<IViewRepository>();
			view_ = viewRepository.CreateView<ViewType>();

			OnEdit((PartType)rulePart);
		}

		protected ViewType View
		{
			get
			{
				return view_;
			}
		}

		protected virtual void OnEdit(PartType rulePart)
		{
		}
	}
}
