/*
 * Reads the resource names in the MyStrings assembly's CydaRio.g.resources stream and checks that
 * the main window markup, banner image and icon are among them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using Install;
using Xunit;

namespace CydaRio.Tests
{
    public class WindowResourcesTests
    {
        [Fact]
        public void AssemblyCarriesWhatMainWindowLoads()
        {
            var names = new List<string>();
            using (var stream = typeof(MyStrings).Assembly.GetManifestResourceStream("CydaRio.g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                // Each entry's key is a resource name, and only the keys are kept.
                foreach (DictionaryEntry entry in reader)
                    names.Add((string)entry.Key);
            }

            Assert.Contains("mainwindow.baml", names);
            Assert.Contains("installbanner.png", names);
            Assert.Contains("talreviosetup.ico", names);
        }
    }
}
