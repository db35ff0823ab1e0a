using System;
using System.Security.Cryptography;

namespace EasyDrive.Gen2ModeService {
    public static class ModeService {
        /// <summary>
        /// Computes the digest for a provided number from the valve.
        /// </summary>
        /// <param name="numberFromValve">The number from the valve.</param>
        /// <param name="modeKey">The shared key.</param>
        /// <returns>byte[64] digest.</returns>
        public static byte[] GetDigest(UInt32 numberFromValve, byte[] modeKey) {
            // build the update mode message
            var message = GetMessage(numberFromValve);
            // compute Hmac
            var digestWithoutPadding = GetHmac(message, modeKey);
            // digest is the sha-256 Hmac, padded with zero bytes to 64 bytes
            var digest = new byte[64];
            // Only the first 32 bytes are filled; bytes 32 to 63 stay zero.
            Array.Copy(digestWithoutPadding, digest, digestWithoutPadding.Length);
            return digest;
        }

        // Base of the update mode message; the input number is placed into it.
        static readonly byte[] UpdateModeMessageBase = new byte[] {
            0xff, 0x3d, 0x6b, 0x33, 0x2f, 0xff, 0x25, 0xff, 0x66, 0x62, 0x33, 0x6a,
            0x27, 0xff, 0x56, 0x67,
        };

        /// <summary>
        /// Generate the UpdateMode Message.
        /// </summary>
        /// <param name="randomNumber">The number from the valve.</param>
        /// <returns>The UpdateMode Message.</returns>
        static byte[] GetMessage(uint randomNumber) {
            var message = new byte[UpdateModeMessageBase.Length];
            // Work on a copy so the shared template stays unchanged for later calls.
            Array.Copy(UpdateModeMessageBase, message, message.Length);

            // On a little-endian machine index 3 holds the most significant byte, so 0x11223344
            // puts 0x11 at message[0], 0x22 at [5], 0x33 at [7] and 0x44 at [13].
            var randomNumberBytes = BitConverter.GetBytes(randomNumber);

            // The number's bytes are inserted in reverse order
            message[0] = randomNumberBytes[3];
            message[5] = randomNumberBytes[2];
            message[7] = randomNumberBytes[1];
            message[13] = randomNumberBytes[0];

            return message;
        }

        /// <summary>
        /// Generate the Hmac using SHA-256 as well as reversing the endianness.
        /// </summary>
        /// <param name="message">The update mode message.</param>
        /// <param name="modeKey">The key.</param>
        /// <returns>An array with the hmac.</returns>
        static byte[] GetHmac(byte[] message, byte[] modeKey) {
            using (HMACSHA256 hmac = new HMACSHA256(modeKey)) {

                var hash = hmac.ComputeHash(message);

                // The desired return value needs to be in reverse-endian order per 4-byte word
                Array.Reverse(hash, 0, 4);
                // An HMAC-SHA-256 hash is 32 bytes, so these eight groups cover all of it; each
                // group flips, so 00 01 02 03 becomes 03 02 01 00.
                Array.Reverse(hash, 4, 4);
                Array.Reverse(hash, 8, 4);
                Array.Reverse(hash, 12, 4);
                Array.Reverse(hash, 16, 4);
                Array.Reverse(hash, 20, 4);
                Array.Reverse(hash, 24, 4);
                Array.Reverse(hash, 28, 4);
                return hash;
            }
        }
    }
}
