/*
 * Defines an assembly-level attribute that records a build's version and description, plus company
 * and application names and an optional build version string. Every constructor ends in the
 * Version-and-description one, which rejects null arguments and fills in default names. The
 * settable properties let attribute syntax replace those names and supply the build string.
 */
using System;


namespace Velnelin.Core
{
	/// <summary>
	/// Allowed once per assembly and not inherited, so an assembly carries at most one tag.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false, Inherited=false)]
	public sealed class BuildTagAttribute : Attribute
	{
		public BuildTagAttribute(string version)
			: this(version, string.Empty)
		{
		}


		public BuildTagAttribute(string version, string description)
			: this(new Version(version), description)
		{
		}


		public BuildTagAttribute(Version version)
			: this(version, string.Empty)
		{
		}


		public BuildTagAttribute(Version version, string description)
		{
			Utility.EnsureNotNull(version, "version");
			Utility.EnsureNotNull(description, "description");

			version_ = version;
			description_ = description;
			companyName_ = "Gen 9";
			applicationName_ = "Velnelin";
		}


		// Properties
		public Version Version { get { return version_;  } }
		public string Description
		{
			get
			{
				if(description_ == null)
				{
					return string.Empty;
				}
				else
				{
					return description_;
				}
			}
		}
		public string CompanyName
		{
			get { return companyName_; }
			set
			{
				// A null assignment is ignored, so the name keeps its previous value and never
				// becomes null.
				if(value != null)
				{
					companyName_ = value;
				}
			}
		}
		public string ApplicationName
		{
			get { return applicationName_; }
			set
			{
				if(value != null)
				{
					applicationName_ = value;
				}
			}
		}
		public string BuildVersionString
		{
			get { return buildVersionString_;  }
			set { buildVersionString_ = value; }
		}
		public Version BuildVersion
		{
			get
			{
				// The string is parsed again on every read, so a malformed string throws here
				// rather than when it is set. With no string, the last parsed value is returned,
				// which is null if none was ever parsed.
				if(buildVersionString_ != null)
				{
					buildVersion_ = new Version(buildVersionString_);
				}
				return buildVersion_;
			}
		}


		// Data
		private Version version_;
		private Version buildVersion_;
		private string description_;
		private string companyName_;
		private string applicationName_;
		private string buildVersionString_;
	}
}
