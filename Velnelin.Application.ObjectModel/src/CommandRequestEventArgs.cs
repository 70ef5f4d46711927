/*
 * Event data that carries a collection of command requests, which starts empty, with one request
 * or with a given sequence.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	public sealed class CommandRequestEventArgs : EventArgs
	{
		private CommandRequestCollection requests_;

		public CommandRequestEventArgs()
		{
			requests_ = new CommandRequestCollection();
		}
		/// <summary>
		/// Chaining to this() creates the collection first, so the Add and AddRange calls below
		/// always have a list to fill.
		/// </summary>
		public CommandRequestEventArgs(CommandRequest commandRequest)
			:
			this()
		{
			Utility.EnsureNotNull(commandRequest, "commandRequest");

			requests_.Add(commandRequest);
		}
		public CommandRequestEventArgs(IEnumerable<CommandRequest> commandRequests)
			:
			this()
		{
			Utility.EnsureNotNull(commandRequests, "commandRequests");

			requests_.AddRange(commandRequests);
		}

		public CommandRequestCollection Requests
		{
			get
			{
				return requests_;
			}
		}
	}
}
