/*
 * Encrypts strings with RijndaelManaged using a fixed key and a fresh random IV for each call. The
 * output is the base64 of the IV followed by the ciphertext. Decrypt splits off that 16-byte
 * prefix to rebuild the decryptor.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace VALRIDOR.Utilities
{
    public class StringEncryption : ITwoWayEncrypter
    {
        private readonly RandomNumberGenerator Random;
        private readonly byte[] key;
        private readonly RijndaelManaged rm;
        private readonly UTF8Encoding encoder;

        public StringEncryption()
        {
            Random = RandomNumberGenerator.Create();
            rm = new RijndaelManaged();
            encoder = new UTF8Encoding();
            key = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");
        }

        public string Encrypt(string unencrypted)
        {
            // Sixteen bytes matches RijndaelManaged's default 128-bit block size.
            var vector = new byte[16];
            Random.GetBytes(vector);
            return Convert.ToBase64String(vector.Concat(Encrypt(encoder.GetBytes(unencrypted), vector)).ToArray());
        }

        public string Decrypt(string encrypted)
        {
            var cipher = Convert.FromBase64String(encrypted);
            // A valid input needs the 16-byte IV plus at least one ciphertext byte. Under the
            // default padding, even an empty string gives 16 bytes of ciphertext.
            if (cipher.Length < 17)
                throw new ArgumentException("Not a valid encrypted string", "encrypted");
            var vector = cipher.Take(16).ToArray();
            var buffer = cipher.Skip(16).ToArray();
            return encoder.GetString(Decrypt(buffer, vector));
        }

        private byte[] Encrypt(byte[] buffer, byte[] vector)
        {
            var encryptor = rm.CreateEncryptor(key, vector);
            return Transform(buffer, encryptor);
        }

        private byte[] Decrypt(byte[] buffer, byte[] vector)
        {
            var decryptor = rm.CreateDecryptor(key, vector);
            return Transform(buffer, decryptor);
        }

        private byte[] Transform(byte[] buffer, ICryptoTransform transform)
        {
            var stream = new MemoryStream();
            // Disposing the CryptoStream writes the final padded block. MemoryStream.ToArray still
            // works after the stream is closed.
            using (var cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
            {
                cs.Write(buffer, 0, buffer.Length);
            }
            return stream.ToArray();
        }
    }
}
