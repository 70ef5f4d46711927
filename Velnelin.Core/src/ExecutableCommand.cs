/*
 * Turns an existing command into one that can run. Identity, texts, images, keys and grouping are
 * forwarded to the wrapped command, while the position hint and location live in the wrapper.
 * Execute hands the wrapped command, the stored state object and the caller's context to the
 * required callback. Rollback, DragOver and DragDrop call their optional handlers only when they
 * were supplied. Flags is the wrapped command's flags with Executable added, plus Reversible when
 * a rollback handler exists.
 */
using System;
using System.Windows.Forms;

namespace Velnelin.Core
{
    /// <summary>
    /// T is the type of the state object that is given unchanged to the execute and rollback
    /// callbacks.
    /// </summary>
    public class ExecutableCommand<T> : ICommand
    {
        /// <summary>
        /// Held locally rather than forwarded; it stays 0 until set.
        /// </summary>
        private int position_hint_;
        private ICommand command_;
        private CommandEventHandler<T> callback_;
        private T state_;

        private CommandFlags additionalFlags_;

        /// <summary>
        /// Copied from the wrapped command once, so later location changes on either side are not
        /// seen by the other.
        /// </summary>
        private CommandLocation location_;

        private RollbackCommandEventHandler<T> rollbackCallback_;

        private DragDropEventHandler dragOverCallback_;
        private DragDropEventHandler dragDropCallback_;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutableCommand{T}"/> class.
        /// </summary>
        public ExecutableCommand(ICommand command, CommandEventHandler<T> callback, T state)
            : this(command, callback, null, null, null, state)
        {
        }

        public ExecutableCommand(ICommand command, CommandEventHandler<T> callback, RollbackCommandEventHandler<T> rollbackCallback, DragDropEventHandler dragOverCallback, DragDropEventHandler dragDropCallback, T state)
        {
            // Refuses a command that converts to ICommandContainer, so containers can't be wrapped
            // as executable commands.
            Utility.EnsureNotConvertible<ICommandContainer>(command, "command");
            // Only the execute callback is required; the rollback and drag handlers may be null
            // and are then skipped.
            Utility.EnsureNotNull(callback, "callback");

            this.command_ = command;
            this.callback_ = callback;
            this.rollbackCallback_ = rollbackCallback;
            this.dragOverCallback_ = dragOverCallback;
            this.dragDropCallback_ = dragDropCallback;
            this.state_ = state;

            this.additionalFlags_ = CommandFlags.Executable;
            // With a null command, the location keeps its default value.
            if (this.command_ != null)
            {
                this.location_ = this.command_.Location;
            }
            // Reversible is advertised only when Rollback has something to call.
            if (this.rollbackCallback_ != null)
            {
                this.additionalFlags_ |= CommandFlags.Reversible;
            }
        }

        /// <summary>
        /// The same wrapped object that every callback receives as its first argument.
        /// </summary>
        public ICommand Identity
        {
            get
            {
                return this.command_;
            }
        }

        #region ICommand Members

        public string Id
        {
            get
            {
                return command_.Id;
            }
        }

        public string Name
        {
			get
			{
				return command_.Name;
			}
            set
            {
                command_.Name = value;
            }
        }

        public string Description
        {
			get
			{
				return command_.Description;
			}
            set
            {
                command_.Description = value;
            }
        }

        public CommandFlags Flags
        {
			get
			{
				// Example: if the wrapped flags lack both bits and a rollback handler was given,
				// the result is wrapped | Executable | Reversible; there is no setter, so these
				// bits can't be removed.
				return (command_.Flags | additionalFlags_);
			}
		}

		public Keys AcceleratorKey
		{
			get
			{
				return command_.AcceleratorKey;
			}
            set
            {
                command_.AcceleratorKey = value;
            }
        }

        public CommandUIFlags UIFlags
        {
			get
			{
				return command_.UIFlags;
			}
			set
			{
				command_.UIFlags = value;
			}
		}

		public string GroupKey
		{
			get
			{
				return command_.GroupKey;
			}
			set
			{
				command_.GroupKey = value;
			}
		}

		public ICommand PreferredParent
		{
			get
			{
				return command_.PreferredParent;
			}
			set
			{
				command_.PreferredParent = value;
			}
		}

		public System.Drawing.Image LargeEnabledImage
		{
			get
			{
				return command_.LargeEnabledImage;
			}
			set
			{
				command_.LargeEnabledImage = value;
			}
		}

		public System.Drawing.Image SmallEnabledImage
		{
			get
			{
				return command_.SmallEnabledImage;
			}
			set
			{
				command_.SmallEnabledImage = value;
			}
		}

		/// <summary>
		/// Not forwarded: setting this changes only the wrapper, never the wrapped command's
		/// location.
		/// </summary>
		public CommandLocation Location
		{
			get
			{
				return location_;
			}
			set
			{
				location_ = value;
			}
		}

        public string ToolbarName
        {
			get
			{
				return command_.ToolbarName;
			}
            set
            {
                command_.ToolbarName = value;
            }
        }

        public int PositionHint
        {
            get
            {
                return position_hint_;
            }
            set
            {
                position_hint_ = value;
            }
        }

        /// <summary>
        /// The callback's return value is passed back to the caller as is.
        /// </summary>
        public object Execute(ICommandContext context)
        {
            return this.callback_(this.command_, this.state_, context);
        }

        /// <summary>
        /// Does nothing when no rollback handler was supplied, which matches the missing Reversible
        /// flag.
        /// </summary>
        public void Rollback(ICommandContext context, object executionState)
        {
            if (this.rollbackCallback_ != null)
            {
                this.rollbackCallback_(this.command_, this.state_, context, executionState);
            }
        }

        /// <summary>
        /// The drag handlers receive no state object, unlike the execute and rollback callbacks.
        /// </summary>
        public void DragOver(ICommandContext context, DragEventArgs args)
        {
            if (this.dragOverCallback_ != null)
            {
                this.dragOverCallback_(this.command_, context, args);
            }
        }

        public void DragDrop(ICommandContext context, DragEventArgs args)
        {
            if (this.dragDropCallback_ != null)
            {
                this.dragDropCallback_(this.command_, context, args);
            }
        }
        #endregion
    }
}
