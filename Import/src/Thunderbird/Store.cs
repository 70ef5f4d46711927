using System;
using System.Collections.Generic;

namespace Import.Thunderbird
{
	/// <summary>
	/// One mail directory of a profile ("Local Folders" or a POP3 server's directory) and the
	/// mail folders in it.
	/// </summary>
	public class Store
	{
		string name_;
		string path_;
		IDictionary<string, Folder> folders_;

		internal Store(string name, string path)
		{
			name_ = name;
			path_ = path;
		}

		public string Name
		{
			get
			{
				return name_;
			}
		}

		/// <summary>
		/// The top-level folders, by name; read from the directory on first use.
		/// </summary>
		public IDictionary<string, Folder> Folders
		{
			get
			{
				if (folders_ == null)
					folders_ = Folder.ReadFolders(path_, true);
				return folders_;
			}
		}
	}
}
