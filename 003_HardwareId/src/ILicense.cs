/*
 * Holds a license's key, id, type and product, its licensee, an optional quantity and issue,
 * update and expiry dates. It also holds collections of features, fields, components, restrictions
 * and signatures. Nullable members are values a license may leave unset.
 */
using System;
using System.Collections.Generic;

internal interface ILicense
{
	string LicenseKey { get; }

	string Id { get; set; }

	string Type { get; set; }

	int? Quantity { get; set; }

	DateTime? ExpireDate { get; set; }

	DateTime? IssueDate { get; set; }

	DateTime? UpdateDate { get; set; }

	cjfovxkp Product { get; set; }

	cjfovxlh Licensee { get; set; }

	ICollection<string> Features { get; }

	ICollection<string> Fields { get; }

	ICollection<cjfovxjl> Components { get; }

	ICollection<cjfovxjm> Restrictions { get; }

	ICollection<cjfovxmd> Signatures { get; }
}
