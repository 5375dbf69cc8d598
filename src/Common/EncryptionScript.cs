using System.Security.Cryptography;
using System.Text;

namespace Common
{
    /// <summary>
    /// Makes the authCode that signs every request: the SHA-256 digest of the signature text, as
    /// lowercase hex. It is one-way; the save files use AesCryptography instead.
    /// </summary>
    public class EncryptionScript
    {
        public static string Encryption(string text)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder builder = new StringBuilder();
                foreach (byte b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
