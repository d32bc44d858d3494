/*
 * Builds a tpiafoyg from a key. Null keys, and keys whose iwagwouy flag is set, are rejected. A
 * tpiafoub key is encoded from osxxekjh and osxxekji. A tpiafotw key takes one of two paths
 * depending on anxbevbn, and any other key type throws ArgumentException naming the type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;

internal sealed class PublicKeyInfoFactory
{
	private PublicKeyInfoFactory()
	{
	}

	public static tpiafoyg CreatePublicKeyInfo(tpiafoso key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(tpiafozv.dxjhseum(23712));
		}
		if (key.iwagwouy)
		{
			throw new ArgumentException(tpiafozv.dxjhseum(23752), tpiafozv.dxjhseum(23712));
		}
		if (key is tpiafoub rsaKey)
		{
			return new tpiafoyg(new tpiafoye(tpiafoyp.bduuigci, (tpiafouw)tpiafowm.lxvtnxdi), (tpiafouw)new tpiafoyi(rsaKey.osxxekjh, rsaKey.osxxekji).ysfrfrff());
		}
		if (!(key is tpiafotw ecKey))
		{
			throw new ArgumentException(tpiafozv.dxjhseum(23624) + key.GetType().FullName);
		}
		// When anxbevbn equals a fixed string, anxbevbp is required. The point's mbktgqwr and
		// mbktgqws values fill a 64-byte buffer, 32 bytes each, and the result is wrapped with an
		// algorithm built from anxbevbp.
		if (ecKey.anxbevbn == tpiafozv.dxjhseum(23606))
		{
			if (ecKey.anxbevbp == null)
			{
				throw PlatformHelper.CreateNotImplementedException(tpiafozv.dxjhseum(23585));
			}
			tpiaforo point = ecKey.sbltrhxo;
			tpiaforf x = point.mbktgqwr.otvhevtf();
			tpiaforf y = point.mbktgqws.otvhevtf();
			byte[] encoded = new byte[64];
			ExtractBytes(encoded, 0, x);
			ExtractBytes(encoded, 32, y);
			return new tpiafoyg(new tpiafoye(tpiafoyu.tuisrgas, (tpiafouw)new tpiafoyz(ecKey.anxbevbp, tpiafoyu.tuisrgav).ysfrfrff()), (tpiafouw)new tpiafowp(encoded));
		}
		// On the other path, the parameters come from anxbevbp when it is set. Otherwise they come
		// from the domain's fields and its oyxxuptf() result. The encoded point is placed under
		// that algorithm.
		tpiafoxv parameters;
		if (ecKey.anxbevbp == null)
		{
			tpiafots domain = ecKey.anxbevbo;
			tpiafoxx curve = new tpiafoxx(domain.lvalxmyh, domain.lvalxmyi, domain.lvalxmyj, domain.lvalxmyk, domain.oyxxuptf());
			parameters = new tpiafoxv(curve);
		}
		else
		{
			parameters = new tpiafoxv(ecKey.anxbevbp);
		}
		tpiafovc pointData = (tpiafovc)(object)new tpiafoxz(ecKey.sbltrhxo).ysfrfrff();
		tpiafoye algorithm = new tpiafoye(tpiafoyd.eouxxrgt, (tpiafouw)parameters.ysfrfrff());
		return new tpiafoyg(algorithm, pointData.gscurjba());
	}

	/// <summary>
	/// Writes (xlwedvjd+7)/8 bytes in reverse order, so the last byte of piqwogdh's array lands at
	/// target[offset]; for example, xlwedvjd 256 writes 32 bytes. Each value must fit in its
	/// 32-byte slot of the 64-byte buffer.
	/// </summary>
	private static void ExtractBytes(byte[] target, int offset, tpiaforf value)
	{
		byte[] array = value.piqwogdh();
		int num = (value.xlwedvjd + 7) / 8;
		for (int i = 0; i < num; i++)
		{
			target[offset + i] = array[array.Length - 1 - i];
		}
	}
}
