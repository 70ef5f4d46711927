/*
 * Holds a UI command's display data (name, description, accelerator key, images, group, placement
 * and position hint) along with a flags value that is partly derived from that data. Every
 * constructor funnels into the four-argument one. That constructor checks the strings, assigns a
 * fresh GUID-based id, and routes the images through their property setters so the HasImage flag
 * starts out consistent. The two image setters share flags_ and keep HasImage set while at least
 * one image is present. The execution, drag and rollback members here return null or do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin.Core
{
    /// <summary>
    /// Stores information about how the action is to be represented in the UI, 
    /// together with flags describing it, such as whether it has an image.
    /// </summary>
    public class Command : ICommand, ICommandInfo
    {
        #region Private Data
        /// <summary>
        /// Exposed through PositionHint and left at 0 unless set.
        /// </summary>
        private int position_hint_;

        private string id_;
        private string name_;
        private string description_;
        /// <summary>
        /// Protected so subclasses can add their own bits, since the public Flags property is
        /// read-only.
        /// </summary>
        protected CommandFlags flags_;
        private Keys accKey_;
        private CommandUIFlags uiFlags_;
        private string groupKey_;
        private ICommand preferredParent_;
        private Image largeEnabledImage_;
        private Image smallEnabledImage_;
        private Image disabledImage_;
        private CommandLocation location_;
        private string toolbarName_;
        #endregion

        #region Constructors
        public Command(string name)
            : this(name, string.Empty, null, null)
        {
        }

        public Command(string name, string description)
            : this(name, description, null, null)
        {
        }

        public Command(string name, Image largeEnabledImage, Image smallEnabledImage)
            : this(name, string.Empty, largeEnabledImage, smallEnabledImage)
        {
        }

        /// <summary>
        /// Both strings go through Utility.EnsureNotNull, while either image may be null.
        /// </summary>
        public Command(string name, string description, Image largeEnabledImage, Image smallEnabledImage)
        {
            Utility.EnsureNotNull(name, "name");
            Utility.EnsureNotNull(description, "description");

            // A new GUID is generated per instance, so two commands with the same name still get
            // distinct ids.
            id_ = Utility.IdToString(Guid.NewGuid());
            name_ = name;
            description_ = description;
            // This reset must come before the image assignments below, because those setters OR
            // HasImage into flags_ and a later reset would erase it.
            flags_  = CommandFlags.None;
            uiFlags_ = CommandUIFlags.None;
            accKey_ = Keys.None;
            // The images are assigned through the properties rather than the fields so HasImage
            // gets computed. For example, passing (null, img) leaves HasImage set by the
            // small-image setter.
            LargeEnabledImage = largeEnabledImage;
            SmallEnabledImage = smallEnabledImage;
            // New commands default to menu placement.
            Location = CommandLocation.Menu;
        }

        #endregion

        #region ICommand Members

        public ICommand Identity
        {
            // The command acts as its own identity.
            get { return this; }
        }

        public string Id
        {
            get { return id_; }
        }

        /// <summary>
        /// Name of the command.
        /// </summary>
        public string Name
        {
            get { return name_; }
            set { name_ = value; }
        }

        public string Description
        {
            get
            {
                // The setter accepts null, so the getter turns it into an empty string.
                if (description_ == null)
                {
                    return string.Empty;
                }
                return description_;
            }

            set { description_ = value; }
        }

        public CommandFlags Flags
        {
            get { return flags_; }
        }

        public Keys AcceleratorKey
        {
            get { return accKey_; }
            set { accKey_ = value; }
        }

        public CommandUIFlags UIFlags
        {
            get { return uiFlags_;  }
            set { uiFlags_ = value; }
        }

        public string GroupKey
        {
            get { return groupKey_; }
            set { groupKey_ = value; }
        }

        public ICommand PreferredParent
        {
            get { return preferredParent_; }
            set { preferredParent_ = value; }
        }

        public Image LargeEnabledImage
        {
            get { return largeEnabledImage_; }
            // HasImage is set whenever this image is non-null, but it is cleared only when both
            // images are null. For example, with both images set, assigning null here keeps the
            // flag because the small image remains; a later null for SmallEnabledImage then clears
            // it.
            set
            {
                largeEnabledImage_ = value;
                if (largeEnabledImage_ != null)
                {
                    flags_ |= CommandFlags.HasImage;
                }
                else
                {
                    if (smallEnabledImage_ == null)
                        flags_ &= ~CommandFlags.HasImage;
                }
            }
        }

        public Image SmallEnabledImage
        {
            get { return smallEnabledImage_; }
            set
            {
                // Mirrors the large-image setter and clears HasImage only if the large image is
                // also null.
                smallEnabledImage_ = value;
                if (smallEnabledImage_ != null)
                {
                    flags_ |= CommandFlags.HasImage;
                }
                else
                {
                    if (largeEnabledImage_ == null)
                        flags_ &= ~CommandFlags.HasImage;
                }
            }
        }

        public CommandLocation Location
        {
            get { return location_; }
            set { location_ = value; }
        }

        public string ToolbarName
        {
            get { return toolbarName_; }
            set { toolbarName_ = value; }
        }

        public int PositionHint
        {
            get { return position_hint_; }
            set { position_hint_ = value; }
        }
        #region ICommand Members

        /// <summary>
        /// Returns null without using the context.
        /// </summary>
        public object Execute(ICommandContext context)
        {
            return null;
        }

        public void DragOver(ICommandContext context, DragEventArgs args)
        {
        }

        public void DragDrop(ICommandContext context, DragEventArgs args)
        {
        }

        public void Rollback(ICommandContext context, object executionState)
        {
        }

        #endregion
        #endregion
    }
}
