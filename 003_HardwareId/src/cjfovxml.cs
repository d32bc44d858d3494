/*
 * Limits a check to listed machines and users, and can also throw based on a flag. Each list is a
 * string split on commas or semicolons, and each trimmed entry is compared, ignoring case, with a
 * value from the license info object that the context supplies. A null or empty list sets no
 * limit, and a list with no match returns 3. A false isAllowed throws when licenseInfo.utemjxdm is
 * set; otherwise the base class decides the result.
 */
using System;
using System.Security.Cryptography;

internal sealed class cjfovxml : cjfovxmd
{
	public override string yfcxslgx
	{
		get
		{
			return cjfovxsb.gtvsgygr("", 62992);
		}
	}

	public string bukjdofu
	{
		get
		{
			return this.machineList;
		}
		set
		{
			this.machineList = value;
		}
	}

	public string bukjdofv
	{
		get
		{
			// Reading this value calls uefcgtqy with yfcxslgx and a second string before returning
			// the field. Setting it makes no such call.
			this.uefcgtqy(new object[]
			{
				this.yfcxslgx,
				cjfovxsb.gtvsgygr("", 63527)
			});
			return this.userList;
		}
		set
		{
			this.userList = value;
		}
	}

	public bool? bukjdofw
	{
		get
		{
			this.uefcgtqy(new object[]
			{
				this.yfcxslgx,
				cjfovxsb.gtvsgygr("", 58782)
			});
			return this.isAllowed;
		}
		set
		{
			this.isAllowed = value;
		}
	}

	public cjfovxml()
	{
	}

	public override int xxntvbiv(cjfovxka context, Type type, object instance)
	{
		if (context == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 59301));
		}
		cjfovxjs licenseInfo = (cjfovxjs)context.kcohoxno(typeof(cjfovxjs));
		// Here a missing license info object throws instead of letting the check be skipped.
		if (licenseInfo == null)
		{
			throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 58603));
		}
		string machines = this.machineList;
		if (!string.IsNullOrEmpty(machines))
		{
			// Example: "PC1; pc2" splits into "PC1" and " pc2". After trimming, a machine id of
			// "PC2" matches the second entry.
			string[] machineEntries = machines.Split(new char[]
			{
				',',
				';'
			});
			string machineId = licenseInfo.xuexbmoe(context);
			int index;
			for (index = 0; index < machineEntries.Length; index++)
			{
				if (string.Equals(machineEntries[index].Trim(), machineId, StringComparison.OrdinalIgnoreCase))
				{
					break;
				}
			}
			// The loop stops at the first match, so index equals the entry count only when nothing
			// matched.
			if (index == machineEntries.Length)
			{
				return 3;
			}
		}
		string users = this.userList;
		if (!string.IsNullOrEmpty(users))
		{
			string[] userEntries = users.Split(new char[]
			{
				',',
				';'
			});
			string userName = licenseInfo.utemjxdq;
			int index;
			for (index = 0; index < userEntries.Length; index++)
			{
				if (string.Equals(userEntries[index].Trim(), userName, StringComparison.OrdinalIgnoreCase))
				{
					break;
				}
			}
			if (index == userEntries.Length)
			{
				return 3;
			}
		}
		bool? flag = this.isAllowed;
		// Only an explicit false together with utemjxdm throws. A null or true value lets the
		// check go on to the base class.
		if (flag.HasValue && !flag.Value && licenseInfo.utemjxdm)
		{
			throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 59339));
		}
		return base.xxntvbiv(context, type, instance);
	}

	private string machineList;

	private string userList;

	private bool? isAllowed;
}
