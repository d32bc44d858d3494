/*
 * Holds four byte arrays and an ISignatureProvider, and takes a list of ILicense objects through
 * kghpogid. Work on a single license, a licensee or a restriction is split into private helpers,
 * most of which share a kqbemoib context as their first argument. Every method forwards its boxed
 * arguments to kqbemosj.uivysoxr, some also passing their own MethodInfo. The instance helpers
 * pass this, while the static ones pass null and so get no instance.
 */
using System.Collections.Generic;
namespace Torsavex.Licensing {
internal sealed class kqbemoft {
    private byte[] firstData;
    private byte[] secondData;
    private byte[] thirdData;
    private byte[] fourthData;
    private ISignatureProvider signatureProvider;
    public byte[] mbnjaxvr { get { return (byte[])kqbemosj.uivysoxr(3610099, null, this, null); } }
    public byte[] mbnjaxvs { get { return (byte[])kqbemosj.uivysoxr(3609811, null, this, null); } }
    /// <summary>
    /// The setter writes thirdData directly, but the getter goes through kqbemosj.uivysoxr, so a
    /// value just set is not necessarily the one read back.
    /// </summary>
    public byte[] mbnjaxvt { get { return (byte[])kqbemosj.uivysoxr(3610540, null, this, null); } set { thirdData = value; } }
    /// <summary>
    /// Stores and returns the array reference itself with no copy, so a caller holding the array
    /// sees any later change to its contents.
    /// </summary>
    public byte[] mbnjaxvu { get => fourthData; set => fourthData = value; }
    /// <summary>
    /// Setting it performs no null check.
    /// </summary>
    public ISignatureProvider mbnjaxvv { get => signatureProvider; set => signatureProvider = value; }
    public kqbemoft() {
        // firstData, secondData and fourthData each get a new zero-filled array whose length comes
        // from kqbemorz.uivysowx(0). thirdData gets no array here and stays null until mbnjaxvt is
        // set.
        firstData = new byte[kqbemorz.uivysowx(0)];
        secondData = new byte[kqbemorz.uivysowx(0)];
        mbnjaxvu = new byte[kqbemorz.uivysowx(0)];
    }

    /// <summary>
    /// Internal entry point for a whole list of licenses. Like several helpers below, it passes its
    /// own MethodInfo to kqbemosj.uivysoxr.
    /// </summary>
    internal void kghpogid(IList<ILicense> licenses) { object[] args = new object[] { licenses }; kqbemosj.uivysoxr(3631885, System.Reflection.MethodInfo.GetCurrentMethod(), this, args); }
    /// <summary>
    /// Yields a boolean for a single license without any context, as kghpogij also does.
    /// </summary>
    private bool kghpogie(ILicense license) { object[] args = new object[] { license }; return (bool)kqbemosj.uivysoxr(3629149, System.Reflection.MethodInfo.GetCurrentMethod(), this, args); }
    /// <summary>
    /// Takes no arguments and returns a byte array built from this instance.
    /// </summary>
    private byte[] kghpogif() { return (byte[])kqbemosj.uivysoxr(3612521, null, this, null); }
    /// <summary>
    /// The only boolean result among the helpers that take both a context and a license.
    /// </summary>
    private bool kghpogig(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; return (bool)kqbemosj.uivysoxr(3629747, null, this, args); }
    private void kghpogih(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3616875, System.Reflection.MethodInfo.GetCurrentMethod(), this, args); }
    private void kghpogii(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3467147, null, this, args); }
    private bool kghpogij(ILicense license) { object[] args = new object[] { license }; return (bool)kqbemosj.uivysoxr(3472182, System.Reflection.MethodInfo.GetCurrentMethod(), this, args); }
    private void kghpogik(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3472752, null, this, args); }
    private void kghpogil(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3469939, System.Reflection.MethodInfo.GetCurrentMethod(), this, args); }
    /// <summary>
    /// Instance-level helper for a single Restriction within a context, passing its own MethodInfo;
    /// kghpogiz has the same signature but passes null instead.
    /// </summary>
    private void kghpogim(kqbemoib context, Restriction restriction) { object[] args = new object[] { context, restriction }; kqbemosj.uivysoxr(3460646, System.Reflection.MethodInfo.GetCurrentMethod(), this, args); }
    /// <summary>
    /// From here to kghpogiu the helpers are static: kqbemosj.uivysoxr gets null as the instance,
    /// so these calls carry only the context and the license.
    /// </summary>
    private static void kghpogin(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3458400, System.Reflection.MethodInfo.GetCurrentMethod(), null, args); }
    private static void kghpogio(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3463650, System.Reflection.MethodInfo.GetCurrentMethod(), null, args); }
    private static void kghpogip(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3464145, System.Reflection.MethodInfo.GetCurrentMethod(), null, args); }
    private static void kghpogiq(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3464964, System.Reflection.MethodInfo.GetCurrentMethod(), null, args); }
    private static void kghpogir(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3461867, null, null, args); }
    private static void kghpogis(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3462483, null, null, args); }
    private static void kghpogit(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3614992, System.Reflection.MethodInfo.GetCurrentMethod(), null, args); }
    private static void kghpogiu(kqbemoib context, ILicense license) { object[] args = new object[] { context, license }; kqbemosj.uivysoxr(3615965, System.Reflection.MethodInfo.GetCurrentMethod(), null, args); }
    /// <summary>
    /// The Licensee helpers are static as well; this one returns a boolean, and the next two also
    /// take a context.
    /// </summary>
    private static bool kghpogiv(Licensee licensee) { object[] args = new object[] { licensee }; return (bool)kqbemosj.uivysoxr(3615862, null, null, args); }
    private static void kghpogiw(kqbemoib context, Licensee licensee) { object[] args = new object[] { context, licensee }; kqbemosj.uivysoxr(3612696, null, null, args); }
    private static void kghpogix(kqbemoib context, Licensee licensee) { object[] args = new object[] { context, licensee }; kqbemosj.uivysoxr(3614690, null, null, args); }
    /// <summary>
    /// The Restriction helpers are instance methods, unlike the Licensee ones, because they pass
    /// this to kqbemosj.uivysoxr.
    /// </summary>
    private bool kghpogiy(Restriction restriction) { object[] args = new object[] { restriction }; return (bool)kqbemosj.uivysoxr(3614399, null, this, args); }
    private void kghpogiz(kqbemoib context, Restriction restriction) { object[] args = new object[] { context, restriction }; kqbemosj.uivysoxr(3619028, null, this, args); }
    /// <summary>
    /// Because the parameter is params, a call with no arguments passes an empty array. A call with
    /// a literal null passes a null array, not one holding false.
    /// </summary>
    private static int kghpogja(params bool[] flags) { object[] args = new object[] { flags }; return (int)kqbemosj.uivysoxr(3619705, null, null, args); }
}
}
