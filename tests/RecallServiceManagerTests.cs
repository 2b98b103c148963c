/*
 * Checks how RecallServiceManager picks a provider. When no plug-in matches, GetService gives a
 * MockRecallServiceProvider. A plug-in DLL copied into the provider folder serves each type number
 * named by its RecallServiceProvider attributes, and it is not loaded under the Notes DLL name.
 * Other tests cover the mock's retrieve, restore and parse results and its argument checks.
 */
using System;
using System.IO;
using Xunit;

namespace Pelvevel.Messaging.RecallService.Tests
{
    /// <summary>
    /// A provider plug-in: the test assembly is copied into RecallProviders as its DLL.
    /// </summary>
    [RecallServiceProvider(901)]
    [RecallServiceProvider(902)]
    public class TestRecallServiceProvider : IRecallService
    {
        /// <summary>
        /// Echoes its inputs into the result so tests can tell that this provider handled the call.
        /// </summary>
        public IRetrieveResult Retrieve(string retrieveParameters, string retrieveLocation, string userGUID = "")
        {
            return new RetrieveResult("text/plain", Path.Combine(retrieveLocation, retrieveParameters), "item-" + retrieveParameters);
        }

        public IRestoreResult Restore(string restoreParameters)
        {
            return new RestoreResult("restored-" + restoreParameters);
        }

        public RecallParameter ParseParameter(string recallParameters)
        {
            // The numbers are fixed, so only ItemName shows what was passed.
            return new SimpleRecallParameter(1, 2, 3, 4, 5, recallParameters);
        }
    }

    /// <summary>
    /// Disabling parallel runs keeps tests in this collection from sharing the provider folder and
    /// the manager's static table at the same time.
    /// </summary>
    [CollectionDefinition("RecallProviders", DisableParallelization = true)]
    public class RecallProvidersCollection
    {
    }

    /// <summary>
    /// GetService keeps loaded providers in a static table and scans RecallProviders in the working
    /// directory, so every test that calls it starts from an empty folder and runs alone.
    /// </summary>
    [Collection("RecallProviders")]
    public class RecallServiceManagerTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public RecallServiceManagerTests()
        {
            // Deletes any DLLs left over from earlier tests, so GetService sees only what this
            // test copies in.
            if (Directory.Exists(Utils.GetProviderHome()))
            {
                Directory.Delete(Utils.GetProviderHome(), true);
            }
            Directory.CreateDirectory(Utils.GetProviderHome());
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Uses an id-only query by default, which no plug-in claims, so the manager falls back to
        /// the mock.
        /// </summary>
        private static IRecallService Mock(string serviceParameters = "http://localhost/recall?id=42")
        {
            IRecallService service = RecallServiceManager.GetService(serviceParameters);
            Assert.Equal("MockRecallServiceProvider", service.GetType().Name);
            return service;
        }

        [Fact]
        public void GetService_ReturnsThePluginForEachOfItsTypes_AndSkipsTheNotesDll()
        {
            string plugin = typeof(TestRecallServiceProvider).Assembly.Location;
            // Under the Notes file name the DLL is skipped, so type 901 still resolves to the
            // mock.
            File.Copy(plugin, Path.Combine(Utils.GetProviderHome(), "Pelvevel.Messaging.NotesRecallServiceProvider.dll"));
            Mock("http://localhost/recall?at=901");

            // The same assembly under another name is loaded, and its attributes map 901 and 902
            // to the test provider.
            File.Copy(plugin, Path.Combine(Utils.GetProviderHome(), "TestProviders.dll"));
            IRecallService service = RecallServiceManager.GetService("http://localhost/recall?at=901&id=7");
            Assert.Equal("TestRecallServiceProvider", service.GetType().Name);
            // Both type numbers return the same instance, so one provider object is cached for
            // both of its types.
            Assert.Same(service, RecallServiceManager.GetService("http://localhost/recall?at=902"));
            Assert.Equal("restored-7", service.Restore("7").RestoredItemId);
            Assert.Equal("item-7", service.Retrieve("7", _folder).CacheItemId);
            Assert.Equal("7", service.ParseParameter("7").ItemName);

            // With the plug-in loaded, a query without "at" still yields the mock.
            Mock();
        }

        [Fact]
        public void GetService_ThrowsOnEmptyParameters()
        {
            // An empty service string is rejected before any lookup.
            Assert.Throws<ArgumentException>(() => RecallServiceManager.GetService(""));
        }

        [Fact]
        public void MockRetrieve_WritesTheAttachmentIntoTheFolder()
        {
            // The mock writes a fixed HTML attachment named mockattachment.html into the given
            // folder.
            IRetrieveResult result = Mock().Retrieve("id=42", _folder);

            Assert.Equal("text/html", result.ContentType);
            Assert.Equal(Path.Combine(_folder, "mockattachment.html"), result.CacheItemPath);
            Assert.Contains("<h2>A test for html attachment</h2>", File.ReadAllText(result.CacheItemPath));
        }

        [Fact]
        public void MockRetrieve_RejectsBadArguments()
        {
            IRecallService service = Mock();
            // The mock rejects an empty folder, a folder that does not exist, empty parameters,
            // and a full URL where only the query part is expected.
            Assert.Throws<ArgumentException>(() => service.Retrieve("id=42", ""));
            Assert.Throws<ArgumentException>(() => service.Retrieve("id=42", Path.Combine(_folder, "missing")));
            Assert.Throws<ArgumentException>(() => service.Retrieve("", _folder));
            Assert.Throws<ArgumentException>(() => service.Retrieve("http://server/recall?id=42", _folder));
        }

        [Fact]
        public void MockRestore_ReturnsTheItemId_AndRejectsBadArguments()
        {
            IRecallService service = Mock();
            // For "id=42" the mock returns this fixed item id.
            Assert.Equal("000000000700FD55AD40A88E9C43B6CC07FDEAEF0AE0000000E9F47C0000CA4AF843382951439792AE752E1A57300008E41A0FDD0000", service.Restore("id=42").RestoredItemId);
            Assert.Throws<ArgumentException>(() => service.Restore(""));
            Assert.Throws<ArgumentException>(() => service.Restore("http://server/recall?id=42"));
        }

        [Fact]
        public void MockParseParameter_GivesTheAlwaysRecallPlaceholder()
        {
            // The mock's parse result carries the always-recall placeholder as its item name.
            Assert.Equal(Utils.ALWAYSRECALL_PLACEHOLDER, Mock().ParseParameter("id=42").ItemName);
        }
    }
}
