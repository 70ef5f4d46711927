using System.Reflection;
using System.Runtime.InteropServices;

using Velnelin.Core;

[assembly: AssemblyTitle("Velnelin")]
[assembly: AssemblyProduct("Velnelin")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: ComVisible(false)]

// Read by Utility.GetBuildInfo (About box, log header, first-run marker file name)
[assembly: BuildTag("1.0", BuildVersionString = "1.0.0")]
