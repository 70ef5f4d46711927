/*
 * Finds the current user's Thunderbird profiles. The constructor tries each candidate root from
 * ProfileRoots in turn and parses its profiles.ini, line by line, in ReadProfiles. Each [Profile…]
 * section collects Name, Path and IsRelative, and AddProfile registers the profile when the
 * section closes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Import.Thunderbird
{
	/// <summary>
	/// The Thunderbird profiles of the current user, read from profiles.ini. When Thunderbird is
	/// not installed the dictionary is empty.
	/// </summary>
	public class Thunderbird
	{
		Dictionary<string, Profile> profiles_ = new Dictionary<string, Profile>();

		public Thunderbird()
		{
			foreach (string root in ProfileRoots())
			{
				string ini = Path.Combine(root, "profiles.ini");
				if (!File.Exists(ini))
					continue;
				try
				{
					ReadProfiles(root, File.ReadAllLines(ini));
				}
				catch (Exception ex)
				{
					Velnelin.Core.BugTracker.Logger.ErrorFormat("Cannot read Thunderbird profiles: {0}", ex);
				}
				// Parsing stops at the first root that yields any profile. A root whose file fails
				// to read is logged, and the next root is tried.
				if (profiles_.Count > 0)
					break;
			}
		}

		public IDictionary<string, Profile> Profiles
		{
			get
			{
				return profiles_;
			}
		}

		static IEnumerable<string> ProfileRoots()
		{
			yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Thunderbird");
			string home = Environment.GetEnvironmentVariable("HOME");
			if (!string.IsNullOrEmpty(home))
			{
				yield return Path.Combine(home, ".thunderbird");
				yield return Path.Combine(home, ".mozilla-thunderbird");
			}
		}

		void ReadProfiles(string root, string[] lines)
		{
			string name = null, path = null;
			bool relative = true, inProfile = false;
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.StartsWith("["))
				{
					// A new section header closes the previous section. The call after the loop
					// closes the last one.
					AddProfile(inProfile, name, path, relative, root);
					inProfile = line.StartsWith("[Profile", StringComparison.OrdinalIgnoreCase);
					name = path = null;
					relative = true;
					continue;
				}
				int eq = line.IndexOf('=');
				if (!inProfile || eq <= 0)
					continue;
				string key = line.Substring(0, eq).Trim();
				string value = line.Substring(eq + 1).Trim();
				if (key == "Name")
					name = value;
				else if (key == "Path")
					path = value;
				else if (key == "IsRelative")
					relative = value == "1";
			}
			AddProfile(inProfile, name, path, relative, root);
		}

		void AddProfile(bool inProfile, string name, string path, bool relative, string root)
		{
			if (!inProfile || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(path))
				return;
			// Separators are made native and a relative path is joined to the root. A profile is
			// dropped when its directory is missing or its name is already taken.
			path = path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
			string dir = relative ? Path.Combine(root, path) : path;
			if (Directory.Exists(dir) && !profiles_.ContainsKey(name))
				profiles_.Add(name, new Profile(name, dir));
		}
	}
}
