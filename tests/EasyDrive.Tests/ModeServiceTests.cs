using System;
using System.Security.Cryptography;
using EasyDrive.Gen2ModeService;
using Xunit;

namespace EasyDrive.Tests
{
    public class ModeServiceTests
    {
        [Fact]
        public void GetDigestIsWordReversedPaddedHmacOfTheMessage()
        {
            var key = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            var message = new byte[] {
                0x11, 0x3d, 0x6b, 0x33, 0x2f, 0x22, 0x25, 0x33, 0x66, 0x62, 0x33, 0x6a,
                0x27, 0x44, 0x56, 0x67,
            };
            var hmac = new HMACSHA256(key).ComputeHash(message);

            // The digest must be HMAC-SHA256 of the fixed message under the same key. That is 32
            // bytes, padded with 32 zeros to 64.
            var digest = ModeService.GetDigest(0x11223344, key);

            Assert.Equal(64, digest.Length);
            for (var i = 0; i < 32; i++)
                Assert.Equal(hmac[(i / 4) * 4 + 3 - i % 4], digest[i]);
            Assert.All(digest[32..], b => Assert.Equal(0, b));
        }
    }
}
