/*
 * Session record that cjfovxmc fills with call entries and cjfovxly stores by key. hmxbkroy copies
 * an identifier, a description, a status and three timestamps out of a cjfovxjt, plus two strings
 * from each of its two nested objects when they are present; a null argument leaves the record
 * unchanged. The three dictionaries keyed by cjfovxma are created once and exposed directly, so
 * callers add entries to them in place, and the three IEnumerable properties yield their values.
 */
using System;
using System.Collections.Generic;

internal sealed class cjfovxmb : cjfovxlw
{
	public cjfovxjt eifhrldo
	{
		get
		{
			return this.source;
		}
		private set
		{
			this.source = value;
		}
	}

	public Exception eifhrldp
	{
		get
		{
			return this.error;
		}
		set
		{
			this.error = value;
		}
	}

	public string eifhrldq
	{
		get
		{
			return this.identifier;
		}
		private set
		{
			this.identifier = value;
		}
	}

	public string eifhrldr
	{
		get
		{
			return this.description;
		}
		private set
		{
			this.description = value;
		}
	}

	private int? StatusCode
	{
		set
		{
			this.statusCode = value;
		}
	}

	public DateTime? eifhrlds
	{
		get
		{
			return this.startedUtc;
		}
		private set
		{
			this.startedUtc = value;
		}
	}

	public DateTime? eifhrldt
	{
		get
		{
			return this.updatedUtc;
		}
		private set
		{
			this.updatedUtc = value;
		}
	}

	public DateTime? eifhrldu
	{
		get
		{
			return this.endedUtc;
		}
		private set
		{
			this.endedUtc = value;
		}
	}

	public string eifhrldv
	{
		get
		{
			return this.primaryInfo;
		}
		private set
		{
			this.primaryInfo = value;
		}
	}

	public string eifhrldw
	{
		get
		{
			return this.secondaryInfo;
		}
		private set
		{
			this.secondaryInfo = value;
		}
	}

	public string eifhrldx
	{
		get
		{
			return this.extraInfo;
		}
		private set
		{
			this.extraInfo = value;
		}
	}

	public string eifhrldy
	{
		get
		{
			return this.extraDetail;
		}
		private set
		{
			this.extraDetail = value;
		}
	}

	public Dictionary<cjfovxma, cjfovxlz> eifhrldl
	{
		get
		{
			return this.primaryEntries;
		}
	}

	public Dictionary<cjfovxma, cjfovxlz> eifhrldm
	{
		get
		{
			return this.secondaryEntries;
		}
	}

	public Dictionary<cjfovxma, cjfovxlz> eifhrldn
	{
		get
		{
			return this.resultEntries;
		}
	}

	public IEnumerable<cjfovxlv> eifhrldz
	{
		get
		{
			return this.eifhrldl.Values;
		}
	}

	public IEnumerable<cjfovxlv> eifhrlea
	{
		get
		{
			return this.eifhrldm.Values;
		}
	}

	public IEnumerable<cjfovxlv> eifhrleb
	{
		get
		{
			return this.eifhrldn.Values;
		}
	}

	/// <summary>
	/// The dictionaries are readonly and built here, so eifhrldl, eifhrldm and eifhrldn are never
	/// null on any instance.
	/// </summary>
	public cjfovxmb()
	{
		this.primaryEntries = new Dictionary<cjfovxma, cjfovxlz>();
		this.secondaryEntries = new Dictionary<cjfovxma, cjfovxlz>();
		this.resultEntries = new Dictionary<cjfovxma, cjfovxlz>();
	}

	public void hmxbkroy(cjfovxjt data)
	{
		if (data == null)
		{
			return;
		}
		// These scalars are overwritten every time, even with null, so the latest source wins for
		// them.
		this.eifhrldo = data;
		this.eifhrldq = data.whdxgcbw;
		this.eifhrldr = data.whdxgcbx;
		this.StatusCode = data.whdxgcby;
		this.eifhrlds = data.whdxgcbz;
		this.eifhrldt = data.whdxgcca;
		this.eifhrldu = data.whdxgccb;
		// When whdxgccc or whdxgccd is null, the matching pair of fields keeps its earlier values
		// instead of being cleared, so a record updated from several sources can still hold
		// strings from an older one.
		cjfovxkp details = data.whdxgccc;
		if (details != null)
		{
			this.eifhrldv = details.gxrlrpqq;
			this.eifhrldw = details.gxrlrpqo;
		}
		cjfovxlh extra = data.whdxgccd;
		if (extra != null)
		{
			this.eifhrldx = extra.wrorhgas;
			this.eifhrldy = extra.wrorhgat;
		}
	}

	private cjfovxjt source;

	private Exception error;

	private string identifier;

	private string description;

	private int? statusCode;

	private DateTime? startedUtc;

	private DateTime? updatedUtc;

	private DateTime? endedUtc;

	private string primaryInfo;

	private string secondaryInfo;

	private string extraInfo;

	private string extraDetail;

	private readonly Dictionary<cjfovxma, cjfovxlz> primaryEntries;

	private readonly Dictionary<cjfovxma, cjfovxlz> secondaryEntries;

	private readonly Dictionary<cjfovxma, cjfovxlz> resultEntries;
}
