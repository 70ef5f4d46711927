/*
 * Retrieves Windows icons as System.Drawing.Icon objects by three routes: native handles pulled
 * with ExtractIconEx from an executable or library, an extension's icon found either by walking
 * HKEY_CLASSES_ROOT or by asking the shell through SHGetFileInfo, and icon data read from a
 * manifest resource stream. The extension lookups clone each native icon and then free the handle
 * with DestroyIcon, so the returned Icon does not depend on that handle. The two extension lookups
 * log any exception and return null, while the file and resource methods let exceptions reach the
 * caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Reflection;
using System.Diagnostics;
using static Velnelin.Core.BugTracker;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Static-only holder for the Win32 imports and lookup methods; it keeps no state between
    /// calls.
    /// </summary>
    public class IconHelper
    {
        /// <summary>
        /// Private so the class cannot be instantiated; every member is static.
        /// </summary>
        private IconHelper() { }

        // see http://msdn2.microsoft.com/en-us/library/ms648069.aspx

        [System.Runtime.InteropServices.DllImport("Shell32", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern int ExtractIconEx(
           [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
			 string lpszFile,
            int nIconIndex,
            IntPtr[] phIconLarge,
            IntPtr[] phIconSmall,
            int nIcons);

        // the following is from http://www.geekpedia.com/tutorial205_Get-the-System-Icons-using-C.html

        // Struct used by SHGetFileInfo function
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct SHFILEINFO
        {
            /// <summary>
            /// Field order and types follow the native structure because the layout is sequential
            /// and the struct is passed by reference to SHGetFileInfo.
            /// </summary>
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            /// <summary>
            /// Fixed inline buffers of 260 and 80 characters make Marshal.SizeOf report the full
            /// structure size that SHGetFileInfo is told to fill.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        // Constants used by SHGetFileInfo function
        private const uint SHGFI_ICON = 0x000000100;     // get icon
        /// <summary>
        /// Lets the shell answer from the extension string alone, so no file with that name has to
        /// exist.
        /// </summary>
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;     // use passed attributes

        // External function definitions
        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath,
                              uint dwFileAttributes,
                              ref SHFILEINFO psfi,
                              uint cbSizeFileInfo,
                              uint uFlags);

        /// <summary>
        /// Frees a native icon handle; callers first Clone the managed Icon so the copy survives
        /// the release.
        /// </summary>
        [DllImport("user32")]
        private static extern int DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// returns an array of chomosome shell defined icons from a given file
        /// </summary>
        /// <param name="fileName">the binary file (exe or dll) that contains the
        ///                        chromosome defined icons</param>
        /// <param name="size">small size (16 px) or large size (32 px)</param>
        /// <returns>an array containing icons from the given file</returns>
        public static Icon[] IconsFromFile(string fileName, IconSize size)
        {
            // get the number of icons in the file 
            int n = ExtractIconEx(fileName, -1, null, null, 0);
            // With index -1 and null buffers ExtractIconEx returns the icon count, so n sizes both
            // arrays; a file with 3 icons gives 3 handles and an empty file gives an empty array.
            IntPtr[] handles = new IntPtr[n];
            // Only the buffer matching the requested size is passed, leaving the other null so
            // only that size is extracted.
            if (size == IconSize.Small)
                ExtractIconEx(fileName, 0, null, handles, n);
            else
                ExtractIconEx(fileName, 0, handles, null, n);

            // an array of all retrieved icons
            Icon[] icons = new Icon[n];
            // Each handle is cloned and then freed with DestroyIcon, as the extension methods do.
            for (int i = 0; i < n; i++)
            {
                icons[i] = (Icon)Icon.FromHandle(handles[i]).Clone();
                DestroyIcon(handles[i]);
            }
            return icons;
        }

        /// <summary>
        /// returns the icon with the given index from the given file
        /// the filename must point on to a valid library or exceutable
        /// </summary>
        /// <param name="fileName">the path to the library/executable</param>
        /// <param name="size">the size of the icon</param>
        /// <param name="index">the 0-based index of the icon in the library/executable</param>
        /// <returns>the requeste icon or null if the index is out of range</returns>
        public static Icon IconFromFile(string fileName, IconSize size, int index)
        {
            // verify the index
            int n = ExtractIconEx(fileName, -1, null, null, 0);
            // Example: a file with 2 icons and index 2 returns null, since valid indices are 0 and
            // 1.
            if (n <= index) return null;

            // A single slot suffices because only one icon, starting at index, is requested.
            IntPtr[] handles = new IntPtr[1];
            if (size == IconSize.Small)
                ExtractIconEx(fileName, index, null, handles, 1);
            else
                ExtractIconEx(fileName, index, handles, null, 1);
            Icon icn = (Icon)Icon.FromHandle(handles[0]).Clone();
            DestroyIcon(handles[0]);
            return icn;
        }

        /// <summary>
        /// Gets the icon of the given file extension
        /// </summary>
        /// <param name="extension">the extension to get the icon from</param>
        /// <param name="size">the requested icon size</param>
        /// <returns>the icon of the given extension (but not the associated one)</returns>
        public static Icon IconFromExtension(string extension, IconSize size)
        {
            // Null or empty input returns before the try block, so nothing is logged for it.
            if (extension == null || extension.Length == 0)
            {
                return null;
            }

            Microsoft.Win32.RegistryKey rkeyFileType = null;
            Microsoft.Win32.RegistryKey rkeyIcon = null;
            Microsoft.Win32.RegistryKey rkeyDefIcon = null;
            try
            {
                // make sure the extension starts with a leading dot
                if (extension[0] != '.')
                    extension = '.' + extension;

                // find HKEY_CLASSES_ROOT\<extension>...
                Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.ClassesRoot;
                // The key is named by the extension, so ".txt" opens HKEY_CLASSES_ROOT\.txt; an
                // unregistered extension gives null.
                rkeyFileType =
                    rkey.OpenSubKey(extension);
                if (rkeyFileType == null)
                {
                    return null;
                }

                // this is the name of the filetype key
                string[] fileTypeValueNames = rkeyFileType.GetValueNames();
                // The default value of the extension key names the file-type key, which is then
                // opened under the same root.
                rkeyIcon =
                    rkey.OpenSubKey(rkeyFileType.GetValue("").ToString());

                // get the default icon....
                rkeyDefIcon =
                    rkeyIcon.OpenSubKey("DefaultIcon");
                // Without DefaultIcon, the CurVer default value names another file-type key whose
                // DefaultIcon is used instead.
                if (rkeyDefIcon == null)
                {
                    // ok let's have a look at current version
                    rkeyDefIcon = rkeyIcon.OpenSubKey("CurVer");
                    if (rkeyDefIcon == null)
                    {
                        return null;
                    }
                    string strCurVer = rkeyDefIcon.GetValue("").ToString();
                    if (strCurVer == null)
                    {
                        return null;
                    }

                    rkeyDefIcon.Close();
                    rkeyDefIcon = rkey.OpenSubKey(strCurVer);
                    if (rkeyDefIcon == null)
                    {
                        return null;
                    }

                    Microsoft.Win32.RegistryKey rkeyCurVer = rkeyDefIcon;
                    rkeyDefIcon = rkeyCurVer.OpenSubKey("DefaultIcon");
                    rkeyCurVer.Close();
                    if (rkeyDefIcon == null)
                    {
                        return null;
                    }
                }

                // The DefaultIcon default value has the form path,index; "app.exe,2" yields path
                // app.exe and index 2, while a value with no comma keeps index 0.
                string strDefIcon = rkeyDefIcon.GetValue("").ToString();
                // get the icon for real now
                string[] iconPath = strDefIcon.Split(new char[] { ',' });
                int iIndex = 0;
                if (iconPath.Length > 1)
                {
                    // A non-numeric index throws here and is handled by the catch block below.
                    iIndex = Convert.ToInt16(iconPath[1]);
                }

                IntPtr[] largeIcon = new IntPtr[1];
                IntPtr[] smallIcon = new IntPtr[1];
                // Both size buffers are filled in one call, so the size choice below can fall back
                // to the other size.
                int res = ExtractIconEx(iconPath[0], iIndex, largeIcon, smallIcon, 1);

                // Index -1 makes the first call return a count rather than an icon, so when at
                // least one icon exists the call is repeated for index 0; otherwise the lookup
                // ends with null.
                if (iIndex == -1)
                {
                    if (res > 0)
                    {
                        res = ExtractIconEx(iconPath[0], 0, largeIcon, smallIcon, 1);
                    }
                    else
                    {
                        return null;
                    }
                }

                // The requested size is preferred, with the other size as fallback; each chosen
                // handle is cloned and then destroyed so the returned Icon owns its own copy.
                Icon icn = null;
                if (size == IconSize.Large)
                {
                    if (largeIcon.Length > 0 && largeIcon[0] != IntPtr.Zero)
                    {
                        icn = (Icon)Icon.FromHandle(largeIcon[0]).Clone();
                        if (icn != null)
                        {
                            DestroyIcon(largeIcon[0]);
                        }
                        if (smallIcon[0] != IntPtr.Zero)
                        {
                            DestroyIcon(smallIcon[0]);
                        }
                    }
                    else if (smallIcon.Length > 0 && smallIcon[0] != IntPtr.Zero)
                    {
                        icn = (Icon)Icon.FromHandle(smallIcon[0]).Clone();
                        if (icn != null)
                        {
                            DestroyIcon(smallIcon[0]);
                        }
                    }
                }
                else
                {
                    if (smallIcon.Length > 0 && smallIcon[0] != IntPtr.Zero)
                    {
                        icn = (Icon)Icon.FromHandle(smallIcon[0]).Clone();
                        if (icn != null)
                        {
                            DestroyIcon(smallIcon[0]);
                        }
                        if (largeIcon[0] != IntPtr.Zero)
                        {
                            DestroyIcon(largeIcon[0]);
                        }
                    }
                    else if (largeIcon.Length > 0 && largeIcon[0] != IntPtr.Zero)
                    {
                        icn = (Icon)Icon.FromHandle(largeIcon[0]).Clone();
                        if (icn != null)
                        {
                            DestroyIcon(largeIcon[0]);
                        }
                    }
                }

                if (icn != null)
                {
                    return icn;
                }

                // Reached when neither buffer received a handle; the icon is then taken from the
                // path itself through ExtractAssociatedIcon.
                return Icon.ExtractAssociatedIcon(iconPath[0]);
            }
            catch (Exception ex)
            {
                // Any failure in the registry walk, parsing or extraction is logged to both Logger
                // and the debug output and turned into a null result.
                var errMsg = string.Format("error while trying to extract icom for extension {0} : {1}", extension, ex.Message);
                Logger.Error(errMsg);
                Debug.WriteLine(errMsg);
                return null;
            }
            finally
            {
                if (rkeyDefIcon != null) rkeyDefIcon.Close();
                if (rkeyIcon != null) rkeyIcon.Close();
                if (rkeyFileType != null) rkeyFileType.Close();
            }
        }

        /// <summary>
        /// Gets the icon for the given file extension. Note that if the icon
        /// does not exist, it will return the icon of the associated program.
        /// </summary>
        /// <param name="extension">the extension to get the icon from</param>
        /// <param name="size">the requested size</param>
        /// <returns>the icon of the extension file or the one of the associated
        /// program</returns>
        public static Icon IconFromExtensionShell(string extension, IconSize size)
        {
            if (extension == null || extension.Length == 0)
            {
                return null;
            }

            // The shell resolves the extension through its own association lookup, so no registry
            // walk is needed here.
            try
            {
                // make sure the extension starts with a leading dot
                if (extension[0] != '.')
                {
                    extension = '.' + extension;
                }

                SHFILEINFO shfileInfo = new SHFILEINFO();

                // The numeric value of size is OR'd into the flags alongside SHGFI_ICON, so the
                // IconSize values select the shell size directly.
                SHGetFileInfo(extension, 0, ref shfileInfo,
                  (uint)Marshal.SizeOf(shfileInfo),
                  (SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (uint)size));

                // Cloning before DestroyIcon keeps the returned Icon valid after the native handle
                // is released; any exception along this path goes to the catch below.
                Icon icn = (Icon)Icon.FromHandle(shfileInfo.hIcon).Clone();
                DestroyIcon(shfileInfo.hIcon);

                return icn;
            }
            catch (Exception ex)
            {
                string errMsg = string.Format("error while trying to extract icom for extension {0} : {1}", extension, ex.Message);
                Logger.Error(errMsg);
                Debug.WriteLine(errMsg);
                return null;
            }
        }

        /// <summary>
        /// Returns an icon from the given manifest resource
        /// </summary>
        /// <param name="resourceName">the resource to get the icon from</param>
        /// <returns>the requested icon</returns>
        public static Icon IconFromResource(string resourceName)
        {
            // The resource is looked up in the assembly of the method that called
            // IconFromResource, not this one, so the name must match a manifest resource of that
            // caller; errors from the stream or Icon constructor are not caught here.
            Assembly ass = Assembly.GetCallingAssembly();
            return new Icon(ass.GetManifestResourceStream(resourceName));
        }
    }
}
