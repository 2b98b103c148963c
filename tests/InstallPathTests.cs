using System;
using System.IO;
using Xunit;

namespace Pelvevel.Messaging.RecallService.Tests
{
    /// <summary>
    /// Runs on the registry stand-in: REGISTRY_ROOT points at a temporary folder of keys.
    /// </summary>
    public class InstallPathTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public InstallPathTests()
        {
            Directory.CreateDirectory(_root);
            Environment.SetEnvironmentVariable("REGISTRY_ROOT", _root);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("REGISTRY_ROOT", null);
            Directory.Delete(_root, true);
        }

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
            Assert.Throws<NullReferenceException>(() => Utils.GetBaseHome());

            string baseHome = SetBaseHome();
            Assert.Equal(baseHome, Utils.GetBaseHome());
            Assert.Equal(Path.Combine(baseHome, "DMRExRestore.exe"), Utils.GetDMRExRestorePath());
        }
    }
}
