/*
 * Tests the install-path helpers in Utils against a registry kept as folders. Each test points
 * REGISTRY_ROOT at its own temporary folder and writes the base-home value there. The preview test
 * also points JAVA_HOME at the jdk folder under stubs. Dispose clears both variables and deletes
 * the folder.
 */
using System;
using System.IO;
using Xunit;

namespace Pelvevel.Messaging.RecallService.Tests
{
    /// <summary>
    /// Runs on the stand-ins: REGISTRY_ROOT points at a temporary folder of keys, JAVA_HOME at stubs/jdk.
    /// </summary>
    public class InstallPathTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own randomly named
        /// root.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public InstallPathTests()
        {
            Directory.CreateDirectory(_root);
            Environment.SetEnvironmentVariable("REGISTRY_ROOT", _root);
        }

        public void Dispose()
        {
            // With REGISTRY_ROOT unset, OpenSubKey returns null, so later code finds the registry
            // empty.
            Environment.SetEnvironmentVariable("REGISTRY_ROOT", null);
            Environment.SetEnvironmentVariable("JAVA_HOME", null);
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Builds the key path Utils reads as nested folders ending in the instance name and Base.
        /// The value is a file dBASEHOME holding the base-home path.
        /// </summary>
        private string SetBaseHome()
        {
            string baseHome = Directory.CreateDirectory(Path.Combine(_root, "Base Home")).FullName;
            string key = Directory.CreateDirectory(Path.Combine(_root, "SOFTWARE", "PelveVel Systems", "Galaxy", Utils.GetInstanceName(), "Base")).FullName;
            File.WriteAllText(Path.Combine(key, "dBASEHOME"), baseHome);
            return baseHome;
        }

        [Fact]
        public void GetBaseHome_ReadsTheRegistry_AndThrowsWithoutTheKey()
        {
            // When the key is absent, GetBaseHome throws NullReferenceException rather than
            // returning null.
            Assert.Throws<NullReferenceException>(() => Utils.GetBaseHome());

            string baseHome = SetBaseHome();
            Assert.Equal(baseHome, Utils.GetBaseHome());
            Assert.Equal(Path.Combine(baseHome, "DMRExRestore.exe"), Utils.GetDMRExRestorePath());
        }

        [Fact]
        public void GeneratePreviewFile_HasTheParserWriteAnHtmlPreviewBesideTheFile()
        {
            string folder = SetBaseHome();
            Environment.SetEnvironmentVariable("JAVA_HOME", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/jdk")));
            string text = Path.Combine(folder, "note.txt");
            File.WriteAllText(text, "a < b & c > d");
            string preview = Path.Combine(folder, "note.html");
            bool newCreated = false;

            // The first call creates note.html beside note.txt and sets newCreated. The markup
            // characters in the text come out HTML-escaped.
            Assert.Equal(preview, Utils.GeneratePreviewFile(text, ref newCreated));
            Assert.True(newCreated);
            Assert.Contains("a &lt; b &amp; c &gt; d", File.ReadAllText(preview));

            // When the preview already exists, it is returned again and newCreated is cleared.
            Assert.Equal(preview, Utils.GeneratePreviewFile(text, ref newCreated));
            Assert.False(newCreated);

            string page = Path.Combine(folder, "page.html");
            File.WriteAllText(page, "<p>x</p>");
            // A source that is already .html gets ".html" appended, giving page.html.html.
            Assert.Equal(page + ".html", Utils.GeneratePreviewFile(page, ref newCreated));
            Assert.True(File.Exists(page + ".html"));

            // A missing source yields an empty string.
            Assert.Equal("", Utils.GeneratePreviewFile(Path.Combine(folder, "missing.txt"), ref newCreated));
        }
    }
}
