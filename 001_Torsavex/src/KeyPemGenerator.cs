/// <summary>
/// Turns a key into a PEM-style object made of a type label and byte contents. When the key's
/// jbiiixyl flag is false, the contents come from efcrdmep.ujovrbhe. Otherwise EncodePrivateKey
/// converts the key with efcrdmfj.wdwdahlj and picks a label prefix from its algorithm identifier,
/// accepting three identifiers and throwing ArgumentException for any other.
/// </summary>
internal sealed class KeyPemGenerator : efcrdmfa
{
	private efcrdmgt key;

	public KeyPemGenerator(efcrdmgt key)
	{
		this.key = key;
	}

	public efcrdmez uydfasbw()
	{
		string type;
		byte[] contents;
		if (!key.jbiiixyl)
		{
			type = efcrdmng.cwdobbgf("", 59097);
			contents = efcrdmep.ujovrbhe(key).cswplwnl();
		}
		else
		{
			contents = EncodePrivateKey(key, out var keyType);
			type = keyType + efcrdmng.cwdobbgf("", 60376);
		}
		return new efcrdmez(type, contents);
	}

	private byte[] EncodePrivateKey(efcrdmgt privateKey, out string keyType)
	{
		efcrdmmv privateKeyInfo = efcrdmfj.wdwdahlj(privateKey);
		efcrdmkt algorithm = privateKeyInfo.cnfxqsoz.jwbuares;
		if (algorithm.Equals(efcrdmmu.smsmdquu))
		{
			keyType = efcrdmng.cwdobbgf("", 59623);
		}
		else
		{
			if (!algorithm.Equals(efcrdmmz.nowkbaap) && !algorithm.Equals(efcrdmmi.yxxbombh))
			{
				throw new System.ArgumentException(efcrdmng.cwdobbgf("", 61701) + privateKey.GetType().FullName);
			}
			keyType = efcrdmng.cwdobbgf("", 60221);
		}
		return privateKeyInfo.cnfxqspa.cswplwnj();
	}
}
