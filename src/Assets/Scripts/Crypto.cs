/*
 * Encrypts and decrypts strings with AES in CBC mode, using a key derived by PBKDF2 from the
 * shared secret and a fixed salt. The Base64 output holds the IV followed by the cipher text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class Crypto
{
    private static readonly byte[] salt = Encoding.ASCII.GetBytes("DollHouseCrypto");

    // AES with the key derived from the password; the random IV stands before the cipher text.
    public static string EncryptStringAES(string plainText, string sharedSecret)
    {
        using (Aes aes = CreateAes(sharedSecret))
        {
            // Aes.Create gives a fresh random IV, so the same text under the same secret encrypts
            // differently on each call. EncryptCbc pads with PKCS7 by default.
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
            byte[] ivAndCipher = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(ivAndCipher, 0);
            cipher.CopyTo(ivAndCipher, aes.IV.Length);
            return Convert.ToBase64String(ivAndCipher);
        }
    }

    public static string DecryptStringAES(string cipherText, string sharedSecret)
    {
        byte[] ivAndCipher = Convert.FromBase64String(cipherText);
        using (Aes aes = CreateAes(sharedSecret))
        {
            // The first IV-length bytes (16 for AES) are the IV, and the rest is the cipher text.
            byte[] iv = ivAndCipher[..aes.IV.Length];
            return Encoding.UTF8.GetString(aes.DecryptCbc(ivAndCipher[aes.IV.Length..], iv));
        }
    }

    private static Aes CreateAes(string sharedSecret)
    {
        Aes aes = Aes.Create();
        aes.Key = Rfc2898DeriveBytes.Pbkdf2(sharedSecret, salt, 10000, HashAlgorithmName.SHA256, 32);
        return aes;
    }
}
