/*
 * Turns a string into Base64 ciphertext and back with one shared DES provider and a fixed key and
 * IV read from static fields. Encrypt sends the UTF-8 bytes through an encrypting CryptoStream
 * into memory and Base64-encodes the result. Decrypt undoes those steps in reverse order, so it
 * only restores strings that Encrypt produced.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Jaldeto.Facade
{
	/// <summary>
	/// Zusammenfassung für Crypter.
	/// </summary>
	public static class Crypter
	{
		#region Members

		// Initial-Vektor und symmetrischer Key - Base64 String
		private static SymmetricAlgorithm	m_CSP	= new DESCryptoServiceProvider();
		private static byte[]				m_key	= Convert.FromBase64String("S0VZX0hFUkU=");
		private static byte[]				m_IV	= Convert.FromBase64String("SVZfSEVSRV8=");

		#endregion

		#region Operations

		public static string Encrypt(string s)
		{
			ICryptoTransform ct = m_CSP.CreateEncryptor(m_key, m_IV);
			byte[] bytes		= Encoding.UTF8.GetBytes(s);
			MemoryStream ms		= new MemoryStream();
			CryptoStream cs		= new CryptoStream(ms, ct, CryptoStreamMode.Write);
			cs.Write(bytes, 0, bytes.Length);
			// FlushFinalBlock writes the padded last block; without it the output would lack its
			// final bytes.
			cs.FlushFinalBlock();
			cs.Close();
			return Convert.ToBase64String(ms.ToArray());
		}

		public static string Decrypt(string s)
		{
			ICryptoTransform ct = m_CSP.CreateDecryptor(m_key, m_IV);
			// Input that is not Base64 throws a FormatException here, before any decryption.
			byte[] bytes		= Convert.FromBase64String(s);
			MemoryStream ms		= new MemoryStream();
			CryptoStream cs		= new CryptoStream(ms, ct, CryptoStreamMode.Write);
			cs.Write(bytes, 0, bytes.Length);
			cs.FlushFinalBlock();
			cs.Close();
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		#endregion
	}
}
