/*
 * Base for controllers that implement Execute. The Shell setter rejects null, but shell_ stays
 * null until something assigns it.
 */
using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	public abstract class ControllerBase : IController
	{
		protected IShell shell_;

		public abstract bool Execute();

		public virtual IShell Shell
		{
			get
			{
				return shell_;
			}
			set
			{
				Utility.EnsureNotNull(value, "shell");
				shell_ = value;
			}
		}

		protected ControllerBase()
		{
		}
	}
}
