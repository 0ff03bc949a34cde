// Stand-in for the PCLCrypto package, which NuGet does not serve here.
// AES on System.Security.Cryptography: CBC, PKCS7, a zero IV when none is passed.
using System;
using System.Text;

namespace PCLCrypto
{
    public enum SymmetricAlgorithm
    {
        AesCbcPkcs7
    }

    public static class WinRTCrypto
    {
        public static CryptographicBuffer CryptographicBuffer { get; } = new CryptographicBuffer();
        public static SymmetricKeyAlgorithmProvider SymmetricKeyAlgorithmProvider { get; } = new SymmetricKeyAlgorithmProvider();
        public static CryptographicEngine CryptographicEngine { get; } = new CryptographicEngine();
    }

    public class CryptographicBuffer
    {
        public byte[] ConvertStringToBinary(string value, Encoding encoding)
        {
            return encoding.GetBytes(value);
        }

        public string EncodeToBase64String(byte[] buffer)
        {
            return Convert.ToBase64String(buffer);
        }
    }

    public class SymmetricKeyAlgorithmProvider
    {
        /// <summary>
        /// The argument is ignored and the same provider comes back, where the package opens the
        /// named algorithm.
        /// </summary>
        public SymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm)
        {
            return this;
        }

        // A key that is not 16, 24 or 32 bytes long is refused here.
        public CryptographicKey CreateSymmetricKey(byte[] keyMaterial)
        {
            var aes = System.Security.Cryptography.Aes.Create();
            aes.Key = keyMaterial;
            aes.Mode = System.Security.Cryptography.CipherMode.CBC;
            aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            return new CryptographicKey(aes);
        }
    }

    public class CryptographicKey
    {
        internal CryptographicKey(System.Security.Cryptography.Aes aes)
        {
            Aes = aes;
        }

        internal System.Security.Cryptography.Aes Aes { get; }
    }

    public class CryptographicEngine
    {
        public byte[] Encrypt(CryptographicKey key, byte[] data, byte[] iv = null)
        {
            using (var encryptor = key.Aes.CreateEncryptor(key.Aes.Key, iv ?? new byte[16]))
                return encryptor.TransformFinalBlock(data, 0, data.Length);
        }

        public byte[] Decrypt(CryptographicKey key, byte[] data, byte[] iv = null)
        {
            using (var decryptor = key.Aes.CreateDecryptor(key.Aes.Key, iv ?? new byte[16]))
                return decryptor.TransformFinalBlock(data, 0, data.Length);
        }
    }
}
