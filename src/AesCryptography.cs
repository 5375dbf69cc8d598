/*
 * Encrypts and decrypts bytes and UTF-8 strings with AES-256 in CBC mode under one fixed key. Each
 * encryption makes a fresh random 16-character IV. The caller must keep that IV and pass it back
 * to decrypt. The string methods wrap the byte methods with UTF-8 and Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
public class AesCryptography
{
    private static readonly string EncryptKey = "PLACEHOLDER_KEY_32_CHARACTERS___";
    private static readonly int EncryptPasswordCount = 16;
    private static readonly string PasswordChars =
        "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    private static readonly int PasswordCharsLength = PasswordChars.Length;
    public AesCryptography() { }
    public static void EncryptAesBase64(string xml, out string base64, out string iv)
    {
        byte[] src = System.Text.Encoding.UTF8.GetBytes(xml);
        byte[] dst;
        EncryptAes(src, out iv, out dst);
        base64 = Convert.ToBase64String(dst);
    }
    public static void DecryptAesBase64(string base64, string iv, out string xml)
    {
        byte[] src = Convert.FromBase64String(base64);
        byte[] dst;
        DecryptAes(src, iv, out dst);
        xml = System.Text.Encoding.UTF8.GetString(dst).Trim('\0');
    }
    public static void EncryptAes(byte[] src, out string iv, out byte[] dst)
    {
        // Sixteen characters from the 62-character ASCII alphabet encode to 16 UTF-8 bytes, which
        // matches the 128-bit block size that CBC requires of the IV.
        iv = CreatePassword(EncryptPasswordCount);
        dst = null;
        using (RijndaelManaged rijndael = new RijndaelManaged())
        {
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = 256;
            rijndael.BlockSize = 128;
            // The UTF-8 bytes of the key must come to 32 bytes for KeySize 256, or creating the
            // transform throws.
            var key = System.Text.Encoding.UTF8.GetBytes(EncryptKey);
            var vec = System.Text.Encoding.UTF8.GetBytes(iv);
            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, vec))
            using (MemoryStream memoryStream = new MemoryStream())
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(src, 0, src.Length);
                // Pads and writes the final block before the buffer is read. PKCS7 always adds
                // padding, so a 20-byte input yields 32 bytes.
                cryptoStream.FlushFinalBlock();
                dst = memoryStream.ToArray();
            }
        }
    }
    public static void DecryptAes(byte[] src, string iv, out byte[] dst)
    {
        // The plaintext is never longer than the ciphertext, so this buffer always fits it. Bytes
        // past the plaintext stay zero, and DecryptAesBase64 trims them off.
        dst = new byte[src.Length];
        using (RijndaelManaged rijndael = new RijndaelManaged())
        {
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = 256;
            rijndael.BlockSize = 128;
            var key = System.Text.Encoding.UTF8.GetBytes(EncryptKey);
            var vec = System.Text.Encoding.UTF8.GetBytes(iv);
            using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, vec))
            using (MemoryStream memoryStream = new MemoryStream(src))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            {
                // With throwOnEndOfStream false, the read stops at the end of the decrypted stream
                // instead of throwing when fewer than dst.Length bytes come out.
                cryptoStream.ReadAtLeast(dst, dst.Length, false);
            }
        }
    }
    public static string CreatePassword(int count)
    {
        var builder = new StringBuilder(count);
        using (var rng = RandomNumberGenerator.Create())
        {
            byte[] randomBytes = new byte[4];
            for (int i = count - 1; i >= 0; i--)
            {
                rng.GetBytes(randomBytes);
                // Each character takes four fresh random bytes, reduced modulo 62 to an alphabet
                // index. A count of zero returns an empty string.
                int index = (int)(BitConverter.ToUInt32(randomBytes, 0) % (uint)PasswordCharsLength);
                char c = PasswordChars[index];
                builder.Append(c);
            }
        }
        return builder.ToString();
    }
}
