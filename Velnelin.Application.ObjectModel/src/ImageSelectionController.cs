/*
 * Lets a user pick an image file through an open-file dialog, then loads the picture and scales it
 * into the configured bounds. Each controller turns its key into a prefixed settings key. All
 * controllers with the same key share one Settings object, which is cached in a static dictionary
 * and loaded once from the user-defined data provider. Execute shows the dialog, writes the title
 * and size bounds back to the provider whatever the user chose, then loads and resizes the file
 * into Image. The controller owns that image until DetachImage hands it to the caller, and Dispose
 * releases the dialog and any image still held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Velnelin.Core;
using Velnelin.Core.Configuration;

namespace Velnelin.Application.ObjectModel
{
    public class ImageSelectionController : IDisposable
    {
        private const string RootSettingsName = "ImageSelectionDialog";

        public ImageSelectionController() :
            this(DefaultSettingsKey)
        {
        }

        public ImageSelectionController(string settingKey) :
            this(null, settingKey)
        {
        }

        public ImageSelectionController(IWin32Window parentWindow) :
            this(parentWindow, DefaultSettingsKey)
        {
        }

        /// <summary>
        /// All other constructors chain here, passing DefaultSettingsKey when no key is given.
        /// </summary>
        public ImageSelectionController(IWin32Window parentWindow, string settingsKey)
        {
            IConfigurationManager cfgMgr = ConfigurationManager.Instance;

            dp_ = cfgMgr.PluginContext.GetPlugin<IUserDefinedDataProvider>();
            parent_ = parentWindow;

            Debug.Assert(settingsKey != null);

            // The assert only fires in debug builds, so release builds fall back to the default
            // key instead of failing.
            if (settingsKey == null)
                settingsKey = DefaultSettingsKey;

            string localKey = GetKey(settingsKey);

            // Settings are loaded from the provider only the first time a key is seen in this
            // process. Later controllers reuse the cached and possibly modified object, so changes
            // made through one controller are visible to the others.
            if (!settings_.TryGetValue(localKey, out currentSettings_))
            {
                currentSettings_ = CreateSettings(localKey);

                try
                {
                    IPropertyCollection pc = dp_.Load(localKey);

                    // So far we have Title, MinSize and MaxSize properties
                    if (pc.Count == 3)
                    {
                        // Stored values are read only when exactly three properties come back. Any
                        // other count keeps the defaults from CreateSettings: title "Select an
                        // image" and empty sizes.
                        currentSettings_.Title = (string)(pc["Title"].Values[0]);
                        currentSettings_.MinSize = (Size)(pc["MinSize"].Values[0]);
                        currentSettings_.MaxSize = (Size)(pc["MaxSize"].Values[0]);
                    }
                }
                catch (Exception ex)
                {
                    // A failed load or cast is only logged, and the defaults are still cached
                    // below, so loading is not retried for this key.
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}",
                        ex.ToString());
                }

                settings_[localKey] = currentSettings_;
            }

            dialog_ = new OpenFileDialog();
            dialog_.Filter = "Image Files (*.gif; *.jpeg; *.bmp; *.wmf; *.png)|*.gif;*.jpg;*.jpeg;*.bmp;*.wmf;*.png";
            dialog_.FilterIndex = 0;
        }

        public Size MinSize
        {
            get
            {
                return currentSettings_.MinSize;
            }
            
            set
            {
                currentSettings_.MinSize = value;
            }
        }

        public Size MaxSize
        {
            get
            {
                return currentSettings_.MaxSize;
            }

            set
            {
                currentSettings_.MaxSize = value;
            }
        }

        public string Title
        {
            get
            {
                return currentSettings_.Title;
            }
            
            set
            {
                // Null or empty values are ignored, leaving the previous title in place.
                if (value != null && value.Length > 0)
                    currentSettings_.Title = value; 
            }
        }

        public bool Execute()
        {
            dialog_.Title = currentSettings_.Title;
            DialogResult dr = dialog_.ShowDialog(parent_);

            // Settings are saved before the dialog result is checked, so they are written even
            // when the user cancels.
            try
            {
                PropertyCollection pc = new PropertyCollection();
                pc.Add(new Property("Title", currentSettings_.Title));
                pc.Add(new Property("MinSize", currentSettings_.MinSize));
                pc.Add(new Property("MaxSize", currentSettings_.MaxSize));
                dp_.Save(currentSettings_.Key, pc);
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}",
                    ex.ToString());
            }

            if (dr != DialogResult.OK) return false;

            string path = dialog_.FileName;
            path = Path.GetFullPath(path);

            Image newImage = null;

            try
            {
                newImage = Image.FromFile(path);
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}",
                    ex.ToString());
                return false;
            }

            // The old image is released only after the new file has loaded, so a cancelled dialog
            // or a failed load leaves Image unchanged.
            if (image_ != null) image_.Dispose();

            // Size.IsEmpty is true only for 0x0, so a zero size means no bound on that side. With
            // neither bound set, the picture is kept exactly as loaded.
            if (currentSettings_.MinSize.IsEmpty && currentSettings_.MaxSize.IsEmpty)
            {
                image_ = newImage;
                return true;
            }

            Size newSize = newImage.Size;
            int newWidth = newSize.Width;
            int newHeight = newSize.Height;

            // With only one bound set, each dimension is clamped on its own, so the aspect ratio
            // is not preserved. For example, MinSize 200x200 with a 100x300 image gives 200x300.
            if (currentSettings_.MaxSize.IsEmpty)
            {
                newWidth = Math.Max(newSize.Width, currentSettings_.MinSize.Width);
                newHeight = Math.Max(newSize.Height, currentSettings_.MinSize.Height);
            }
            else if (currentSettings_.MinSize.IsEmpty)
            {
                if (currentSettings_.MaxSize.Width != 0)
                    newWidth = Math.Min(newSize.Width, currentSettings_.MaxSize.Width);
                if (currentSettings_.MaxSize.Height != 0)
                    newHeight = Math.Min(newSize.Height, currentSettings_.MaxSize.Height);
            }
            else
            {
                // With both bounds set, inverted pairs are swapped in the shared settings object.
                // MinSize and MaxSize are fields, so their Width and Height can be assigned in
                // place, and the swapped values are what the next Execute saves.
                if (currentSettings_.MinSize.Width > currentSettings_.MaxSize.Width)
                {
                    int width = currentSettings_.MinSize.Width;
                    currentSettings_.MinSize.Width = currentSettings_.MaxSize.Width;
                    currentSettings_.MaxSize.Width = width;
                }
                if (currentSettings_.MinSize.Height > currentSettings_.MaxSize.Height)
                {
                    int height = currentSettings_.MinSize.Height;
                    currentSettings_.MinSize.Height = currentSettings_.MaxSize.Height;
                    currentSettings_.MaxSize.Height = height;
                }

                // Each dimension is clamped into the range from Min to Max. With Min 100x100, Max
                // 400x300 and an 800x50 image, the width is min(800,400)=400 and the height is
                // max(min(50,300),100)=100, giving 400x100.
                newWidth = Math.Max(Math.Min(newSize.Width, currentSettings_.MaxSize.Width),
                    currentSettings_.MinSize.Width);
                newHeight = Math.Max(Math.Min(newSize.Height, currentSettings_.MaxSize.Height),
                    currentSettings_.MinSize.Height);
            }

            newSize = new Size(newWidth, newHeight);


            // A resampled copy is made only when the size differs, and the original is then
            // disposed because the new Bitmap holds its own pixels.
            if (newImage.Size != newSize)
            {
                image_ = new Bitmap(newImage, newSize);
                newImage.Dispose();
            }
            else
            {
                image_ = newImage;
            }

            return true;
        }

        public Image Image
        {
            get
            {
                return image_;
            }
        }

        /// <summary>
        /// Ownership passes to the caller, who must dispose the image. Afterwards Image is null, so
        /// neither Dispose nor a later Execute will release it.
        /// </summary>
        public Image DetachImage()
        {
            Image img = image_;
            image_ = null;
            return img;
        }

        /// <summary>
        /// For example, key "Default" becomes "ImageSelectionDialog_Default", which is the name
        /// used both in the cache and with the provider.
        /// </summary>
        private static string GetKey(string key)
        {
            return String.Format("{0}_{1}", RootSettingsName, key);
        }

        private static Settings CreateSettings(string key)
        {
            return new Settings(key, "Select an image");
        }

        private static Settings CreateDefaultSettings()
        {
            return CreateSettings(GetKey(DefaultSettingsKey));
        }

        /// <summary>
        /// Mutable and shared by every controller using the same key. Key is the prefixed name
        /// passed to Save.
        /// </summary>
        private class Settings
        {
            public string Key;
            public string Title;
            public Size MinSize;
            public Size MaxSize;

            public Settings(string key, string title)
            {
                Key = key;
                Title = title;
            }
        }

        /// <summary>
        /// Static and process-wide, mapping prefixed keys to their Settings.
        /// </summary>
        private static Dictionary<string, Settings> settings_ = new Dictionary<string, Settings>();
        public const string DefaultSettingsKey = "Default";
        private static Settings defaultSettings_ = CreateDefaultSettings();

        private IUserDefinedDataProvider dp_;
        private IWin32Window parent_;
        private Settings currentSettings_;

        private OpenFileDialog dialog_;
        private Image image_;
    
        #region IDisposable Members

        private bool disposed_ = false;

        /// <summary>
        /// Managed members are released only when this is called from Dispose. The finalizer passes
        /// false and only marks the object disposed, and the flag makes repeated calls do nothing.
        /// </summary>
        private void Dispose(bool doDispose)
        {
            if (!disposed_)
            {
                if (doDispose)
                {
                    if (dialog_ != null)
                    {
                        dialog_.Dispose();
                        dialog_ = null;
                    }

                    if (image_ != null)
                    {
                        image_.Dispose();
                        image_ = null;
                    }
                }

                disposed_ = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ImageSelectionController()
        {
            Dispose(false);
        }

        #endregion
    }
}
