/*
 * Checks the installer window strings that MyStrings exposes through a static CultureName setting.
 * English text is real and formats an app name, a culture with no data gives the same texts as
 * English, and an empty culture makes a lookup throw. CultureName is shared static state, so each
 * test that changes it sets it back to "en" before it ends.
 */
using System;
using Install;
using Xunit;

namespace CydaRio.Tests
{
    public class MyStringsTests
    {
        /// <summary>
        /// Collects the window texts in one fixed order, so that two calls under different cultures
        /// can be compared element by element.
        /// </summary>
        static string[] WindowTexts()
        {
            return new[]
            {
                MyStrings.Install_ApplicationInstallation, MyStrings.Install_ApplicationCopyright,
                MyStrings.Install_StepFrameworkCheck, MyStrings.Install_StepFrameworkDownload,
                MyStrings.Install_StepFrameworkInstallation, MyStrings.Install_StepFrameworkInstallationError,
                MyStrings.Install_StepFrameworkInstallationCancelled, MyStrings.Install_StepRebootNeeded,
                MyStrings.Install_StepRebootNeededMessage
            };
        }

        [Fact]
        public void WindowTextsComeInEnglish()
        {
            MyStrings.CultureName = "en";
            string title = String.Format(MyStrings.Install_ApplicationInstallation, "Sample App");

            Assert.Contains("Sample App", title);
            // Finding the key name in the result would mean the lookup returned its key rather
            // than text.
            Assert.DoesNotContain("Install_", title);
            Assert.NotEqual("Install_StepFrameworkCheck", MyStrings.Install_StepFrameworkCheck);
        }

        [Fact]
        public void CultureWithoutDataFallsBackToEnglish()
        {
            MyStrings.CultureName = "en";
            string[] english = WindowTexts();
            MyStrings.CultureName = "fr";
            string[] french = WindowTexts();
            MyStrings.CultureName = "en";

            Assert.Equal(english, french);
            Assert.All(english, text => Assert.DoesNotContain("Install_", text));
        }

        [Fact]
        public void EmptyCultureThrows()
        {
            MyStrings.CultureName = "";
            try
            {
                Assert.Throws<ArgumentNullException>(() => MyStrings.Install_StepFrameworkCheck);
            }
            finally
            {
                MyStrings.CultureName = "en";
            }
        }
    }
}
