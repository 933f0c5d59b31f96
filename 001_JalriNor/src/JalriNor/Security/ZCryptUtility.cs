/*
 * Encrypts and decrypts byte arrays with one shared Rijndael instance, plus wrappers that
 * Base64-encode the ciphertext and UTF-8-encode strings. Each call hashes the UTF-8 password with
 * MD5 for the key and hashes that key again for the IV, setting both on the shared instance before
 * creating its transform, so the same password and data always give the same output. Zero padding
 * leaves added zero bytes on decrypted data: DecryptStrBase64 trims them, the byte-array methods
 * return them.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace JalriNor.Security {
	public static class ZCryptUtility {
		private static SymmetricAlgorithm	_algSymmetric;
		private static MD5CryptoServiceProvider	_algHash;
		
		static ZCryptUtility() {
			_algSymmetric	= new RijndaelManaged();
			_algSymmetric.Padding = PaddingMode.Zeros;
			_algHash		= new MD5CryptoServiceProvider();
		}
		
		public static byte[] Encrypt( byte[] data, string password ) {
			byte[] resultData = null;
			
			_algSymmetric.Key	= CreateKey( password );
			_algSymmetric.IV	= CreateKey( _algSymmetric.Key );
			
			// Only an initial capacity; the MemoryStream grows as needed.
			int size = data.Length + _algSymmetric.BlockSize;
			
			using ( MemoryStream memStream = new MemoryStream( size ) ) {
				using ( ICryptoTransform transformer = _algSymmetric.CreateEncryptor() ) {
					using ( CryptoStream cryptStream = new CryptoStream( memStream, transformer, CryptoStreamMode.Write ) ) {
						cryptStream.Write( data, 0, data.Length );
					}
				}
				// ToArray must come after the CryptoStream is disposed, since disposal writes the
				// final padded block; a closed MemoryStream still allows ToArray.
				resultData = memStream.ToArray();
			}
			
			return resultData;
		}

		public static byte[] Decrypt( byte[] data, string password ) {
			byte[] resultData = null;
			
			_algSymmetric.Key	= CreateKey( password );
			_algSymmetric.IV	= CreateKey( _algSymmetric.Key );
			
			int size = data.Length + _algSymmetric.BlockSize;
			
			using ( MemoryStream memStream = new MemoryStream( size ) ) {
				using ( ICryptoTransform transformer = _algSymmetric.CreateDecryptor() ) {
					using ( CryptoStream cryptStream = new CryptoStream( memStream, transformer, CryptoStreamMode.Write ) ) {
						cryptStream.Write( data, 0, data.Length );
					}
				}
				resultData = memStream.ToArray();
			}
			
			return resultData;
		}

		public static string EncryptBinBase64( byte[] data, string password ) {
			byte[] encryptedData	= Encrypt( data, password );
			string strEncryptedData	= Convert.ToBase64String( encryptedData );
			return strEncryptedData;
		}
		
		public static byte[] DecryptBinBase64( string strData, string password ) {
			byte[] resultData = null;
			
			byte[] binData = null;
			try {
				binData = Convert.FromBase64String( strData );
			}
			catch ( FormatException ) {
			}
			
			if ( binData != null ) {
				resultData = Decrypt( binData, password );
			}
			
			return resultData;
		}
		
		public static string EncryptStrBase64( string strData, string password ) {
			byte[] data = Encoding.UTF8.GetBytes( strData );
			string strEncryptedData = EncryptBinBase64( data, password );
			return strEncryptedData;
		}
		
		public static string DecryptStrBase64( string strData, string password ) {
			byte[] binData			= DecryptBinBase64( strData, password );
			// A null from bad Base64 passes through as null; the trim also strips zero bytes that
			// ended the original string.
			string strDecryptedData	= binData != null ? Encoding.UTF8.GetString( binData, 0, binData.Length ).TrimEnd( '\0' ) : null;
			return strDecryptedData;
		}
		
		private static byte[] CreateKey( string str ) {
			byte[] data		= Encoding.UTF8.GetBytes( str );
			byte[] key		= CreateKey( data );
			
			return key;
		}

		private static byte[] CreateKey( byte[] data ) {
			byte[] key		= _algHash.ComputeHash( data );
			
			return key;
		}
	}
}
