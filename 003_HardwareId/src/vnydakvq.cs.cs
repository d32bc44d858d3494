/*
 * A second client built on the same base. It supplies its own options type and, when set, applies
 * the static configureOptions to it. Its single-count sendLock is released on explicit disposal.
 */
using System;
using System.Threading;
internal sealed class vnydakvq : vnydakvs {
protected override vnydakvu vgjfykmf() { return new vnydakvr(); }
private static Action<vnydakvr> configureOptions;
private readonly SemaphoreSlim sendLock;
public vnydakvq() { sendLock = new SemaphoreSlim(1); }
protected override void Dispose(bool disposing) { if (disposing) { sendLock.Dispose(); } base.Dispose(disposing); }
protected override void vgjfykmg(vnydakvu options) { if (configureOptions != null) { configureOptions((vnydakvr)options); } }
}
