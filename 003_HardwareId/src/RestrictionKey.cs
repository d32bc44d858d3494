/*
 * Builds the hash key for a restriction's time checkpoint. It joins the clock guard prefix, the
 * license id, the type id and the name, in that order. A null guard or a null license simply
 * leaves out its part.
 */
using System.Text;

internal static class RestrictionKey {
    public static string Compute(Restriction restriction, ClockGuard clockGuard) {
        StringBuilder stringBuilder = new StringBuilder();
        if (clockGuard != null) {
            stringBuilder.Append(clockGuard.KeyPrefix);
        }
        if (restriction.License != null) {
            stringBuilder.Append(restriction.License.Id);
        }
        stringBuilder.Append(restriction.TypeId);
        stringBuilder.Append(restriction.Name);
        return HashHelper.GetHashString(stringBuilder.ToString());
    }
}
