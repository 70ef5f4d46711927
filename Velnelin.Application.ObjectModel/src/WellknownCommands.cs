/*
 * Holds two shared composite commands as public writable fields, both starting as null.
 */
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public static class WellknownCommands
	{
		public static CompositeCommand Delete = null;     
		public static CompositeCommand Search = null;   
	}
}
