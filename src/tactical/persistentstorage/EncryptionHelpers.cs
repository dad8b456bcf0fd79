/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, using a 256-bit key derived from a
 * passphrase by PasswordDeriveBytes and a fixed 16-byte initialization vector. EncryptString
 * returns Base64 text and DecryptString reverses it, so a round trip needs the same passphrase on
 * both sides. DecryptString returns null instead of throwing on any failure, and LocalDataHandler
 * relies on that null to detect corrupted items.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace tactical.persistentstorage
{
    /// <summary>
    /// Helpers for encyption/decryption.
    /// </summary>
    public class EncryptionHelpers
    {
        /// <summary>
        /// Its 16 UTF-8 bytes match Rijndael's default 128-bit block size, which is the IV length
        /// CBC needs.
        /// </summary>
        private const string initVector = "cemgai19uzpgzl78"; // 16 bytes
        /// <summary>
        /// Divided by 8 below to request 32 key bytes from the derived password.
        /// </summary>
        private const int keysize = 256;       // 256 bits


        /// <summary>
        /// Encrypts a plain text with a pass phrase.
        /// </summary>
        /// <returns>Encrypted string.</returns>
        /// <param name="plainText">Plain text to encrypt.</param>
        /// <param name="passPhrase">Pass phrase used for encryption.</param>
        public static string EncryptString(string plainText, string passPhrase)
        {
            // Get the bytes associated with the input passwords.
            byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
            // A null plainText makes GetBytes throw. EncryptString has no catch, so the exception
            // reaches the caller, and SaveDataItem turns it into false.
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // First, we must create a password, from which the key will be
            // derive. This password will be generated from the specified
            // password and passPhrase. The password will be created using
            // the specified passPhrase, and salt value. The salt can
            // be any string.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. 
            byte[] keyBytes = password.GetBytes(keysize / 8);

            // Create uninitialized Rijndael encryption object.
            using RijndaelManaged rijndaelManaged = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            rijndaelManaged.Mode = CipherMode.CBC;

            // Generate encryptor from the existing key bytes and initialization 
            // vector.
            using ICryptoTransform encryptor = rijndaelManaged.CreateEncryptor(keyBytes, initVectorBytes);

            // Define memory stream which will be used to hold encrypted data.
            using MemoryStream memoryStream = new MemoryStream();

            // Define cryptographic stream (always use Write mode for encryption).
            using CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

            // Start encrypting.
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

            // Finish encrypting.
            cryptoStream.FlushFinalBlock();

            // Convert encrypted data into a base64-encoded string.
            byte[] cipherTextBytes = memoryStream.ToArray();

            // Release memory stream.
            memoryStream.Close();

            // Release cryptographic stream.
            cryptoStream.Close();

            // Convert encrypted data into a base64-encoded string.
            // A common mistake would be to use an Encoding class for that.
            // It does not work because not all byte values can be represented by characters.
            // We are going to be using Base64 encoding that is designed exactly for what we are trying to do. 
            string cipherText = Convert.ToBase64String(cipherTextBytes);

            // Return encrypted string.
            return cipherText;
        }

        /// <summary>
        /// Decrypts a cipher text with a pass phrase.
        /// </summary>
        /// <returns>Plain text decrypted from cipher text, or null when it cannot be decrypted.</returns>
        /// <param name="cipherText">Cipher text to decrypt.</param>
        /// <param name="passPhrase">Pass phrase used for encryption/decryption.</param>
        public static string DecryptString(string cipherText, string passPhrase)
        {
            // Any exception, such as invalid Base64, a padding error from a wrong passphrase, or a
            // null input, is turned into a null result by the catch below.
            try
            {
                // Get the bytes associated with the input passwords.
                byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
                // FromBase64String throws FormatException on text that is not Base64, so text that
                // was never produced by EncryptString ends in the catch.
                byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

                // First, we must create a password, from which a key will be derived.
                PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);

                // Use the password to generate pseudo-random bytes for the encryption
                // key. 
                byte[] keyBytes = password.GetBytes(keysize / 8);

                // Create uninitialized Rijndael encryption object.
                using RijndaelManaged rijndaelManaged = new RijndaelManaged();

                // It is reasonable to set encryption mode to Cipher Block Chaining
                // (CBC). Use default options for other symmetric key parameters.
                rijndaelManaged.Mode = CipherMode.CBC;

                // Generate decryptor from the existing key bytes and initialization 
                // vector.
                using ICryptoTransform decryptor = rijndaelManaged.CreateDecryptor(keyBytes, initVectorBytes);

                // Define memory stream which will be used to hold encrypted data.
                using MemoryStream memoryStream = new MemoryStream(cipherTextBytes);

                // Define cryptographic stream (always use Read mode for encryption).
                using CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

                // Since at this point we don't know what the size of decrypted data
                // will be, allocate the buffer long enough to hold ciphertext;
                // plaintext is never longer than ciphertext.
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];

                // Start decrypting.
                int decyptedByteCount = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);

                // Release memory stream.
                memoryStream.Close();

                // Release cryptographic stream.
                cryptoStream.Close();

                // Convert decrypted data into a string. 
                // Let us assume that the original plaintext string was UTF8-encoded.
                string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decyptedByteCount);

                // Return decrypted string.   
                return plainText;
            }
            catch (Exception)
            {
                // Callers must treat null as the failure signal. An empty string is a valid
                // result, because it is what empty plaintext decrypts to.
                return null;
            }
        }
    }
}
