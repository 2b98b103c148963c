/*
 * Calls libc through UTF8Marshaler to check that strings cross into and out of native code as
 * UTF-8.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace Pelvevel.Messaging.RecallService.Tests
{
    public class UTF8MarshalerTests
    {
        [DllImport("libc")]
        private static extern UIntPtr strlen([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string text);

        [DllImport("libc")]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))]
        private static extern string strdup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string text);

        [Fact]
        public void PassesStringsAsUtf8BothWays()
        {
            // "é" takes two bytes in UTF-8, so strlen counts 6 for five characters.
            Assert.Equal(6u, strlen("h\u00e9llo").ToUInt32());
            // strdup hands back a native copy, so the round trip also checks decoding, including
            // the three-byte euro sign.
            Assert.Equal("h\u00e9llo \u20ac", strdup("h\u00e9llo \u20ac"));
        }
    }
}
