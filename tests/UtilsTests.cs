/*
 * Pins the string helpers in Utils with small worked inputs.
 */
using Xunit;

namespace Pelvevel.Messaging.RecallService.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void DecodeModifiedBase64Url_PadsUnpaddedInput()
        {
            // "_" decodes as "/", giving bytes C3 BC 3F. Inputs of length 3 and 2 decode as though
            // padded with "=" to a multiple of four.
            Assert.Equal("\u00fc?", Utils.DecodeModifiedBase64Url("w7w_"));
            Assert.Equal("\u00e9", Utils.DecodeModifiedBase64Url("w6k"));
            Assert.Equal("a", Utils.DecodeModifiedBase64Url("YQ"));
        }

        [Fact]
        public void GetFileNameFromPath_TakesTheLastSegmentWithoutTheMember()
        {
            // Both "\" and "/" separate segments. Text from "|" on is dropped.
            Assert.Equal("c.txt", Utils.GetFileNameFromPath("a\\b/c.txt|7"));
            Assert.Equal("c.txt", Utils.GetFileNameFromPath("a/b\\c.txt"));
        }

        [Fact]
        public void SplitRecallPathAndRestoredItemPath_SplitsAtTheFirstStar()
        {
            string recallPath, restoredItemPath;
            // Only the first "*" splits, so later stars stay in the restored-item path.
            Assert.True(Utils.SplitRecallPathAndRestoredItemPath("a*b*c", out recallPath, out restoredItemPath));
            Assert.Equal("a", recallPath);
            Assert.Equal("b*c", restoredItemPath);

            // Without a star the method returns false, keeps the whole input as the recall path
            // and sets the restored path to empty.
            Assert.False(Utils.SplitRecallPathAndRestoredItemPath("a/b", out recallPath, out restoredItemPath));
            Assert.Equal("a/b", recallPath);
            Assert.Equal("", restoredItemPath);
        }
    }
}
