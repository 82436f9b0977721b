/*
 * Reads an encrypted base64 text resource embedded in this assembly, decrypts it with a key
 * derived from a fixed passphrase, parses the JSON into SecureSettings and caches the result.
 * GetSecureSettingsAsync calls LoadAndDecryptSecureSettingsFile, which reads the resource through
 * LoadSettingsAssetFromDeviceBundle (named by GetAssetName), passes it to Decrypt and then to
 * JsonConvert. The read and decrypt steps run synchronously and return already-completed tasks, so
 * a failure travels as a faulted task and is rethrown at the await. Each step is virtual, so a
 * subclass can replace the source or the cipher and keep the caching.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zalnetra.Mobile.Common.SecureSettings
{
    public abstract class BaseSecureSettingsManager : ISecureSettingsManager
    {
        /// <summary>
        /// Measured in bits and used for both the Rijndael block size and the key length. Divided
        /// by 8 it gives the 32-byte length of the salt, the IV and the derived key.
        /// </summary>
        protected const int CYPHER_KEY_SIZE = 256;
        /// <summary>
        /// PBKDF2 iteration count, which must match the count used at encryption or the derived key
        /// comes out different.
        /// </summary>
        protected const int RANDOM_KEY_ITERATIONS = 1024;
        public const string PASS_PHRASE = "<PASS_PHRASE>";

        /// <summary>
        /// Candidate asset names. GetAssetName returns one of them, and
        /// LoadSettingsAssetFromDeviceBundle appends it to the resource prefix.
        /// </summary>
        public const string LIVE_ASSET_FILENAME = "secure_settings.wpa";
        public const string RC_ASSET_FILENAME = "rc_secure_settings.wpa";
        public const string DEV_ASSET_FILENAME = "dev_secure_settings.wpa";
        public const string TEST_ASSET_FILENAME = "test_secure_settings.wpa";
        public const string DUMMY_ASSET_FILENAME = "dummy_secure_settings.wpa";

        protected BaseSecureSettingsManager()
        {
        }

        public virtual async Task<SecureSettings> GetSecureSettingsAsync()
        {
            // Settings are loaded once and then reused. CurrentSettings is assigned only after a
            // successful load, so after a failure it stays null and the next call tries again.
            if (CurrentSettings == null)
            {
                try
                {
                    CurrentSettings = await LoadAndDecryptSecureSettingsFile();
                }
                catch (Exception e)
                {
                    // A missing resource, bad base64, a wrong key and bad JSON all reach the
                    // caller as this one exception type, with the cause kept as InnerException.
                    throw new SecureSettingsInitialisationException(e);
                }
            }

            return CurrentSettings;
        }

        protected SecureSettings CurrentSettings { get; set; }

        protected virtual async Task<SecureSettings> LoadAndDecryptSecureSettingsFile()
        {
            var json = await LoadSettingsAssetFromDeviceBundle();
            var decrypted = await Decrypt(json);
            return JsonConvert.DeserializeObject<SecureSettings>(decrypted);
        }

        protected virtual Task<string> LoadSettingsAssetFromDeviceBundle()
        {
            // The completion source turns the synchronous read into a task. SetException faults
            // the task first, so the later TrySetResult does nothing and the caller sees the
            // exception rather than an empty string.
            var resultTask = new TaskCompletionSource<string>();

            var result = string.Empty;
            try
            {
                var assembly = typeof(BaseSecureSettingsManager).GetTypeInfo().Assembly;
                // Manifest resource names must match exactly, so this yields, for example,
                // "Zalnetra.Mobile.Common.test_secure_settings.wpa".
                var path = "Zalnetra.Mobile.Common." + GetAssetName();
                using (var resourceStream = new StreamReader(assembly.GetManifestResourceStream(path)))
                {
                    result = resourceStream.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                resultTask.SetException(e);
            }
            resultTask.TrySetResult(result);
            return resultTask.Task;
        }

        protected virtual Task<string> Decrypt(string encryptedValue)
        {
            var resultTask = new TaskCompletionSource<string>();

            var result = string.Empty;
            try
            {
                // The decoded layout is salt, then IV, then ciphertext, with each prefix
                // CYPHER_KEY_SIZE / 8 = 32 bytes long. For a 96-byte message, bytes 0–31 are the
                // salt, bytes 32–63 the IV and bytes 64–95 the 32-byte ciphertext.
                var combinedCypherMessage = Convert.FromBase64String(encryptedValue);
                var saltStringBytes = combinedCypherMessage.Take(CYPHER_KEY_SIZE / 8).ToArray();
                var initVectorBytes = combinedCypherMessage.Skip(CYPHER_KEY_SIZE / 8).Take(CYPHER_KEY_SIZE / 8).ToArray();
                var cipherTextBytes = combinedCypherMessage.Skip((CYPHER_KEY_SIZE / 8) * 2).Take(combinedCypherMessage.Length - ((CYPHER_KEY_SIZE / 8) * 2)).ToArray();

                // PBKDF2 with the passphrase and the message's own salt recreates the 32-byte key
                // used at encryption, provided the passphrase and iteration count match.
                using (var password = new Rfc2898DeriveBytes(PASS_PHRASE, saltStringBytes, RANDOM_KEY_ITERATIONS))
                {
                    var keyBytes = password.GetBytes(CYPHER_KEY_SIZE / 8);
                    using (var symmetricKey = new RijndaelManaged())
                    {
                        // A 256-bit block needs a 32-byte IV, which is why the IV slice above is
                        // 32 bytes. Block size, mode and padding must all match the settings used
                        // to encrypt.
                        symmetricKey.BlockSize = CYPHER_KEY_SIZE;
                        symmetricKey.Mode = CipherMode.CBC;
                        symmetricKey.Padding = PaddingMode.PKCS7;
                        using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes))
                        {
                            using (var memoryStream = new MemoryStream(cipherTextBytes))
                            {
                                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                                {
                                    // Under CBC with PKCS7 padding the plaintext is never longer
                                    // than its ciphertext, so this buffer is large enough.
                                    var plainTextBytes = new byte[cipherTextBytes.Length];
                                    // Reads repeat until the stream ends to collect the whole plaintext;
                                    // decryptedByteCount trims the padding-sized tail.
                                    var decryptedByteCount = 0;
                                    int bytesRead;
                                    while ((bytesRead = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                                    {
                                        decryptedByteCount += bytesRead;
                                    }
                                    memoryStream.Close();
                                    cryptoStream.Close();
                                    // The first decryptedByteCount bytes are decoded as UTF-8,
                                    // giving the JSON text that JsonConvert parses.
                                    result = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                resultTask.SetException(e);
            }

            resultTask.TrySetResult(result);
            return resultTask.Task;
        }

        /// <summary>
        /// Fills 32 bytes from a cryptographic random generator, the same length as the salt and IV
        /// slices that Decrypt reads.
        /// </summary>
        protected byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32];
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }

        /// <summary>
        /// Chooses which embedded asset is loaded, and returns the test asset name on every call.
        /// </summary>
        protected string GetAssetName()
        {
            return TEST_ASSET_FILENAME;
        }
    }
}
