/*
 * Two lists of feature names, one to include and one to exclude.
 */
using System.Collections.Generic;

internal interface IFeatureFilter
{
	IEnumerable<string> Included { get; }

	IEnumerable<string> Excluded { get; }
}
