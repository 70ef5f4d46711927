/*
 * Holds how one contact grid column is shown, meaning its visibility, position, width and three
 * sort settings, and turns that state into a property collection and back. Serialize writes six
 * named properties and Deserialize reads the same six names, so the two stay compatible only while
 * both use the private name constants below. Visibility is stored as a string through
 * Utility.BoolToString and read back with Utility.BoolFromString. The five integers are stored as
 * plain boxed values.
 */
using DataItemCore = Velnelin.Core;

namespace Velnelin.Core.Contacts {
    /// <summary>
    /// A serializable object representing the display state of a contact grid column.
    /// </summary>
    public sealed class ColumnInfo : IPropertySerializable {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnInfo"/> class.
        /// </summary>
        public ColumnInfo() : this(false, -1, -1) {
        }

        /// <summary>
        /// Leaves all three sort settings at -1, just as the parameterless constructor leaves every
        /// integer at -1 and the column hidden.
        /// </summary>
        public ColumnInfo(bool visible, int visibleIndex, int visibleWidth) : this(visible, visibleIndex, visibleWidth, -1, -1, -1) {
        }

        /// <summary>
        /// Stores the values exactly as given; no range checks are made, so -1 or any other number
        /// is kept unchanged.
        /// </summary>
        public ColumnInfo(bool visible, int visibleIndex, int visibleWidth, int sortIndex, int sortMode, int sortOrder) {
            this.visible_ = visible;
            this.visibleIndex_ = visibleIndex;
            this.visibleWidth_ = visibleWidth;
            this.sortIndex_ = sortIndex;
            this.sortMode_ = sortMode;
            this.sortOrder_ = sortOrder;
        }

        public int VisibleIndex {
            get {
                return this.visibleIndex_;
            }
            set {
                this.visibleIndex_ = value;
            }
        }

        public bool Visible {
            get {
                return this.visible_;
            }
            set {
                this.visible_ = value;
            }
        }

        public int VisibleWidth {
            get {
                return this.visibleWidth_;
            }
            set {
                this.visibleWidth_ = value;
            }
        }

        public int SortIndex {
            get {
                return this.sortIndex_;
            }
            set {
                this.sortIndex_ = value;
            }
        }

        public int SortMode {
            get {
                return this.sortMode_;
            }
            set {
                this.sortMode_ = value;
            }
        }

        public int SortOrder {
            get {
                return this.sortOrder_;
            }
            set {
                this.sortOrder_ = value;
            }
        }

        /// <summary>
        /// Expects every one of the six names to be present with at least one value, the first of
        /// which is used. The five integer entries must hold boxed ints, because they are unboxed
        /// directly; visibility must be the string form written by Serialize.
        /// </summary>
        public void Deserialize(IPropertyCollection collection) {
            this.visible_ = Utility.BoolFromString((string)collection[PropVisible].Values[0]);
            this.visibleIndex_ = (int)collection[PropVisibleIndex].Values[0];
            this.visibleWidth_ = (int)collection[PropVisibleWidth].Values[0];
            this.sortIndex_ = (int)collection[PropSortIndex].Values[0];
            this.sortMode_ = (int)collection[PropSortMode].Values[0];
            this.sortOrder_ = (int)collection[PropSortOrder].Values[0];
        }

        /// <summary>
        /// Builds a fresh collection on each call, holding one single-valued property per field,
        /// under the same names Deserialize reads.
        /// </summary>
        public IPropertyCollection Serialize() {
            return new PropertyCollection {
                new Property(PropVisible, Utility.BoolToString(this.visible_)),
                new Property(PropVisibleIndex, this.visibleIndex_),
                new Property(PropVisibleWidth, this.visibleWidth_),
                new Property(PropSortIndex, this.sortIndex_),
                new Property(PropSortMode, this.sortMode_),
                new Property(PropSortOrder, this.sortOrder_)
            };
        }

        /// <summary>
        /// These key names are the stored format; renaming one makes earlier saved column state
        /// unreadable by Deserialize.
        /// </summary>
        private const string PropVisible = "visible";
        private const string PropVisibleIndex = "visibleIndex";
        private const string PropVisibleWidth = "visibleWidth";
        private const string PropSortIndex = "sortIndex";
        private const string PropSortMode = "sortMode";
        private const string PropSortOrder = "sortOrder";

        private bool visible_;
        private int visibleIndex_;
        private int visibleWidth_;
        private int sortIndex_;
        private int sortMode_;
        private int sortOrder_;
    }
}
