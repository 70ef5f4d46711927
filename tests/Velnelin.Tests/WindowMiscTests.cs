using System;
using System.Linq;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>Tools > Import: the import tree names a node by its data, so a Thunderbird folder reads as its name.</summary>
    [Collection("HOME")]
    public class WindowMiscTests
    {
        [Fact]
        public void ThunderbirdFoldersReadAsTheirNamesInTheImportTree()
        {
            using (ThunderbirdProfileFixture tb = new ThunderbirdProfileFixture())
            {
                string old = Environment.GetEnvironmentVariable("HOME");
                Environment.SetEnvironmentVariable("HOME", tb.Home);
                try
                {
                    Import.Thunderbird.Profile profile = Assert.Single(new Import.Thunderbird.Thunderbird().Profiles.Values);
                    Import.Thunderbird.Store store = profile.Stores.Values.Single(s => s.Name == "jane@example.com");
                    Import.Thunderbird.Folder inbox = Assert.Single(store.Folders.Values);
                    Assert.Equal("Inbox", inbox.ToString());
                    Assert.Equal("Sub", Assert.Single(inbox.Folders.Values).ToString());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("HOME", old);
                }
            }
        }
    }
}
