/*
 * Resolves a license through a vnydakxe reader given the context and Settings. When
 * vnydaktx.uwkobdgr supplies a vnydakuy tracker, Store is wrapped in a vnydakve with the tracker's
 * token for the key, and success or exception is reported to the tracker. Otherwise the reader
 * reads Store directly.
 */
using System;

internal sealed class StandardLicenseResolver : LicenseResolver
{
	public override vnydaksx Resolve(string key, vnydakte context, Type type, object instance)
	{
		vnydakuy tracker = default(vnydakuy);
		vnydakxe reader = new vnydakxe();
		reader.rfmdyywb = context;
		reader.rfmdyywa = Settings;
		tracker = (vnydakuy)vnydaktx.uwkobdgr.vgdfxvmk(typeof(vnydakuy));
		if (tracker != null)
		{
			return ResolveTracked(reader, tracker, key, type, instance);
		}
		reader.rfmdyyvz = Store;
		return reader.lohrunbm(key, type, instance);
	}

	private vnydaksx ResolveTracked(vnydakxe reader, vnydakuy tracker, string key, Type type, object instance)
	{
		string text = tracker.ynmnyebc(key);
		reader.rfmdyyvz = new vnydakve(Store, text);
		try
		{
			vnydaksx license = reader.lohrunbm(key, type, instance);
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
