/*
 * Typed collection of CommandRequest items that adds nothing beyond its base class.
 */
using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	public class CommandRequestCollection : TypedCollection<CommandRequest>
	{
		public CommandRequestCollection()
		{
		}
	}
}
