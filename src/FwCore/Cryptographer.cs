using System.Security.Cryptography;
using System.Text;

namespace FwCore
{
	public static class Cryptographer
	{
		/// <summary>
		/// Encrypts the first count bytes of the buffer with AES. Its key is the SHA-256 of the key
		/// string and its IV the MD5 of it.
		/// </summary>
		public static byte[] Encrypt(byte[] buffer, int count, string key)
		{
			byte[] keyBytes = Encoding.UTF8.GetBytes(key);
			using (Aes aes = Aes.Create())
			using (SHA256 sha256 = SHA256.Create())
			using (MD5 md5 = MD5.Create())
			{
				aes.Key = sha256.ComputeHash(keyBytes);
				aes.IV = md5.ComputeHash(keyBytes);
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					return encryptor.TransformFinalBlock(buffer, 0, count);
				}
			}
		}
	}
}
