// Stands in for the tool that makes the app's secure-settings asset: writes it in the format
// BaseSecureSettingsManager reads (its pass phrase, salt, IV and 256-bit-block Rijndael), so run it under Mono.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zalnetra.Mobile.Common.SecureSettings;

namespace Zalnetra.Backend
{
    /// <summary>
    /// Encrypts the settings naming this server: base64 of salt (32 bytes), IV (32 bytes) and ciphertext.
    /// </summary>
    public class SecureSettingsWriter : BaseSecureSettingsManager
    {
        public void Write(string path, string url, JObject settings)
        {
            var json = JsonConvert.SerializeObject(new SecureSettings
            {
                TargetEnvironment                 = settings.Value<string>("Environment"),
                BaseServiceUrl                    = url,
                EnvironmentApiKeyForConfiguration = settings.Value<string>("ConfigurationApiKey"),
                EnvironmentApiKeyForTest          = settings.Value<string>("ApiKey")
            });
            var salt = Generate256BitsOfRandomEntropy();
            var initVector = Generate256BitsOfRandomEntropy();
            using (var password = new Rfc2898DeriveBytes(PASS_PHRASE, salt, RANDOM_KEY_ITERATIONS))
            using (var symmetricKey = new RijndaelManaged { BlockSize = CYPHER_KEY_SIZE, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
            using (var encryptor = symmetricKey.CreateEncryptor(password.GetBytes(CYPHER_KEY_SIZE / 8), initVector))
            {
                var plain = Encoding.UTF8.GetBytes(json);
                var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                var combined = new byte[salt.Length + initVector.Length + cipher.Length];
                salt.CopyTo(combined, 0);
                initVector.CopyTo(combined, salt.Length);
                cipher.CopyTo(combined, salt.Length + initVector.Length);
                File.WriteAllText(path, Convert.ToBase64String(combined));
            }
        }
    }
}
