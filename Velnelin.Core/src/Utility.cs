using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using DevExpress.XtraEditors;

using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;

namespace Velnelin.Core
{
	/// <summary>
    /// This class contains useful utility routines to be 
    /// used throughout the code.
	/// </summary>
	public sealed class Utility
	{
		internal static T CreateComponent<T>(string typeName, bool enabled, string configurationFilePath)
		{
			typeName = NotNull(typeName, "typeName");

			if (!enabled)
				return default(T);

			// This throws if the type cannot be loaded. The type must have a public parameterless
			// constructor.
			Type type = Type.GetType(typeName, true, false);
			object obj = Activator.CreateInstance(type, false);

			if (!typeof(T).IsAssignableFrom(obj.GetType()))
				throw new ArgumentException(string.Format("Type {0} does not implement {1}", type.FullName,  typeof(T).FullName));

			IConfigurable configurable = obj as IConfigurable;
			if (configurable != null)
			{
				object visitor = null;
				// A null path still calls Configure, with a null argument.
				if (configurationFilePath != null)
				{
					XmlDocument configFile = new XmlDocument();
					configFile.Load(configurationFilePath);
					// because we need to first get <settings> element from the Engine's default configuration file
					XmlNode settings = configFile.DocumentElement.SelectSingleNode("settings");
					visitor = new XmlConfigurationSectionHandler().Create(null, null, settings);
				}
				configurable.Configure(visitor);
			}

			return (T)obj;
		}

		#region Contracts routines
		/// <summary>
		/// Throws an ArgumentNullException if name is null.
		/// </summary>
		public static void EnsureNotNull(object obj, string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
            
			if (obj == null)
				throw new ArgumentNullException(name);
		}

		/// <summary>
		/// Returns the obj if != null or throws an ArgumentNullException(name) otherwise.
		/// </summary>
		public static T NotNull<T>(T t, string name) where T : class
		{
			EnsureNotNull(t, name);
			return t;
		}

		/// <summary>
		/// Ensures that the type of obj is castable to T, or throws an ArgumentException 
		/// otherwise.
		/// </summary>
		public static void EnsureConvertible<T>(object obj, string name)
		{
			EnsureNotNull(obj, name);
			EnsureConvertibleType<T>(obj.GetType(), name);
		}

		/// <summary>
		/// Ensures that a value of type 'type' is convertible to T or throws an ArgumentException 
		/// otherwise.
		/// </summary>
		public static void EnsureConvertibleType<T>(Type type, string name)
		{
			EnsureNotNull(type, name);

			if (typeof(T).IsAssignableFrom(type) == false)
				throw new ArgumentException(string.Format("{0} (of type {1}) cannot be converted to type {2}", name, type.FullName, typeof(T).FullName));
		}

		/// <summary>
		/// Ensures that the type of obj is NOT castable to T, or throws an ArgumentException 
		/// otherwise.
		/// </summary>
		public static void EnsureNotConvertible<T>(object obj, string name)
		{
			EnsureNotNull(obj, name);

			if (obj is T)
				throw new ArgumentException(string.Format("{0} (of type {1}) should not be convertible to type {2}", name, obj.GetType().FullName, typeof(T).FullName));
		}
		#endregion

		#region Enumerable utilities
		internal static IEnumerator<D> CreateBaseToDerivedEnumerator<B, D>(System.Collections.Generic.IEnumerable<B> source)
		{
			foreach (B item in source)
				yield return (D)(object)item;
		}

		internal static IEnumerator<B> CreateDerivedToBaseEnumerator<D, B>(IEnumerable<D> source) where D : B
		{
			foreach (D item in source)
				yield return (B)item;
		}

		public static IEnumerable<T> Enumerate<T>(IEnumerable<T> source)
		{
			return source;
		}

		// Data item collections enumerate both their own items and IDataItem, so the generic
		// overload cannot infer T for them; these name the item type.
		public static IEnumerable<IMessage> Enumerate(IMessageCollection source)
		{
			return source;
		}

		public static IEnumerable<IFolder> Enumerate(IFolderCollection source)
		{
			return source;
		}

		public static IEnumerable<IDocument> Enumerate(IDocumentCollection source)
		{
			return source;
		}

		public static IEnumerable<IDataLink> Enumerate(IDataLinkCollection source)
		{
			return source;
		}

		public static IEnumerable<IUser> Enumerate(IUserCollection source)
		{
			return source;
		}

		public static IEnumerable<Contacts.IContact> Enumerate(Contacts.IContactCollection source)
		{
			return source;
		}
		#endregion

		#region Id creation routines

		public static string IdToString(Guid id)
		{
			return id.ToString("B");
		}

		public static string IdToLinkId(Guid id)
		{
			return id.ToString("N");
		}

        public static Guid StringToId(string id)
        {
            EnsureNotNull(id, "id");

			return new Guid(id);
        }

		public static Guid NewId()
		{
			return Guid.NewGuid();
		}

		public static string NewIdString()
		{
            return IdToString(NewId());
        }

		public static Type GetMostDerivedInterfaceType(Type type, Type baseInterfaceType)
		{
			EnsureNotNull(type, "type");
			EnsureNotNull(baseInterfaceType, "baseInterfaceType");
			
			List<Type> interfaces = new List<Type>();			
			interfaces.AddRange(type.GetInterfaces());
			if (type.IsInterface)
				interfaces.Add(type);
			
			// the GetInterfaces() method returns most base interfaces first - see Remarks section in MSDN: http://msdn2.microsoft.com/en-us/library/system.type.getinterfaces.aspx			
			for (int i = interfaces.Count - 1; i >= 0; i--)
			{
				Type t = interfaces[i];
				if (baseInterfaceType.IsAssignableFrom(t))
					return t;
			}

			return null;
		}
        #endregion

		/// <summary>
		/// Gets the build tag of the current program - must not throw an exception - see 
		/// BugTracker classes for more detail
		/// </summary>
		public static BuildTagAttribute GetBuildInfo()
		{
			// The result is cached after the first call, including the fallback tag, so a failed
			// lookup is not retried.
			if (cachedBuildInfo_ != null)
				return cachedBuildInfo_;

			BuildTagAttribute defaultTag = new BuildTagAttribute(new Version(0, 1), 
				"<Error occurred while extracting build information>");

			log4net.ILog log = null;
			try
			{
				log = log4net.LogManager.GetLogger(typeof(Utility));
			}
			catch (Exception)
			{
				// yes, this can happen
			}

			// because we need to make sure we don't throw an exceptions even in freaky cases
			try
			{
				// GetEntryAssembly returns null when called from unmanaged hosts; the catch below
				// covers the resulting exception.
				Assembly entryAssembly = Assembly.GetEntryAssembly();
				object[] buildTags = entryAssembly.GetCustomAttributes(typeof(BuildTagAttribute), false);

				if (buildTags == null || buildTags.Length == 0)
				{
					if (log != null)
						log.ErrorFormat("BuildTagAttribute not applied to the entry assembly!");
				}
				else
				{
					defaultTag = (BuildTagAttribute)buildTags[0];
				}
			}
			catch (Exception x)
			{
				try
				{
					if (log != null)
						log.ErrorFormat("Error occurred while trying to extract the BuildTagAttribute:\n\n{0}\n", x.ToString());
				}
				catch (Exception)
				{
					// yes, this can happen
				}
			}

			cachedBuildInfo_ = defaultTag;
			return defaultTag;
		}

		/// <summary>Encodes an image to a string.</summary>
		/// <param name="image">The image to encode.</param>
		/// <param name="format">The format to use for encoding.</param>
		/// <returns>The encoded image as a string or null on error.</returns>
		public static string ImageToString(Image image, ImageFormat format)
		{
			if (image == null)
				return null;

			MemoryStream memoryStream = new MemoryStream();
			try
			{
				image.Save(memoryStream, format);				
				//Convert:
				return Convert.ToBase64String(memoryStream.ToArray(), Base64FormattingOptions.None);
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
			}
			return null;
		}

		/// <summary>Encodes an image to a string using a PNG image format.</summary>
		/// <param name="image">The image to encode.</param>
		/// <returns>The encoded image as a string or null on error.</returns>
		public static string ImageToString(Image image)
		{
			return ImageToString(image, ImageFormat.Png);
		}

		/// <summary>Encodes an image to a string using a GIF image format.</summary>
		/// <param name="image">The image to encode.</param>
		/// <returns>The encoded image as a string or null on error.</returns>		
		public static string ImageGifToString(Image image)
		{
			return ImageToString(image, ImageFormat.Gif);
		}

		/// <summary>Encodes an image to a string using a JPEG image format.</summary>
		/// <param name="image">The image to encode.</param>
		/// <returns>The encoded image as a string or null on error.</returns>		
		public static string ImageJpgToString(Image image)
		{
			return ImageToString(image, ImageFormat.Jpeg);
		}
		/// <summary>Decodes image from a string.</summary>
		/// <param name="source">The string to decode image from.</param>
		/// <returns>The decoded image or null on error.</returns>
		public static Image StringToImage(string source)
		{
			if (source == null)
				return null;

			try
			{
				byte[] bytes = Convert.FromBase64String(source);
				MemoryStream memoryStream = new MemoryStream(bytes);
				return Image.FromStream(memoryStream);
			}
			catch (Exception x)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", x.ToString());
				return null;
			}
		}

		/// <summary>Extracts an embedded stream resource.</summary>
		/// <param name="fileName">The name (and optionally the path) of the file to retrieve.</param>
		/// <returns>The requested stream resource.</returns>
		public static Stream GetEmbeddedStream(string fileName)
		{
			EnsureNotNull(fileName, "fileName");
			Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
			string applicationName = assembly.GetName().Name;
			// The resource is looked up in the entry assembly, not this library, under "<entry
			// assembly name>.Resources.<fileName>".
			string fullName = string.Format("{0}.Resources.{1}", applicationName, fileName);
			Stream stream = assembly.GetManifestResourceStream(fullName);
			// A host that is not the program (a test runner) gives no entry assembly holding it; then
			// the first loaded assembly holding "<its name>.Resources.<fileName>" serves.
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (stream == null && !loaded.IsDynamic)
					stream = loaded.GetManifestResourceStream(string.Format("{0}.Resources.{1}", loaded.GetName().Name, fileName));
			}
			if (stream == null)
				throw new ArgumentException(string.Format("Embedded resource {0} not found in assembly {1}", fullName, applicationName), "fileName");
			return stream;
		}

		/// <summary>Extracts an embedded stream resource.</summary>
		/// <param name="fileName">The name (and optionally the path) of the file to retrieve.</param>
		/// <returns>The requested stream resource.</returns>
		public static string GetEmbeddedString(string fileName)
		{
			using (StreamReader sr = new StreamReader(GetEmbeddedStream(fileName)))
			{
				return sr.ReadToEnd();
			}
		}

        /// <summary>
        /// Gets the embedded EULA.
        /// </summary>
        public static string GetEmebeddedEula()
        {
			return GetEmbeddedString("gsla.html");
        }

		/// <summary>Extracts an embedded image resource.</summary>
		/// <param name="fileName">The name (and optionally the path) of the file to retrieve.</param>
		/// <returns>The requested image resource.</returns>
		public static Image GetEmbeddedImage(string fileName)
		{
			EnsureNotNull(fileName, "fileName");
			// *** Load the image from a manifest resource, in the source't app root: ***
			string fullName = string.Format("Images.{0}", fileName);
			return Image.FromStream(GetEmbeddedStream(fullName));
		}


		/// <summary>Creates a thumbnail image.</summary>
		/// <param name="image">The source image.</param>
		/// <param name="size">The size of the thumbnail.</param>
		/// <returns>Returns the thumbnail.</returns>
		public static Image GetThumbnailImage(Image image, Size size)
		{
			EnsureNotNull(image, "image");
			// The abort callback is only required by the signature; the always-true delegate is
			// passed so the call compiles.
			Image imageThumbnail = image.GetThumbnailImage(size.Width, size.Height, delegate() { return true; }, IntPtr.Zero);
			return imageThumbnail;
		}

		/// <summary>
		/// Converts collection to an array.
		/// </summary>
		public static T[] ToArray<T>(ICollection collection)
		{
			EnsureNotNull(collection, "collection");

			T[] array = new T[collection.Count];
			collection.CopyTo(array, 0);
			return array;
		}

		/// <summary>
		/// Converts collection to an array.
		/// </summary>
		public static T[] ToArray<T>(System.Collections.Generic.ICollection<T> collection)
		{
			EnsureNotNull(collection, "collection");

			T[] array = new T[collection.Count];
			collection.CopyTo(array, 0);
			return array;
		}

		/// <summary>
		/// Converts collection to an array and reverses the elements order.
		/// </summary>
		public static T[] ToReversedArray<T>(ICollection collection)
		{
			T[] array = ToArray<T>(collection);
			Array.Reverse(array);
			return array;
		}

		/// <summary>
		/// Converts collection to an array and reverses the elements order.
		/// </summary>
		public static T[] ToReversedArray<T>(System.Collections.Generic.ICollection<T> collection)
		{
			T[] array = ToArray<T>(collection);
			Array.Reverse(array);
			return array;
		}

		#region Conversion routines
		/// <summary>
		/// Converts a string to a byte array.
		/// </summary>
		public static byte[] StringToBytes(string text)
		{
			EnsureNotNull(text, "text");
			return Encoding.UTF8.GetBytes(text);
		}

		/// <summary>
		/// Converts a byte array to a string.
		/// </summary>
		public static string StringFromBytes(byte[] data)
		{
			EnsureNotNull(data, "data");
			return Encoding.UTF8.GetString(data);
		}

		/// <summary>
		/// The format to use when string formatting sortable DateTimes.
		/// </summary>
		private const string RoundTripDateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffffff";

		/// <summary>
		/// Converts a DateTime to a sortable string representation.
		/// </summary>
		public static string DateTimeToString(DateTime dateTime)
		{
			return dateTime.ToString(RoundTripDateTimeFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a string in sortable DateTime format to a DateTime.  If the conversation fails
		/// it will raise a runtime exception.
		/// </summary>
		public static DateTime DateTimeFromString(string dateTime)
		{
			return DateTime.ParseExact(dateTime, RoundTripDateTimeFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a number to a string representing that number. It uses invariant culture.
		/// </summary>
		public static string NumberToString(int number)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a string representation of number to a number. It uses invariant culture.
		/// </summary>
		public static int NumberFromString(string str)
		{
			return int.Parse(str, CultureInfo.InvariantCulture);
		}

		public static string DoubleToString(double number)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		public static double DoubleFromString(string str)
		{
			return double.Parse(str, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a boolean to a string representing that boolean.
		/// </summary>
		public static string BoolToString(bool value)
		{
			if (value)
				return bool.TrueString;

			return bool.FalseString;
		}

		/// <summary>
		/// Converts a string representation of a boolean to a boolean.
		/// </summary>
		public static bool BoolFromString(string str)
		{
			// The comparison is exact and case-sensitive, so "true", "TRUE", null and anything
			// else all give false.
			if (str == bool.TrueString)
				return true;

			return false;
		}
		#endregion

		#region Random routines
		/// <summary>
		/// Returns a cryptographically secure random number.
		/// </summary>
		public static int RandomValue()
		{
			// The generator is created lazily with no locking.
			if (rng_ == null)
				rng_ = new RNGCryptoServiceProvider();

			byte[] value = new byte[4];
			// GetBytes fills all four bytes, so the result can be any int value, including
			// negative values.
			rng_.GetBytes(value);
			return BitConverter.ToInt32(value, 0);
		}
		#endregion

		#region UI routines
		/// <summary>
		/// Creates a dialog that will contain the given control.
		/// </summary>
		/// <param name="ui">The control to be contained in the resulting modal window.</param>
		/// <param name="title">The title of the window.</param>
		public static Form CreateDialog(Control ui, string title)
		{
			return Utility.CreateDialog(ui, title, (string)null);
		}

		/// <summary>
		/// Creates a dialog that will contain the given control.
		/// </summary>
		/// <param name="ui">The control to be contained in the resulting (modal) window.</param>
		/// <param name="title">The title of the window.</param>
		/// <param name="preferredButtonCaption">If not null this caption will be displayed on the accept button.</param>
		public static Form CreateDialog(Control ui, string title, string preferredButtonCaption)
		{
			return Utility.CreateDialog(ui, title, WindowFlags.None, preferredButtonCaption);
		}

		/// <summary>
		/// Creates a dialog that will contain the given control.
		/// </summary>
		/// <param name="ui">The control to be contained in the resulting (modal) window.</param>
		/// <param name="title">The title of the window.</param>
		/// <param name="extraFlags">Extra styling flags for the window.</param>
		public static Form CreateDialog(Control ui, string title, WindowFlags extraFlags)
		{
			return Utility.CreateDialog(ui, title, extraFlags, null);
		}

		/// <summary>
		/// Creates a dialog that will contain the given control.
		/// </summary>
		/// <param name="ui">The control to be contained in the resulting (modal) window.</param>
		/// <param name="title">The title of the window.</param>
		/// <param name="extraFlags">Extra styling flags for the window.</param>
		/// <param name="preferredButtonCaption">If not null this caption will be displayed on the accept button.</param>
		public static Form CreateDialog(Control ui, string title, WindowFlags extraFlags, string preferredButtonCaption)
		{
			Form form = Utility.CreateForm(ui, 
				preferredButtonCaption, 
				WindowFlags.CenterParent | WindowFlags.ControlBox | WindowFlags.SetTitle | extraFlags, 
				new object[] { title });
			return form;
		}
		
		/// <summary>
		/// Creates a generic form that will contain the given control.
		/// </summary>
		/// <param name="ui">The control to be contained in the resulting (modal) window.</param>
		/// <param name="preferredButtonTitle">If not null this caption will be displayed on the accept button.</param>
		public static XtraForm CreateForm(Control ui, string preferredButtonTitle, WindowFlags flags, params object[] args)
		{
			EnsureNotNull
				(ui, "ui");

			XtraForm form = new XtraForm();
            form.Icon = new Icon(Utility.GetEmbeddedStream("Images.velnelin.ico"));

			// this must come first thing, otherwise we end up overwriting the minimum size after we set it
			Size minimumSize = ui.MinimumSize;
			Size desiredSize = ui.Size;
			// The control's own size is used when either dimension exceeds its minimum; only when
			// both are at or below the minimum is the minimum used. For example, a size of 300x100
			// with a minimum of 200x150 keeps 300x100.
			form.ClientSize = 
				desiredSize.Width > minimumSize.Width || desiredSize.Height > minimumSize.Height
				? desiredSize
				: minimumSize;

			form.Tag = ui;

			if ((flags & WindowFlags.CenterParent) != 0)
				form.StartPosition = FormStartPosition.CenterParent;

			if ((flags & WindowFlags.Resizeable) == 0)
			{
				form.SizeGripStyle = SizeGripStyle.Hide;

				if (ui.MinimumSize.IsEmpty == false)
					form.MinimumSize = form.MaximumSize = ui.MinimumSize + form.Size - ui.Size;
				else
					form.MinimumSize = form.MaximumSize = form.Size;
			}
			else
			{
				form.SizeGripStyle = SizeGripStyle.Show;
			}

			form.ShowInTaskbar = (flags & WindowFlags.ShowInTaskBar) != 0;

			// don't show close button, minmax buttons etc.
			form.ControlBox = (flags & WindowFlags.ControlBox) != 0;
			form.MinimizeBox = (flags & WindowFlags.MinimizeButton) != 0;
			form.MaximizeBox = (flags & WindowFlags.MaximizeButton) != 0;

			form.Text = string.Empty;

			if ((flags & WindowFlags.SetTitle) != 0)
			{
				// SetTitle requires args[0] to be a string; a null title also fails this test and
				// throws.
				if (args == null || args.Length == 0 || args[0] is string == false)
					throw new InvalidOperationException();

				string title = args[0] as string;

				// set the title on the window
				form.Text = title;
			}

			ui.Dock = DockStyle.Fill;
			form.Controls.Add(ui);

			SetFormButtons(ui, form, preferredButtonTitle);

            // The closing hook is only attached when the hosted control can veto closing; the
            // control is found again through form.Tag.
            if (ui is IInteractiveControl)
                form.FormClosing += new FormClosingEventHandler(OnFormClosing);

			return form;
		}

		static void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			Form form = sender as Form;
			if (form != null)
			{
                IInteractiveControl ui = form.Tag as IInteractiveControl;                
                if (ui != null)
                {
					// request cancel?
					if (e.CloseReason == CloseReason.UserClosing ||
						e.CloseReason == CloseReason.None)
					{
						// extra checks
						if (form.DialogResult == DialogResult.OK && !ui.CanClose())
						{							
							// cancel close
							e.Cancel = true;
							return;
						}
					}
                }

				// remove the tag so the event handler is not called again (this happens when user has entered
				// inalid value and goes back in to close again)				
				form.Tag = null;
				form.FormClosing -= new FormClosingEventHandler(OnFormClosing);	
            }
		}

		static void SetFormButtons(Control control, Form form, string preferredButtonTitle)
		{
			bool setOk = false;
			bool setCancel = false;

			SetFormButtons(control, form, preferredButtonTitle, ref setOk, ref setCancel);
		}

		/// <summary>
		/// The search goes breadth-first: the direct children of each level are scanned for buttons
		/// before any deeper level. The first OK button and the first Cancel button found win, and
		/// the ref flags carry that across recursion so later matches are ignored.
		/// </summary>
		static void SetFormButtons(Control control, Form form, string preferredButtonTitle, ref bool setOk, ref bool setCancel)
		{
            // find any and all button controls
            foreach (Control childControl in control.Controls)
            {
                IButtonControl buttonControl = childControl as IButtonControl;
                if (buttonControl != null)
                {
                    ButtonBase button = buttonControl as ButtonBase;
                    BaseButton dxButton = buttonControl as BaseButton;

					if (setOk == false && buttonControl.DialogResult == DialogResult.OK)
					{
						// some buttons require explicit setting of title - e.g. rules
						if (preferredButtonTitle != null)
						{
							if (button != null)
								button.Text = preferredButtonTitle;
							else if (dxButton != null)
								((Control)dxButton).Text = preferredButtonTitle;
						}

						form.AcceptButton = buttonControl;
						setOk = true;
					}
					else if (setCancel == false && buttonControl.DialogResult == DialogResult.Cancel)
					{
						form.CancelButton = buttonControl;
						setCancel = true;
					}

					if (setOk && setCancel)
						return;
                }
            }

			// now, look into any child controls
			foreach (Control childControl in control.Controls)
				SetFormButtons(childControl, form, preferredButtonTitle, ref setOk, ref setCancel);
		}

		public static void NotImplemented()
		{
			Utility.NotImplemented(null, null);
		}

		public static void NotImplemented(IWin32Window owner)
		{
			Utility.NotImplemented(owner, null);
		}

		public static void NotImplemented(string message)
		{
			Utility.NotImplemented(null, message);
		}

		public static void NotImplemented(IWin32Window owner, string feature)
		{
			if (feature == null)
				feature = "Feature";

			string message = string.Format("{0} has not been implemented yet.\r\n\r\nPlease, have patience.", feature);

			XtraMessageBox.Show(
				owner, 
				message, 
				"Velnelin - feature not implemented", 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Information);
		}

		#endregion

		#region Misc routines
		/// <summary>
		/// Performs an inline swap of data.		
		/// </summary>
		public static void Swap<T>(ref T left, ref T right)
		{
			T c = left;
			left = right;
			right = c;
		}

		/// <summary>
		/// Splits an input into multiple parts, each part being separated from the others by
		/// a quote and a delimiter character.
		/// </summary>
		/// <param name="s">The string to be split.</param>
		/// <param name="quote">
		/// The quote character. A quote character can be escaped by passing a backslash char,
		/// but only inside an already escaped string. Outside a quote a char will be escaped by
		/// simply ignoring it.
		/// </param>
		/// <param name="delimiter">
		/// The delimiter character.
		/// </param>
		/// <param name="skipEmpty">True if empty entries (consisting only of quotes and delimiters) should be skipped.</param>
		public static string[] SplitQuotedString(string s, char quote, char delimiter, bool skipEmpty, bool trimParts)
		{
			if (s == null || s.Length == 0)
				return new string[0];

			bool foundEscapes = false;
			List<string> values = new List<string>();
			StringBuilder builder = new StringBuilder();
			bool quoted = false;

			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];

				// quote?
				if (c == quote)
				{
					// escaped quote inside quoted text?
					if (quoted && i > 0 && s[i - 1] == '\\')
					{
						builder.Append(c);
					}
					else
					{
						// quotes are always included
						builder.Append(c);

						// Quote characters are kept in the output parts; only the quoted state
						// changes.
						quoted = !quoted;
					}
				}
				// delimiter
				else if (c == delimiter)
				{
					if (quoted)
					{
						builder.Append(c);
					}
					else
					{
						// only append the item if not empty
						if (!skipEmpty || builder.Length > 0)
						{
							string s1 = builder.ToString();

							// trim it if there were any escapes or if this was an already quoted string,
							// because the user might put a quote on a left or right side with spaces next to it
							if (trimParts && foundEscapes)
								s1 = s1.Trim();

							// avoid adding empty entries again because trimming can produce empty entries
							if (!skipEmpty || s1.Length > 0)
								values.Add(s1);
						}
						builder.Length = 0;
						foundEscapes = false;
					}
				}
				else if (Char.IsWhiteSpace(c))
				{
					// we must add put the space because it could be inside quoted area
					builder.Append(c);
					// but
					foundEscapes = true;
				}
				else
				{
					builder.Append(c);
				}
			}

			// A trailing delimiter leaves the builder empty, so no final empty entry is added even
			// when skipEmpty is false. For example, "a," gives only "a".
			if (builder.Length > 0)
			{
				string s1 = builder.ToString();
				if (trimParts && foundEscapes)
					s1 = s1.Trim();

				// avoid adding empty entries again because trimming can produce empty entries
				if (!skipEmpty || s1.Length > 0)
					values.Add(s1);
			}
			return values.ToArray();
		}

        /// <summary>Gets the "Name (Description)" caption string.</summary>
		/// <param name="name">The name of the contact.</param>
		/// <param name="description">The description of the contact.</param>
		/// <param name="defaultValue">A value to use if neither name nor description are available.</param>
		/// <returns>Name (Description)</returns>
		public static string GetCaption(string name, string description, string defaultValue)
		{
			string value = defaultValue;

			if (name != null && name.Length > 0 && description != null && description.Length > 0 && name != description)
			{
				value = string.Format("{0} - {1}", name, description);
			}
			else if (name != null && name.Length > 0)
			{
				value = name;
			}
			else if (description != null && description.Length > 0)
			{
				value = description;
			}

			return value;
		}

		public static string GetCleanFriendlyName(IMessageRecipient recipient)
		{
			string s = GetFriendlyName(recipient);
			return s.Replace("\"", "");
		}

		/// <summary>
		/// Gets a friendly name for a given email recipient.
		/// </summary>
		public static string GetFriendlyName(IMessageRecipient recipient)
		{
			if (recipient == null)
				return "";

			if (recipient.Name != null && recipient.Name.Length > 0)
			{
				return GetEmailPart(recipient.Name);
			}
			else
			{
				return GetEmailPart(recipient.EmailAddress);
			}
		}

		public static string GetFriendlyNames(IMessageRecipientCollection recipients)
		{
			// supress duplicate names
			Dictionary<string, string> dict = new Dictionary<string, string>();

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < recipients.Count; i++)
			{
				IMessageRecipient recipient = recipients[i];
				string name = GetFriendlyName(recipient);

				string value;
				// Duplicate names are kept once, in order of first appearance. The delimiter is
				// added based on the original index, so a skipped last duplicate leaves a trailing
				// "; " that is removed below.
				if (dict.TryGetValue(name, out value) == false)
				{
					dict.Add(name, null);

					sb.Append(name);
					if (i < recipients.Count - 1)
						sb.Append("; ");
				}

			}

			// remove trailing delimiter
			if (sb.Length >= 2 && sb[sb.Length - 2] == ';')
				sb.Length -= 2;

			return sb.ToString();
		}

		public static string GetCleanFriendlyNames(IMessageRecipientCollection recipients)
		{
			// supress duplicate names
			Dictionary<string, string> dict = new Dictionary<string, string>();

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < recipients.Count; i++)
			{
				IMessageRecipient recipient = recipients[i];
				string name = GetCleanFriendlyName(recipient);

				string value;
				if (dict.TryGetValue(name, out value) == false)
				{
					dict.Add(name, null);

					sb.Append(name);
					if (i < recipients.Count - 1)
						sb.Append("; ");
				}

			}

			// remove trailing delimiter
			if (sb.Length >= 2 && sb[sb.Length - 2] == ';')
				sb.Length -= 2;

			return sb.ToString();
		}

		public static string NormalizeCount(int count)
		{
			// Integer division truncates, so 1,999,999 gives "1M+" and 1,500 gives "1K+". Negative
			// counts always fall through to the plain number.
			int million = count / 1000000;
			if (million > 0)
			{
				return string.Format("{0}M+", million);
			}
			else
			{
				int thousand = count / 1000;
				if (thousand > 0)
				{
					return string.Format("{0}K+", thousand);
				}
				else
				{
					return count.ToString(CultureInfo.InvariantCulture);
				}
			}
		}

        public static string MakeUrl(Guid systemElementId, bool isCategory)
        {
            string type = isCategory ? "category" : "topic";

            IConfigurationManager configManager = ConfigurationManager.Instance;

			string url = string.Format("http://www.portal.example/Viewer/view.php?nid={0}&uid={1}&id={2}&type={3}",
				IdToString(configManager.Identity.Id), IdToString(configManager.CurrentUser.DataId), systemElementId.ToString("D"), type);

            return Uri.EscapeUriString(url);
        }

        public static string MakeUrl(string phrase, bool isCategory)
        {
            EnsureNotNull(phrase, "phrase");
            string type = isCategory ? "category" : "topic";

            IConfigurationManager configManager = ConfigurationManager.Instance;

            string url =
                string.Format("http://www.portal.example/Viewer/view.php?nid={0}&uid={1}&phrase={2}&type={3}",
                Uri.EscapeUriString(IdToString(configManager.Identity.Id)), Uri.EscapeUriString(IdToString(configManager.CurrentUser.DataId)), Uri.EscapeDataString(phrase), type);

            return url;
        }

        public static string MakeUrl(Guid systemElementId, string actualUrl)
        {
            EnsureNotNull(actualUrl, "actualUrl");
            IConfigurationManager configManager = ConfigurationManager.Instance;

            string url = string.Format("http://www.portal.example/Viewer/view.php?nid={0}&uid={1}&id={2}&url={3}",
                Uri.EscapeUriString(IdToString(configManager.Identity.Id)), Uri.EscapeUriString(IdToString(configManager.CurrentUser.DataId)), systemElementId.ToString("D"), Uri.EscapeDataString(actualUrl));

            return url;
        }

        public static string MakeUrl(string phrase, string actualUrl)
        {
            EnsureNotNull(phrase, "phrase");
            EnsureNotNull(actualUrl, "actualUrl");

            IConfigurationManager configManager = ConfigurationManager.Instance;

            string url = string.Format("http://www.portal.example/Viewer/view.php?nid={0}&uid={1}&phrase={2}&url={3}",
                Uri.EscapeUriString(IdToString(configManager.Identity.Id)), Uri.EscapeUriString(IdToString(configManager.CurrentUser.DataId)), Uri.EscapeDataString(phrase), Uri.EscapeDataString(actualUrl));

            return url;
        }

		public static IList<string> GetDraggedFilesNames(DragEventArgs e)
		{
			IList<string> files = null;
			// The effect is reset to None before inspecting the data; callers set it again if they
			// accept the drop. A null return means no file names were present, not an empty list.
			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				Array array = e.Data.GetData(DataFormats.FileDrop) as Array;

				if (array != null && array.Length > 0)
				{
					foreach (object o in array)
					{
						string fullName = o as string;
						if (fullName != null)
						{
							// lazy
							if (files == null)
								files = new List<string>();

							files.Add(fullName);
						}
					}
				}
			}

			return files;
		}

		public static WebScrap GetDraggedWebScrap(DragEventArgs e)
		{
			string href = null;
			string name = null;

			e.Effect = DragDropEffects.None;

			// our native scrap?
			if (e.Data.GetDataPresent(typeof(WebScrap)))
			{
				WebScrap f = e.Data.GetData(typeof(WebScrap)) as WebScrap;
				if (f != null)
					return f;
			}

			// in case we dragged and dropped a link from another application
			// see http://www.codeproject.com/cs/miscctrl/cf_drag_n_drop_htmlrtf.asp

			// try html
			string fmt = "text/html";
			if (e.Data.GetDataPresent(fmt))
			{
				object dataobj = e.Data.GetData(fmt);
				Stream stream = dataobj as Stream;
				
				if (stream != null)
				{
					try
					{
						using (BinaryReader br = new BinaryReader(stream))
						{
							// The stream length is cast to int, so the payload must fit in an int.
							// The bytes are decoded as UTF-16, and any read or parse failure is
							// swallowed by the catch below, which falls through to the next
							// format.
							Byte[] data = br.ReadBytes((int)stream.Length);
							if(data != null)
							{
								string html = Encoding.Unicode.GetString(data);
								// This takes the first quoted value after the first "href", and
								// the text between the next '>' and '<' as the name. Both must be
								// found for the HTML result to be used.
								int index = html.IndexOf("href");
								if (index >= 0)
								{
									index = html.IndexOf("\"", index);
									if (index >= 0)
									{
										int index2 = html.IndexOf("\"", index + 1);
										if (index2 >= 0)
										{
											string link = html.Substring(index + 1, index2 - index - 1);

											index = html.IndexOf(">", index2 + 1);
											if (index >= 0)
											{
												index2 = html.IndexOf("<", index + 1);
												if (index2 >= 0)
												{
													string text = html.Substring(index + 1, index2 - index - 1);

													href = link;
													name = text;
												}
											}
										}
									}
								}
							}
						}
					}
					catch { }
				}
			}

			// just a plain string starting with http, https or ftp?
			if (href == null)
			{
				fmt = "System.String";
				if (e.Data.GetDataPresent(fmt))
				{
					string s = ((string)e.Data.GetData(fmt)).Trim();
					if (s.StartsWith(Uri.UriSchemeHttp) ||
						s.StartsWith(Uri.UriSchemeHttps) ||
						s.StartsWith(Uri.UriSchemeFtp))
					{
						// A multi-line string is read as the URL on the first line and the name on
						// the second; any further lines are ignored.
						string[] parts = s.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
						if (parts.Length > 1)
						{
							href = parts[0];
							name = parts[1];
						}
						else
						{
							href = s;
						}
						
					}
				}
			}

			// Some other web browser?
			if (href == null)
			{
				fmt = "UniformResourceLocator";
				if (e.Data.GetDataPresent(fmt))
				{
					try
					{
						// Passing true to GetData allows an automatic conversion to the requested
						// format.
						using (StreamReader sr = new StreamReader((Stream)e.Data.GetData(fmt, true)))
						{
							string s = sr.ReadToEnd();
							if (s.StartsWith(Uri.UriSchemeHttp) ||
								s.StartsWith(Uri.UriSchemeHttps) ||
								s.StartsWith(Uri.UriSchemeFtp))
							{
								href = s;
							}
						}
					}
					catch { }
				}
			}

			if (href == null)
				return null;

			// MSIE has encoded the HREF with escape sequences
			href = Uri.UnescapeDataString(href);
			href = href.Replace("&amp;", "&");

			Uri uri;
			if (Uri.TryCreate(href, UriKind.Absolute, out uri) == false)
				return null;

			// use the Host if none specified since we are reluctant to extract page title
			// this happens the drag'n'drop  is used in the theme textbox
			if (name == null)
				name = uri.Host;

			return new WebScrap(uri.AbsoluteUri, name);
		}


		public static bool IsOnline()
		{
			NativeMethods.InternetGetConnectedStateFlags description = NativeMethods.InternetGetConnectedStateFlags.INTERNET_CONNECTION_OFFLINE;
			// When the API reports not connected, any interface with status Up counts as online.
			// Loopback and tunnel interfaces are skipped in that check.
			bool online;
			try
			{
				online = NativeMethods.InternetGetConnectedState(out description, 0);
			}
			catch (DllNotFoundException)
			{
				// No wininet (Mono on Linux): the machine counts as connected.
				return true;
			}

			// API error? (returns FALSE if Catalyst running etc.)
			if (!online)
			{
				foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
				{
					// good enough?
					if (n.OperationalStatus == OperationalStatus.Up &&
						n.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
						n.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
						return true;
				}

				// no need to worry about dialup or broadband
				return false;
			}

			// When the API succeeds, the connection counts as online unless the OFFLINE flag is
			// set.
			return (description & NativeMethods.InternetGetConnectedStateFlags.INTERNET_CONNECTION_OFFLINE) == 0;
		}

		public static ColumnInfos LoadColumns(string key)
		{
			IPropertyCollection col = UserDefinedSettings.Load(key);
			// Null means nothing was stored under this key; callers must supply defaults.
			if (col == null || col.Count == 0)
				return null;

			ColumnInfos infos = new ColumnInfos();
			infos.Deserialize(col);

			return infos;
		}

		public static void SaveColumns(string key, ColumnInfos infos)
		{
			IPropertyCollection col = infos.Serialize();
			UserDefinedSettings.Save(key, col);
		}

		public static ConfirmationSetting LoadConfo(string key)
		{
			IPropertyCollection col = UserDefinedSettings.Load(key);
			if (col == null || col.Count == 0)
				return null;

			ConfirmationSetting setting = new ConfirmationSetting();
			setting.Deserialize(col);

			return setting;
		}

		public static void SaveConfo(string key, ConfirmationSetting setting)
		{
			IPropertyCollection col = setting.Serialize();
			UserDefinedSettings.Save(key, col);
		}

		public static WindowSettings MainWindowSettings
		{
			get
			{
				IPropertyCollection col = UserDefinedSettings.Load("Options/UI/MainWindowSettings");
				if (col == null || col.Count == 0)
					return null;

				WindowSettings settings = new WindowSettings();
				settings.Deserialize(col);

				return settings;
			}
			set
			{
				// Assigning null throws a NullReferenceException here.
				IPropertyCollection col = value.Serialize();
				UserDefinedSettings.Save("Options/UI/MainWindowSettings", col);
			}
		}

		private static IUserDefinedDataProvider UserDefinedSettings
		{
			get
			{
				// The settings provider is looked up again on every access, so the plugin context
				// must already be set up before any load or save.
				IConfigurationManager configurationManager = ConfigurationManager.Instance;
				IPluginContext pluginContext = configurationManager.PluginContext;
				return pluginContext.GetPlugin<IUserDefinedDataProvider>();
			}
		}

		/// <summary>
		/// Only single quotes are stripped; double quotes are removed separately by
		/// GetCleanFriendlyName.
		/// </summary>
		static string GetEmailPart(string s)
		{
			if (s == null)
				return string.Empty;

			return s.Replace("'", "");
		}

		/// <summary>
		/// Determines if any word in text starts with pattern. Word separators are spaces and tabs.
		/// </summary>
		public static bool AnyWordStartsWithCaseInsensitive(string text, string pattern)
		{
			if (text == null || text.Length == 0)
				return false;

			if (pattern == null || pattern.Length == 0)
				return false;

			// Tabs and spaces are the only separators, so punctuation stays attached to words.
			string[] words = text.Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);

			if (words.Length == 0)
				return false;

			// The match uses the current culture, so results can vary by locale.
			foreach (string w in words)
				if (w.StartsWith(pattern, StringComparison.CurrentCultureIgnoreCase))
					return true;

			return false;
		}

		/// <summary>
		/// Template sections represent parts of the output that a script can build and are delimited in templates
		/// by {section name}.
		/// 
		/// Example: 
		/// 
		/// $table
		///		<table>
		///			<tr>{row of markup}</tr>
		///		</table>
		/// $/table
		/// </summary>
		public static string TemplateSection(string text, string sectionName)
		{
			if (text == null || sectionName == null)
				return null;

			string header = string.Format("<!--${0}-->", sectionName);
			string footer = string.Format("<!--$/{0}-->", sectionName);

			int start = text.IndexOf(header);
			if (start < 0)
				return null;

			start += header.Length;

			int end = text.IndexOf(footer, start);
			if (end < 0)
				return null;

			// The footer search starts at the first content character, so end - 1 is the last
			// content character; an empty section gives end == start - 1 and is rejected by the
			// next check, so an empty section yields null rather than an empty string.
			end--;

			if (end < start)
				return null;

			// Given the check above, end - start + 1 is at least 1 here, so this branch cannot be
			// taken.
			if (end - start + 1 < 0)
				return null;

			return text.Substring(start, end - start + 1);
		}

		public static string ReplaceTemplateSection(string text, string sectionName, string replacement)
		{
			string header = string.Format("<!--${0}-->", sectionName);
			string footer = string.Format("<!--$/{0}-->", sectionName);

			int start = text.IndexOf(header);
			// No null or not-found checks are made: if the header or footer is absent, IndexOf
			// returns -1 and the Substring calls below throw. Callers must know both markers are
			// present, for example by calling TemplateSection first.
			int end = text.IndexOf(footer, start);

			// The replacement covers both markers and the content between them. For a header at
			// index 10 and a footer "<!--$/t-->" at index 30, the text from 10 to 39 is replaced.
			end += footer.Length;

			return text.Substring(0, start) + replacement + text.Substring(end);
		}

		public static string ReplaceInlineTemplateSection(string text, string sectionName, string replacement)
		{
			string header = string.Format("${0}", sectionName);
			// Only the first occurrence is replaced. A prefix match also counts, so "$row" matches
			// inside "$rows". If the marker is absent, start is -1 and Substring throws.
			int start = text.IndexOf(header);
			int end = start + header.Length;
			// Reuses the first occurrence from above, so text beyond the first marker is kept
			// unchanged.
			return text.Substring(0, start) + replacement + text.Substring(end);
		}

		#endregion

		#region winapi

		public static void DisableCloseMenuAndButton(Form form)
		{
			// Greys out Close in the system menu, which also disables the title-bar X button. This
			// needs the window handle, so the form's handle is created if it does not exist yet.
			EnableMenuItem(GetSystemMenu(form.Handle, false), SC_CLOSE, MF_GRAYED);
		}

		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll")]
		private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

		private const uint MF_BYCOMMAND = (uint)0x00000000;
		private const uint MF_GRAYED = (uint)0x00000001;
		private const uint SC_CLOSE = (uint)0x0000F060;
		
		#endregion

		public const int KiloByte = 1024;
		public const int MegaByte = KiloByte * KiloByte;
		private const string tutorialLink = "http://www.portal.example/Velnelin V_1.0 Tutorial/Velnelin V_1.0 Tutorial.html";
		public static string TutorialLink
		{
			get { return tutorialLink; }
		}

		private struct NativeMethods
		{
			[DllImport("wininet.dll", SetLastError = true)]
			public static extern bool InternetGetConnectedState(out InternetGetConnectedStateFlags Description, Int32 ReservedValue);

			[Flags]
			public enum InternetGetConnectedStateFlags : int
			{
				INTERNET_CONNECTION_MODEM = 0x1,
				INTERNET_CONNECTION_LAN = 0x2,
				INTERNET_CONNECTION_PROXY = 0x4,
				INTERNET_CONNECTION_RAS_INSTALLED = 0x10,
				INTERNET_CONNECTION_OFFLINE = 0x20,
				INTERNET_CONNECTION_CONFIGURED = 0x40,
			}
		}

		private static BuildTagAttribute cachedBuildInfo_;

		/// <summary>
		/// The rng object.
		/// </summary>
		private static RandomNumberGenerator rng_;

		private static Image.GetThumbnailImageAbort ae;
	}
}
