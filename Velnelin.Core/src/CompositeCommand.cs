/*
 * Extends Command with an owned collection of child commands. Its constructors chain the same way
 * Command's do, then create an empty CommandCollection and mark the command as composite. Commands
 * exposes that collection so callers can fill it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin.Core
{
    public class CompositeCommand : Command, ICommandContainer
    {
        #region Private Data
        private CommandCollection commands_;
        #endregion

        #region Constructors
        public CompositeCommand(string name)
            : this(name, string.Empty, null, null)
        {
        }

        public CompositeCommand(string name, string description)
            : this(name, description, null, null)
        {
        }

        public CompositeCommand(string name, Image largeEnabledImage, Image smallEnabledImage)
            : this(name, string.Empty, largeEnabledImage, smallEnabledImage)
        {
        }

        public CompositeCommand(string name, string description, Image largeEnabledImage, Image smallEnabledImage)
            : base(name, description, largeEnabledImage, smallEnabledImage)
        {
            commands_ = new CommandCollection();
            // The OR keeps any HasImage bit that the base constructor already set from the images.
            flags_ |= CommandFlags.Composite;
        }
        #endregion

        #region ICommandContainer Members

        public ICommandCollection Commands
        {
        	// Returns the same collection instance on every call, so children added through it
        	// stay with this command.
        	get { return commands_; }
        }

        #endregion
    }
}
