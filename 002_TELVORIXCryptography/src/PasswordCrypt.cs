using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TELVORIX.Cryptography
{
    /// <summary>
    /// Encrpyts raw passwords prior to storage and decrypts
    /// encrypted passwords on retrieval.
    /// </summary>
    public static class PasswordCrypt
    {
        #region Data
        /// <summary>
        /// Stored passwords can only be decrypted with exactly these values. Changing any of them
        /// breaks every value already stored.
        /// </summary>
        static readonly byte[] PASS_PHRASE = new byte[19];
        static readonly byte[] SALT_VALUE = new byte[22];
        static readonly byte[] INIT_VECTOR = new byte[16];
        static readonly string HASH_ALGORITHM = "SHA1";
        static readonly int PASSWORD_ITTERATIONS = 11;
        static readonly int KEY_SIZE = 256;
        #endregion

        /// <summary>
        /// Encrypts a password
        /// </summary>
        /// <param name="strToEncrypt">The password to encrypt</param>
        /// <returns>An encrypted cypher text string</returns>
        public static string EncryptPassword(string strToEncrypt)
        {
            // An empty string is allowed and still encrypts to one padded block.
            if (strToEncrypt == null)
                throw new ArgumentNullException("strToEncrypt");

            return Encrypt(strToEncrypt, PASS_PHRASE, SALT_VALUE, HASH_ALGORITHM, PASSWORD_ITTERATIONS, INIT_VECTOR, KEY_SIZE);
        }

        /// <summary>
        /// Encrypt a string into a Base64 cypher text using AES (Rijndael)
        /// </summary>
        /// <param name="plainText">Text to be encrypted</param>
        /// <param name="passPhrase">Password to use for key derivation</param>
        /// <param name="saltValue">Salt Value to use for key derivation</param>
        /// <param name="hashAlgorithm">Hashing algorithm, e.g. SHA1</param>
        /// <param name="passwordIterations">Number of iterations for key derivation</param>
        /// <param name="initVector">Initialization vector (16 bytes)</param>
        /// <param name="keySize">Key length in bits (128, 192 or 256)</param>
        /// <returns>An encrypted cypher text string</returns>
        public static string Encrypt(string plainText, byte[] passPhrase, byte[] saltValue, string hashAlgorithm, int passwordIterations, byte[] initVector, int keySize)
        {
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);

            // Works on copies, so the caller's arrays are not handed to the key derivation or
            // cipher directly.
            byte[] passPhraseCopy = new byte[passPhrase.Length];
            passPhrase.CopyTo(passPhraseCopy, 0);

            byte[] saltValueCopy = new byte[saltValue.Length];
            saltValue.CopyTo(saltValueCopy, 0);

            byte[] initVectorCopy = new byte[initVector.Length];
            initVector.CopyTo(initVectorCopy, 0);

            string cipherText = null;
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhraseCopy, saltValueCopy, hashAlgorithm, passwordIterations))
            {
                // Key length is in bits, so 256 gives a 32-byte key. Decrypt must derive it from
                // the same inputs to get the same key.
                byte[] keyBytes = password.GetBytes(keySize / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    // Must match the mode used by Encrypt.
                    symmetricKey.Mode = CipherMode.CBC;
                    using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorCopy))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                            // Writes the padded final block; without it the last block is missing
                            // from the output. It must run before ToArray.
                            cryptoStream.FlushFinalBlock();
                            // With the default PKCS7 padding, a 5-byte password gives 16 cipher
                            // bytes (24 Base64 characters), and a 16-byte password gives 32 (44
                            // characters). An empty string still gives one 16-byte block.
                            cipherText = Convert.ToBase64String(memoryStream.ToArray());
                        }
                    }
                }
            }
            return cipherText;
        }

        /// <summary>
        /// Decrypts an encrypted password 
        /// </summary>
        /// <param name="strToDecrypt">Encrypted password stored in the daatabase</param>
        /// <returns>The decrypted password</returns>
        public static string DecryptPassword (string strToDecrypt)
        {
            if (strToDecrypt == null)
                throw new ArgumentNullException("strToDecrypt");

            return Decrypt(strToDecrypt, PASS_PHRASE, SALT_VALUE, HASH_ALGORITHM, PASSWORD_ITTERATIONS, INIT_VECTOR, KEY_SIZE);
         }

        /// <summary>
        /// Decrypt a Base64 cypher text into a string using AES (Rijndael)
        /// </summary>
        /// <param name="cipherText">Encrypted text</param>
        /// <param name="passPhrase">Password to use for key derivation</param>
        /// <param name="saltValue">Salt Value to use for key derivation</param>
        /// <param name="hashAlgorithm">Hashing algorithm, e.g. SHA1</param>
        /// <param name="passwordIterations">Number of iterations for key derivation</param>
        /// <param name="initVector">Initialization vector (16 bytes)</param>
        /// <param name="keySize">Key length in bits (128, 192 or 256)</param>
        /// <returns>The decrypted password</returns>
        public static string Decrypt(string cipherText, byte[] passPhrase, byte[] saltValue, string hashAlgorithm, int passwordIterations, byte[] initVector, int keySize)
        {
            // Throws FormatException if the stored value is not valid Base64.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            byte[] passPhraseCopy = new byte[passPhrase.Length];
            passPhrase.CopyTo(passPhraseCopy, 0);

            byte[] saltValueCopy = new byte[saltValue.Length];
            saltValue.CopyTo(saltValueCopy, 0);

            byte[] initVectorCopy = new byte[initVector.Length];
            initVector.CopyTo(initVectorCopy, 0);

            string plainText = null;

            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhraseCopy, saltValueCopy, hashAlgorithm, passwordIterations))
            {
                byte[] keyBytes = password.GetBytes(keySize / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorCopy))
                    {
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                            // Padding only ever adds bytes, so the decrypted output never exceeds
                            // the ciphertext length and this buffer is always large enough.
                            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                            int decryptedByteCount = 0;
                            int bytesRead;
                            // Read may return fewer bytes than asked for, so keep reading until it
                            // returns 0.
                            while ((bytesRead = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                                decryptedByteCount += bytesRead;
                            // Decode only the bytes actually read; the rest of the buffer still
                            // holds zeros.
                            plainText = System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                        }
                    }
                }
            }

            return plainText;
        }
    }
}
