/*
 * Bundles a command with a request kind and an action. The command is checked for null once, in
 * the constructor, and nothing in the class reassigns any field afterwards.
 */
using System;

using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	public sealed class CommandRequest
	{
		private ICommand command_;
		private RequestKind kind_;
		private RequestAction action_;

		public CommandRequest(ICommand command, RequestKind kind, RequestAction action)
		{
			Utility.EnsureNotNull(command, "command");

			command_ = command;
			kind_ = kind;
			action_ = action;
		}

		public ICommand Command
		{
			get
			{
				return command_;
			}
		}
		public RequestKind Kind
		{
			get
			{
				return kind_;
			}
		}
		public RequestAction Action
		{
			get
			{
				return action_;
			}
		}
	}
}
