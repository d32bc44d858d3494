/*
 * A static class with no members.
 */
namespace Torsavex.Licensing
{
	static class RestrictionFactory
	{
	}
}
