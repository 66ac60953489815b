using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TELVORIX.PaveIR.PPM.SDK
{
    /// <summary>
    /// This class provides a simple wrapper for the RijndaelManaged class, which needs several input parameters. 
    /// It encrypts and decrypts strings with the parameters given by the caller.
    /// </summary>
    public class RijndaelSimple
    {
        /// <summary>
        /// Encrypts the specified plain text using the given parameters and the password given with. 
        /// </summary>
        /// <param name="plainText">Plain text.</param>
        /// <param name="passPhrase">Pass phrase.</param>
        /// <param name="saltValue">Salt value.</param>
        /// <param name="hashAlgorithm">Hash algorithm.</param>
        /// <param name="passwordIterations">Password iterations.</param>
        /// <param name="initVector">Init vector.</param>
        /// <param name="keySize">Key size.</param>
        public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            // The IV bytes must match the cipher block length, which is 16 for the default 128-bit
            // Rijndael block, or CreateEncryptor throws.
            var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            var saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
            // keySize is in bits and is converted to bytes, e.g. 256 gives 32. It must be a key
            // size Rijndael accepts.
            var keyBytes = password.GetBytes(keySize / 8);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
            // Decrypt only restores the text when given the same pass phrase, salt, hash
            // algorithm, iterations, IV and key size.
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            var memoryStream = new MemoryStream();
            var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // FlushFinalBlock writes the padded last block. Without it the final block is missing
            // from the cipher text.
            cryptoStream.FlushFinalBlock();
            var cipherTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();
            // Base64 keeps the result storable as text. Decrypt expects exactly this form.
            return System.Convert.ToBase64String(cipherTextBytes);
        }

        /// <summary>
        /// Decrypts the specified cipher text using RijndaelManaged encryption and the given parameters. 
        /// </summary>
        /// <param name="cipherText">Cipher text.</param>
        /// <param name="passPhrase">Pass phrase.</param>
        /// <param name="saltValue">Salt value.</param>
        /// <param name="hashAlgorithm">Hash algorithm.</param>
        /// <param name="passwordIterations">Password iterations.</param>
        /// <param name="initVector">Init vector.</param>
        /// <param name="keySize">Key size.</param>
        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            var saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            var cipherTextBytes = System.Convert.FromBase64String(cipherText);
            var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
            var keyBytes = password.GetBytes(keySize / 8);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
            var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
            var memoryStream = new MemoryStream(cipherTextBytes);
            var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // Decrypted data is never longer than the cipher text, so a buffer of that length
            // suffices.
            var plainTextBytes = new byte[cipherTextBytes.Length];
            var decryptedByteCount = 0;
            int read;
            while ((read = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                decryptedByteCount += read;
            memoryStream.Close();
            cryptoStream.Close();
            // Only the bytes actually read are decoded, which drops the space left by removed
            // padding.
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }
    }
}
