/*
 * Persists objects as encrypted files. SaveLocalText serializes an object to XML with
 * XmlSerializer, AES-encrypts the text, and passes the Base64 result to PCStorage.SaveTask.
 * GetLocalText reverses each step in the opposite order. Both sides use
 * Settings.Security.CryptoString as the key, so a file reads back only with that key and a type
 * whose XML shape matches. Encrypt and Decrypt are private and serve only these two methods.
 */
using Taldaria.Settings;
using PCLStorage;
using System;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

using PCLCrypto;

namespace Taldaria.Helpers
{
	public class FileSystem
    {
		/// <summary>
		/// Serializes with XML, encrypts, and writes to the cache. Awaiting it makes the write
		/// complete, or its failure reach the caller, before the next read.
		/// </summary>
		public async static Task SaveLocalText(System.Type t, object Saveable, string filename){

			XmlSerializer xs = new XmlSerializer (t);

			Stream fs = new MemoryStream();
			xs.Serialize (fs, Saveable);

			string xmldata = "";

			// Serialize leaves the stream positioned at its end. Rewinding to zero lets the reader
			// see the whole document instead of an empty string.
			fs.Position = 0;

			// Disposing the reader also disposes the memory stream, which is not needed after this
			// block.
			using (StreamReader sr = new StreamReader(fs))
			{
				xmldata = sr.ReadToEnd ();
			}

			var encryptedstring = Encrypt( xmldata, Taldaria.Settings.Security.CryptoString);

			await PCStorage.SaveTask(filename, encryptedstring);
		}

		public async static Task<object> GetLocalText(System.Type t, string filename){
			// Fails before any decryption if the cache folder or file is absent, because GetTask
			// opens both without creating them.
			string xmldata = Decrypt( await PCStorage.GetTask (filename), Taldaria.Settings.Security.CryptoString);

			XmlSerializer xs = new XmlSerializer (t);
			// The decrypted text is turned back into UTF-8 bytes so the serializer can read it as
			// a stream. Malformed XML or a mismatched type makes Deserialize throw
			// InvalidOperationException.
			MemoryStream ms = new MemoryStream (Encoding.UTF8.GetBytes (xmldata));
			return xs.Deserialize (ms);
		}

        private static string Encrypt(string input, string key)
        {
            // The UTF-8 bytes of the key string are used directly as the AES key, so their length
            // must be a valid AES key size or key creation fails.
            var keyMaterial = WinRTCrypto.CryptographicBuffer.ConvertStringToBinary(key, Encoding.UTF8);
            var symmetricKey = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7).CreateSymmetricKey(keyMaterial);
            var inputBin = WinRTCrypto.CryptographicBuffer.ConvertStringToBinary(input, Encoding.UTF8);
            // PKCS7 pads the input to a multiple of 16 bytes. The cipher bytes are then
            // Base64-encoded so PCStorage can store them as text.
            var encrypt = WinRTCrypto.CryptographicEngine.Encrypt(symmetricKey, inputBin);
            return WinRTCrypto.CryptographicBuffer.EncodeToBase64String(encrypt);
        }

        private static string Decrypt(string input, string key)
        {
            var keyMaterial = WinRTCrypto.CryptographicBuffer.ConvertStringToBinary(key, Encoding.UTF8);
            var symmetricKey = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7).CreateSymmetricKey(keyMaterial);
            // Input must be the Base64 text produced by Encrypt. Anything else makes
            // FromBase64String throw.
            byte[] inputBin = Convert.FromBase64String(input);
            var decrypt = WinRTCrypto.CryptographicEngine.Decrypt(symmetricKey, inputBin);

            // Converts the padding-stripped plaintext bytes back into the XML string that was
            // encrypted.
            return Encoding.UTF8.GetString(decrypt, 0, decrypt.Length);
        }
	}
}
