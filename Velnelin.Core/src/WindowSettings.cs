using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin.Core {
	/// <summary>
	/// Used to manage and store the main window settings.
	/// </summary>
	public sealed class WindowSettings : IPropertySerializable {
		/// <summary>
		/// Default used when nothing is stored: a 1024x768 normal window at the origin with no last
		/// channel or folder.
		/// </summary>
		public static readonly WindowSettings Default = new WindowSettings(
			new Point( 0, 0 ),
			new Size( 1024, 768 ),
			FormWindowState.Normal,
			Guid.Empty,
			Guid.Empty );

		/// <summary>
		/// These keys name the stored properties; renaming them breaks reading settings that were
		/// already saved.
		/// </summary>
		private const string PropDesktopLocation	= "desktopLocation";
		private const string PropSize				= "size";
		private const string PropWindowState		= "windowState";
		private const string PropLastChannelId		= "lastChannelId";
		private const string PropLastFolderId		= "lastFolderId";

		/// <summary>
		/// Key for the object's settings in the store.
		/// </summary>
		public const string Key		= "Options/UI/MainWindowSettings";

		private Point desktopLocation_;
		private Size size_;
		private FormWindowState windowState_;
		private Guid lastChannelId_;
		private Guid lastFolderId_;

		/// <summary>
		/// Constructs an empty instance.
		/// </summary>
		public WindowSettings() :
			this(
				Point.Empty, 
				Size.Empty, 
				FormWindowState.Maximized, 
				Guid.Empty, 
				Guid.Empty
			) {			
		}

		/// <summary>
		/// Constructs an instance with al the specified properties.
		/// </summary>
		/// <param name="desktopLocation">Desktop location of the main window.</param>
		/// <param name="size">Size of the main window.</param>
		/// <param name="windowState">Window state of the main window.</param>
		/// <param name="lastChannelId">Last channel the user accessed.</param>
		/// <param name="lastFolderId">Last folder the user accessed.</param>
		public WindowSettings(
				Point desktopLocation,
				Size size,
				FormWindowState windowState,
				Guid lastChannelId,
				Guid lastFolderId ) {
			desktopLocation_ = desktopLocation;
			size_ = size;
			windowState_ = windowState;
			lastChannelId_ = lastChannelId;
			lastFolderId_ = lastFolderId;
		}

		/// <summary>
		/// Applies the settings to the Form.
		/// </summary>
		/// <param name="form">Form to apply the settings to.</param>
		/// <param name="firstTime">True if this is the first time the Form is being processed, false otherwise.</param>
		public void ApplyTo( Form form, bool firstTime ) {
			// Size is set before the state, so a normal-state window gets the saved bounds.
			form.Size = size_;
			form.WindowState = windowState_;

			// On the first run the saved location is ignored and the form is centred on screen
			// instead.
			if ( ! firstTime ) {
				form.DesktopLocation = desktopLocation_;
			}
			else {
				form.StartPosition = FormStartPosition.CenterScreen;
			}
		}

		/// <summary>
		/// Retrieves the settings from the Form.
		/// </summary>
		/// <param name="form">Form to retrieve the settings from.</param>
		public void RetrieveFrom( Form form ) {
			// A minimized form is not recorded, so the next start never opens minimized.
			if ( form.WindowState == FormWindowState.Minimized )
				return;

			windowState_ = form.WindowState;

			// When maximized, only the state is kept; the last normal location and size stay as
			// they were, so restoring from maximized returns to them.
			if ( windowState_ == FormWindowState.Maximized )
				return;

			desktopLocation_ = form.DesktopLocation;
			size_ = form.Size;
		}

		/// <summary>
		/// Gets or sets the desktop location of the main window.
		/// </summary>
		public Point DesktopLocation {
			get { return desktopLocation_; }
			set { desktopLocation_ = value; }
		}

		/// <summary>
		/// Gets or sets the size of the main window.
		/// </summary>
		public Size Size {
			get { return size_; }
			set { size_ = value; }
		}

		/// <summary>
		/// Gets or sets the window state of the main window.
		/// </summary>
		public FormWindowState WindowState {
			get { return windowState_; }
			set { windowState_ = value; }
		}

		/// <summary>
		/// Gets or sets the ID of the last channel the user accessed.
		/// </summary>
		public Guid LastChannelId {
			get { return lastChannelId_; }
			set { lastChannelId_ = value; }
		}

		/// <summary>
		/// Gets or sets the ID of the last folder the user accessed.
		/// </summary>
		public Guid LastFolderId {
			get { return lastFolderId_; }
			set { lastFolderId_ = value; }
		}

		/// <summary>
		/// Every key must be present; a missing key or a value of another type throws.
		/// </summary>
		public void Deserialize( IPropertyCollection collection ) {
			desktopLocation_ = (Point) collection[PropDesktopLocation].Values[0];
			size_ = (Size) collection[PropSize].Values[0];
			// The state is stored as an int and cast back here.
			windowState_ = (FormWindowState) (int) collection[PropWindowState].Values[0];
			lastChannelId_ = Utility.StringToId( (string) collection[PropLastChannelId].Values[0] );
			lastFolderId_ = Utility.StringToId( (string) collection[PropLastFolderId].Values[0] );
		}

		/// <summary>
		/// Writes the same keys Deserialize reads, with ids turned into strings.
		/// </summary>
		public IPropertyCollection Serialize() {
			return new PropertyCollection {
				new Property( PropDesktopLocation,	desktopLocation_ ),
				new Property( PropSize,				size_ ),
				new Property( PropWindowState,		(int) windowState_ ),
				new Property( PropLastChannelId,	Utility.IdToString( lastChannelId_ ) ),
				new Property( PropLastFolderId,		Utility.IdToString( lastFolderId_ ) )
			};
		}
	}
}
