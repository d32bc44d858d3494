/*
 * Reads PEM-style objects through the base reader's likosrxk and turns each one into a key or a
 * key pair. ReadObject routes by type label: a label with a given suffix goes to ReadKeyPair, two
 * exact labels go to the public-key readers, and any other label raises IOException. ReadKeyPair
 * gathers the headers, parses the content into a sequence and builds keys according to the label's
 * prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Torsavex.Licensing;

internal sealed class KeyPemReader : efcrdmfb
{
	public KeyPemReader(System.IO.TextReader reader)
		: base(reader)
	{
	}

	public object ReadObject()
	{
		efcrdmez pemObject = likosrxk();
		if (pemObject == null)
		{
			return null;
		}
		// This test runs before the exact-label tests, so any label with this suffix goes to
		// ReadKeyPair.
		if (pemObject.rxciexwx.EndsWith(efcrdmng.cwdobbgf("", 60595)))
		{
			return ReadKeyPair(pemObject);
		}
		string type = pemObject.rxciexwx;
		if (type == efcrdmng.cwdobbgf("", 61982))
		{
			return ReadPublicKey(pemObject);
		}
		if (type == efcrdmng.cwdobbgf("", 60868))
		{
			return ReadRsaPublicKey(pemObject);
		}
		throw new System.IO.IOException(efcrdmng.cwdobbgf("", 59757) + pemObject.rxciexwx);
	}

	private efcrdmgt ReadRsaPublicKey(efcrdmez pemObject)
	{
		efcrdmmn rsaPublicKey = efcrdmmn.uvfrgnwl(efcrdmjg.ccexfviw(pemObject.rxciexwz));
		return new efcrdmig(false, rsaPublicKey.unrrjusj, rsaPublicKey.unrrjusk);
	}

	private efcrdmgt ReadPublicKey(efcrdmez pemObject)
	{
		return efcrdmgq.ughuhjgz(pemObject.rxciexwz);
	}

	private object ReadKeyPair(efcrdmez pemObject)
	{
		// Cuts off as many trailing characters as string 60326 has, then trims, and the remaining
		// prefix picks one of the branches below.
		string text = pemObject.rxciexwx.Substring(0, pemObject.rxciexwx.Length - efcrdmng.cwdobbgf("", 60326).Length).Trim();
		byte[] content = pemObject.rxciexwz;
		System.Collections.IDictionary headers = new System.Collections.Generic.Dictionary<object, object>();
		System.Collections.IEnumerator enumerator = pemObject.rxciexwy.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				efcrdmey header = (efcrdmey)enumerator.Current;
				// A repeated header name keeps its last value rather than throwing.
				headers[header.sjcqtqfe] = header.sjcqtqff;
			}
		}
		finally
		{
			if (enumerator is System.IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
		// The non-generic IDictionary indexer gives null for an absent key, so a missing header
		// just fails this test.
		if ((string)headers[efcrdmng.cwdobbgf("", 60495)] == efcrdmng.cwdobbgf("", 57440))
		{
			throw new System.NotSupportedException(efcrdmng.cwdobbgf("", 63371));
		}
		try
		{
			efcrdmjl sequence = (efcrdmjl)efcrdmjg.ccexfviw(content);
			efcrdmgt publicKey;
			efcrdmgt privateKey;
			if (text == efcrdmng.cwdobbgf("", 58591))
			{
				if (sequence.txmmpmjf != 9)
				{
					throw new System.InvalidOperationException(efcrdmng.cwdobbgf("", 63569));
				}
				efcrdmmw rsaKey = new efcrdmmw(sequence);
				publicKey = new efcrdmig(false, rsaKey.raggwfdk, rsaKey.raggwfdl);
				privateKey = new efcrdmih(rsaKey.raggwfdk, rsaKey.raggwfdl, rsaKey.raggwfdm, rsaKey.raggwfdn, rsaKey.raggwfdo, rsaKey.raggwfdp, rsaKey.raggwfdq, rsaKey.raggwfdr);
			}
			else if (text == efcrdmng.cwdobbgf("", 59138))
			{
				efcrdmmr ecKey = new efcrdmmr(sequence);
				efcrdmmj algorithm = new efcrdmmj(efcrdmmi.yxxbombh, (efcrdmjb)ecKey.wnwddpdk());
				privateKey = efcrdmgp.jojrqujl(new efcrdmmv(algorithm, ecKey.ypbefwyx()));
				efcrdmkh publicKeyBits = ecKey.wnwddpdj();
				// Without stored public-key bits, the public key is derived from the private key.
				if (publicKeyBits != null)
				{
					publicKey = efcrdmgq.ughuhjha(new efcrdmml(algorithm, publicKeyBits.pbyqufdx()));
				}
				else
				{
					publicKey = efcrdmiq.jgmbnuqs((efcrdmia)privateKey);
				}
			}
			else if (text != null && text.Length == 0)
			{
				// An empty prefix returns one key object, not a pair.
				return efcrdmgp.jojrqujl(efcrdmmv.iubdwjhu(sequence));
			}
			else
			{
				throw new System.ArgumentException(string.Concat(efcrdmng.cwdobbgf("", 61442), text), efcrdmng.cwdobbgf("", 62679));
			}
			return new efcrdmgs(publicKey, privateKey);
		}
		catch (System.IO.IOException)
		{
			throw;
		}
		catch (System.Exception innerException)
		{
			throw new System.InvalidOperationException(string.Concat(efcrdmng.cwdobbgf("", 57444), text, efcrdmng.cwdobbgf("", 58252), innerException.ToString()));
		}
	}
}
