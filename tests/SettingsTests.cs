/*
 * Reads the evmgr port and client name through Utils from this project's App.config. The expected
 * 9123 and "recall-test-client" must match the values in that file.
 */
using System;
using Xunit;

namespace Pelvevel.Messaging.RecallService.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ReadsTheEvmgrPortAndClientNameFromAppSettings()
        {
            // Points ConfigurationManager at this project's App.config instead of the testhost's.
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", typeof(SettingsTests).Assembly.Location + ".config");

            Assert.Equal(9123, Utils.GetEvmgrCPortNumber());
            Assert.Equal("recall-test-client", Utils.GetEvmgrCClientName());
        }
    }
}
