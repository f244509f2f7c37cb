/*
 * Encrypts and decrypts strings with AES under a key derived from the client's AppId and
 * AppSecret, so anyone holding the same two values holds the same key. Encrypt writes a fresh
 * random IV ahead of the ciphertext and Base64-encodes the pair, and Decrypt splits the first 16
 * bytes back off as the IV.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace FenroRio.Services.Encryption
{
    public class EncryptionService : ServiceBase
    {
        public EncryptionService(FenroRioServiceClient client) : base(client)
        {
        }

        /// <summary>
        /// SHA-256 of "AppId:AppSecret" gives exactly 32 bytes, an AES-256 key; after
        /// ChangeApplicationInfo the key changes and earlier ciphertext no longer decrypts.
        /// </summary>
        byte[] Key()
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(Client.AppId + ":" + Client.AppSecret));
        }

        public async Task<string> Encrypt(string plain)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key();
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var data = Encoding.UTF8.GetBytes(plain ?? "");
                    var cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                    // Example: a 5-byte input pads to one 16-byte block, so the result is 16 IV
                    // bytes plus 16 cipher bytes, which is 44 Base64 characters.
                    var result = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(result, 0);
                    cipher.CopyTo(result, aes.IV.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        public async Task<string> Decrypt(string cipher)
        {
            try
            {
                var data = Convert.FromBase64String(cipher);
                using (var aes = Aes.Create())
                {
                    aes.Key = Key();
                    aes.IV = data.Take(16).ToArray();
                    using (var decryptor = aes.CreateDecryptor())
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
                }
            }
            catch (Exception)
            {
                // Bad Base64, input shorter than an IV, a wrong key or bad padding all end here as
                // null rather than an exception.
                return null;
            }
        }
    }
}
