/*
 * Resolves a license through a vnydakyh reader that is given the context and Settings. If
 * vnydaktx.uwkobdgr supplies a vnydakuy tracker, Store is wrapped in a vnydakve carrying the
 * tracker's token for the key, and each found license or thrown exception is reported to the
 * tracker. Otherwise the reader reads Store directly.
 */
using System;

internal sealed class ExtendedLicenseResolver : LicenseResolver
{
	public override vnydaksx Resolve(string key, vnydakte context, Type type, object instance)
	{
		vnydakuy tracker = default(vnydakuy);
		vnydakyh reader = new vnydakyh();
		reader.yncfjgpz = context;
		reader.yncfjgpy = Settings;
		tracker = (vnydakuy)vnydaktx.uwkobdgr.vgdfxvmk(typeof(vnydakuy));
		if (tracker != null)
		{
			return ResolveTracked(reader, tracker, key, type, instance);
		}
		reader.yncfjgpx = Store;
		return reader.dfkjchhg(key, type, instance);
	}

	private vnydaksx ResolveTracked(vnydakyh reader, vnydakuy tracker, string key, Type type, object instance)
	{
		string text = tracker.ynmnyebc(key);
		reader.yncfjgpx = new vnydakve(Store, text);
		try
		{
			vnydaksx license = reader.dfkjchhg(key, type, instance);
			if (license != null)
			{
				tracker.ynmnyebd(text, license);
			}
			return license;
		}
		catch (Exception ex)
		{
			tracker.ynmnyebe(text, ex);
			// A bare throw keeps the original stack trace after the tracker has recorded the
			// failure.
			throw;
		}
	}
}
