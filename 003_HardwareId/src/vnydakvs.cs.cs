/*
 * Base client that creates its options lazily through the subclass factory. Every read of adywevyk
 * fills any missing identity fields first, so returned options are always initialised.
 */
using System;
internal abstract class vnydakvs : IDisposable {
protected vnydakvu niptgorc;
private bool disposed;
protected abstract vnydakvu vgjfykmf();
public virtual vnydakvu adywevyk { get { tybeapdi(); return niptgorc; } }
/// <summary>
/// The base only records disposal; subclasses release their own resources before calling it.
/// </summary>
protected virtual void Dispose(bool disposing) { if (!disposed) { disposed = true; } }
~vnydakvs() { Dispose(false); }
public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
/// <summary>
/// The configure hook runs only while tbphqukb is null. tbphqukc is filled last because tybeapdl
/// reads tbphqukd, which must already hold the machine name.
/// </summary>
protected void tybeapdi() { if (niptgorc == null) { niptgorc = vgjfykmf(); }; if (niptgorc.tbphqukb == null) { vgjfykmg(niptgorc); }; if (niptgorc.tbphquke == null) { niptgorc.tbphquke = vnydaksr.cqwamyeb().cqwamyec(5); }; if (niptgorc.tbphqukd == null) { niptgorc.tbphqukd = System.Environment.MachineName; }; if (niptgorc.tbphqukc == null) { niptgorc.tbphqukc = tybeapdl(); } }
/// <summary>
/// Hashes the machine name and entry-assembly name joined by a colon. GetEntryAssembly returns null
/// in some hosts, which would make this throw.
/// </summary>
protected virtual string tybeapdl() { var applicationName = System.Reflection.Assembly.GetEntryAssembly().GetName().Name; return vnydakxx.odpbrhss(niptgorc.tbphqukd + vnydalay.kaikkoud(":", 60952) + applicationName).ToString(vnydalay.kaikkoud("x2", 60207)); }
protected virtual void vgjfykmg(vnydakvu options) { }
protected vnydakvs() { }
}
