/*
 * Encrypts and decrypts byte arrays with Rijndael, using a 256-bit key and a 128-bit IV in CBC
 * mode with PKCS7 padding. Both methods derive the key and IV from the same password and salt
 * through Rfc2898DeriveBytes. Data therefore decrypts only where the device-based password derives
 * the same key.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class EncryptionHelper
{
    private static readonly byte[] Salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
    /// <summary>
    /// Built from the device's unique identifier with every '0' replaced by '1', so the derived key
    /// depends on the device.
    /// </summary>
    private static readonly string Password = SystemInfo.deviceUniqueIdentifier.Replace('0', '1') + "<PASSWORD_SUFFIX>";
    public static byte[] Encrypt(byte[] plain)
    {
        using (Rijndael rijndael = Rijndael.Create())
        {
            var pdb = new Rfc2898DeriveBytes(Password, Salt);
            // Key and IV are consecutive output of one generator, the first 32 bytes and then the
            // next 16; Decrypt must draw them in this same order to get matching values.
            rijndael.Key = pdb.GetBytes(32);
            rijndael.IV = pdb.GetBytes(16);

            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, rijndael.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plain, 0, plain.Length);
                    // Closing flushes the final padded block into memoryStream, so the array must
                    // be read after this call.
                    cryptoStream.Close();
                    return memoryStream.ToArray();
                }
            }
        }
    }

    public static byte[] Decrypt(byte[] cipher)
    {
        using (Rijndael rijndael = Rijndael.Create())
        {
            var pdb = new Rfc2898DeriveBytes(Password, Salt);
            rijndael.Key = pdb.GetBytes(32);
            rijndael.IV = pdb.GetBytes(16);

            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, rijndael.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(cipher, 0, cipher.Length);
                    // On decryption the close removes the padding and can throw a
                    // CryptographicException when the padding is invalid, for example for data
                    // from another device.
                    cryptoStream.Close();
                    return memoryStream.ToArray();
                }
            }
        }
    }
}
