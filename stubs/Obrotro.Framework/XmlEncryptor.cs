// Stand-in for XmlEncryptor of Obrotro.Framework (the maker's framework, not available): reads and
// writes the XML of a DataSet encrypted with AES. The key comes from the password through
// Rfc2898DeriveBytes, salted with the SHA-256 hash of the user; the file holds the random IV
// followed by the cipher text. Files of the original format cannot be read.
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Obrotro.Framework
{
	public class XmlEncryptor
	{
		private readonly byte[] m_Key;

		public XmlEncryptor(string user, string password)
		{
			using (SHA256 sha = SHA256.Create())
			using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, sha.ComputeHash(Encoding.UTF8.GetBytes(user)), 10000))
				m_Key = kdf.GetBytes(32);
		}

		public void ReadEncryptedXml(DataSet ds, string fileName)
		{
			using (FileStream file = File.OpenRead(fileName))
			using (Aes aes = Aes.Create())
			{
				byte[] iv = new byte[16];
				if (file.Read(iv, 0, iv.Length) != iv.Length)
					throw new CryptographicException("The encrypted file is too short: " + fileName);
				using (CryptoStream cs = new CryptoStream(file, aes.CreateDecryptor(m_Key, iv), CryptoStreamMode.Read))
					ds.ReadXml(cs);
			}
		}

		public void WriteEncryptedXml(DataSet ds, string fileName)
		{
			using (FileStream file = File.Create(fileName))
			using (Aes aes = Aes.Create())
			{
				aes.GenerateIV();
				file.Write(aes.IV, 0, aes.IV.Length);
				using (CryptoStream cs = new CryptoStream(file, aes.CreateEncryptor(m_Key, aes.IV), CryptoStreamMode.Write))
					ds.WriteXml(cs);
			}
		}
	}
}
