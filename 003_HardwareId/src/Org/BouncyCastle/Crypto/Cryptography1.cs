using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.Text;

namespace Org.BouncyCastle.Crypto
{
	/// <summary>
	/// A class that provides a basic implementation of an Advanced Encryption Standard (AES) encryptor/decryptor using
	/// specific padding and implementing the basic a block cipher algorithm
	/// </summary>
	sealed class Cryptography1
    {
		//constructor
		public Cryptography1()
		{
			//use basic block cipher enigne that implements AES algorithm
			//works for 128-bit blocks only -> AES standard
			this.baseEngine = new AesEngine();

			//listen out for specific char encoding type, may need changing
			this.encoding = (Encoding.UTF8);

			this.pad = new Pkcs7Padding();
		}

		/// <summary>
		/// decrypts a set of bytes using a symmetric secret
		/// </summary>
		/// <param name="bytesForDecryption">the encrypted bytes that need to be decrypted</param>
		/// <param name="secretKey">the secret used to decrypt the data</param>
		/// <returns>a set of bytes which represent the decrypted data</returns>
		public byte[] decryptData(byte[] bytesForDecryption, byte[] secretKey)
		{
			return CryptoAlgoProcessData(false, bytesForDecryption, secretKey);
		}

		/// <summary>
		/// encrypts a set of bytes using symmetric secret
		/// </summary>
		/// <param name="bytesForEncryption">the bytes culled from a string that need to be encrypted</param>
		/// <param name="secretKey">the secret used to encrypt the data</param>
		/// <returns>a set of encrypted bytes</returns>
		public byte[] encryptData(byte[] bytesForEncryption, byte[] secretKey)
		{
		   //call helper method for processing the data using the specified algo
			return CryptoAlgoProcessData(true, bytesForEncryption, secretKey);
		}

		/// <summary>
		/// method that processes the data for the cryptography algorithm
		/// </summary>
		/// <param name="forEncryption">true or false, determines if data is encrypted or not</param>
		/// <param name="inputData">bytes which are to be encrypted or decrypted</param>
		/// <param name="secret">the symmetric key used to encrypt or decrypt the data</param>
		/// <returns>encrypted or decrypted data -> can throw a cryptography exception</returns>
		private byte[] CryptoAlgoProcessData(bool forEncryption, byte[] inputData, byte[] secret)
		{
			//if padding is null, just set bufferedCipher to be based off the 
			//cipher core if else, set it with padding
			this.cipher = (pad == null) ? new PaddedBufferedBlockCipher(baseEngine)
			   : new PaddedBufferedBlockCipher(baseEngine, pad);
			
			//data to return
			byte[] result;

			try
			{
				//set cipher up for encryption or decryption and pass in the secret
				cipher.Init(forEncryption, new KeyParameter(secret));
				result = cipher.DoFinal(inputData);
			}
			catch (CryptoException ce)
			{
				throw new Exception(ce.Message);
			}

			return result;
		}

		private readonly Encoding encoding;
		private readonly IBlockCipher baseEngine;
		private PaddedBufferedBlockCipher cipher;
		private IBlockCipherPadding pad;
	}
}
