/*
 * Turns a password into Base64 cipher text and back with Rijndael in CBC mode. Encrypt and Decrypt
 * each build a fresh cipher from the same parameters through CreateRijndael, so a text decrypts
 * only with exactly the values it was encrypted with.
 */
namespace NetworkDriveWizard{
	using System;
	using System.Security.Cryptography;
	using System.Text;
	/// <summary>
	/// Encrypts the stored passwords: Rijndael in CBC mode with a key derived from a pass phrase,
	/// the cipher text in Base64.
	/// </summary>
	public class RijndaelSimple
	{
		public static string Encrypt(string plainText, string passPhrase, string saltValue,
			string hashAlgorithm, int passwordIterations, string initVector, int keySize)
		{
			byte[] plain = Encoding.UTF8.GetBytes(plainText);
			ICryptoTransform encryptor = CreateRijndael(passPhrase, saltValue, hashAlgorithm,
				passwordIterations, initVector, keySize).CreateEncryptor();
			// With the default PKCS7 padding the output is whole 16-byte blocks, so even an empty
			// text gives one block, 24 Base64 characters.
			return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
		}

		public static string Decrypt(string cipherText, string passPhrase, string saltValue,
			string hashAlgorithm, int passwordIterations, string initVector, int keySize)
		{
			byte[] cipher = Convert.FromBase64String(cipherText);
			ICryptoTransform decryptor = CreateRijndael(passPhrase, saltValue, hashAlgorithm,
				passwordIterations, initVector, keySize).CreateDecryptor();
			return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
		}

		private static RijndaelManaged CreateRijndael(string passPhrase, string saltValue,
			string hashAlgorithm, int passwordIterations, string initVector, int keySize)
		{
			PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase,
				Encoding.ASCII.GetBytes(saltValue), hashAlgorithm, passwordIterations);
			RijndaelManaged rijndael = new RijndaelManaged();
			rijndael.Mode = CipherMode.CBC;
			// keySize is in bits: 256 gives a 32-byte key.
			rijndael.Key = password.GetBytes(keySize / 8);
			// The IV must be exactly one block, so initVector needs 16 ASCII characters.
			rijndael.IV = Encoding.ASCII.GetBytes(initVector);
			return rijndael;
		}
	}
}
