/*
 * Encrypts and decrypts strings with TripleDES in ECB mode and PKCS7 padding, using one fixed key
 * held in a static field. Encrypt turns UTF-8 text into Base64 ciphertext and Decrypt reverses it.
 * Both derive the key the same way, so a value only decrypts when both calls pass the same
 * useHashing flag.
 */
namespace EVVETIA.Objects.Helpers
{
    public sealed class CryptoHelper
    {
        private static readonly string SECURITY_KEY = "<SECURITY_KEY_PLACEHOLDER>";

        public static string Encrypt(string toEncrypt, bool useHashing = true)
        {
            byte[] keyArray;
            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

            // With hashing, the key is the 16-byte MD5 digest of the key text, which TripleDES
            // accepts as a two-key key. Without hashing, the raw UTF-8 bytes are used and must be
            // 16 or 24 bytes long, or setting Key throws.
            if (useHashing)
            {
                var hashMd5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                keyArray = hashMd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(SECURITY_KEY));
                hashMd5.Clear();
            }
            else
            {
                keyArray = System.Text.Encoding.UTF8.GetBytes(SECURITY_KEY);
            }

            var tdes = new System.Security.Cryptography.TripleDESCryptoServiceProvider
            {
                Key = keyArray,
                Mode = System.Security.Cryptography.CipherMode.ECB,
                Padding = System.Security.Cryptography.PaddingMode.PKCS7
            };

            byte[] resultArray = tdes.CreateEncryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();

            return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string Decrypt(string cipherString, bool useHashing = true)
        {
            byte[] keyArray;
            // Input that is not valid Base64 throws FormatException here. A wrong key or flag
            // usually makes the padding check in TransformFinalBlock throw.
            byte[] toEncryptArray = System.Convert.FromBase64String(cipherString);

            if (useHashing)
            {
                var hashMd5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                keyArray = hashMd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(SECURITY_KEY));
                hashMd5.Clear();
            }
            else
            {
                keyArray = System.Text.Encoding.UTF8.GetBytes(SECURITY_KEY);
            }

            var tdes = new System.Security.Cryptography.TripleDESCryptoServiceProvider
            {
                Key = keyArray,
                Mode = System.Security.Cryptography.CipherMode.ECB,
                Padding = System.Security.Cryptography.PaddingMode.PKCS7
            };

            byte[] resultArray = tdes.CreateDecryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();

            return System.Text.Encoding.UTF8.GetString(resultArray);
        }
    }
}
