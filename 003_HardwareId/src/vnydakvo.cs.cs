/*
 * Sends requests one at a time through a sender that is created on first use. It also records
 * rate-limit, throttle and reset outcomes in storage objects keyed by name, and raises the
 * matching event for each. bmhipxaf holds sendLock for the whole awaited send, so concurrent
 * callers queue instead of overlapping. Every outcome method derives its storage key from the name
 * and two option values, then writes or clears storage, updates rateLimitTracker where needed, and
 * notifies handlers last. LoadStorage throws unless wrvwlgjl reports true, so bmhipxai and
 * bmhipxal only succeed after an entry has been written.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
internal sealed class vnydakvo : vnydakvs {
/// <summary>
/// Returns vnydakvp so that the cast in fdxadbhk succeeds.
/// </summary>
protected override vnydakvu vgjfykmf() { return new vnydakvp(); }
/// <summary>
/// Shared by all instances; vgjfykmg applies it only when it is non-null.
/// </summary>
private static Action<vnydakvp> configureOptions;
/// <summary>
/// An initial count of one lets exactly one send run at a time.
/// </summary>
private readonly SemaphoreSlim sendLock;
private vnydakvy rateLimitTracker;
public vnydakvo() { sendLock = new SemaphoreSlim(1); rateLimitTracker = new vnydakvy(this); }
/// <summary>
/// The semaphore is released only on explicit disposal, because managed objects must not be touched
/// from the finalizer path.
/// </summary>
protected override void Dispose(bool disposing) { if (disposing) { sendLock.Dispose(); } base.Dispose(disposing); }
protected override void vgjfykmg(vnydakvu options) { if (configureOptions != null) { configureOptions((vnydakvp)options); } }
private vnydakwd sender;
/// <summary>
/// The sender is created once and cached, so later calls never recheck oawqbeoy. While oawqbeoy is
/// null, every call throws NotSupportedException.
/// </summary>
internal vnydakwd bmhipxae() { if (sender == null) { if (fdxadbhk.oawqbeoy != null) { sender = new vnydakwb(this); } else { throw new NotSupportedException(vnydalay.kaikkoud("The supplied Http sender is not available on the current platform.", 60039)); } }; return sender; }
/// <summary>
/// A null url throws before the lock is taken. The lock wait does not receive cancellationToken, so
/// only the send itself can be cancelled. The finally block releases the lock even when the send
/// throws.
/// </summary>
public async Task<vnydakwy> bmhipxaf(string url, Type responseType = null, object state = null, CancellationToken cancellationToken = default(CancellationToken)) { if (url == null) { throw new ArgumentNullException(vnydalay.kaikkoud("Cannot send request while in worker. url cannot be null.", 62175)); }; await sendLock.WaitAsync(); try { return await bmhipxae().ylqmkobb(url, responseType, state, cancellationToken);}finally {sendLock.Release();};
}
/// <summary>
/// Copies the options' sender and handler settings onto the request before building it. The result
/// is already complete when returned.
/// </summary>
protected internal Task<vnydaksx> bmhipxba(string operation, string address, Type responseType, object state, CancellationToken cancellationToken) { vnydaksj request = vnydaksj.xvvplbdp(address); vnydakvp options = fdxadbhk; request.aaumyiji = options.tcwxcmtf; request.aaumyijj = options.tcwxcmtg; return Task.FromResult<vnydaksx>(request.xvvplbdx(address, vnydakro.wnyhbexh, responseType, state)); }
private EventHandler<vnydakvz> requestHandler;
public vnydakvp fdxadbhk { get { return (vnydakvp)base.adywevyk; } }
private EventHandler<vnydakvx> messageHandler;
/// <summary>
/// Copies the handler into a local first, so an unsubscribe between the null check and the call
/// cannot cause a null dereference.
/// </summary>
internal void bmhipxao(object message) { vnydakvx args = new vnydakvx(message); var evt = messageHandler; if (evt == null) { return; } evt(this, args); }
/// <summary>
/// Persists the name, limit and reset span before touching the tracker. The tracker gets the same
/// resetAfter and name between its ssbeqflo and ssbeqfln calls, and the event is raised only after
/// both are done.
/// </summary>
internal void bmhipxag(string name, vnydakyx limit) { vnydalar storage = new vnydalar(BuildStorageKey(name)); TimeSpan resetAfter = limit.qwykujfm.niwlypkh(); storage.sbktncej = name; storage.sbktncek = limit.qwykujfi; storage.sbktncem = resetAfter; storage.wrvwlgjn(); rateLimitTracker.ssbeqflo(); rateLimitTracker.acpfxtpe = resetAfter; rateLimitTracker.acpfxtpd = name; rateLimitTracker.ssbeqfln(); var evt = rateLimitedHandler; if (evt == null) { return; } evt(this, new vnydakwn(name, limit)); }
private EventHandler<vnydakwn> rateLimitedHandler;
private EventHandler<vnydakwo> rateLimitFailedHandler;
internal void bmhipxah(string name, Exception error) { var evt = rateLimitFailedHandler; if (evt == null) { return; } evt(this, new vnydakwo(name, error)); }
private EventHandler<vnydakwl> rateLimitReleasedHandler;
/// <summary>
/// Calls ssbeqflo on the tracker first, then loads the entry, which throws if it has not been
/// written.
/// </summary>
internal vnydalar bmhipxai(string name) { rateLimitTracker.ssbeqflo(); return LoadStorage(name); }
private EventHandler<vnydakwm> rateLimitReleaseFailedHandler;
internal void bmhipxaj(string name, vnydalar storage, vnydakyz result) { storage.wrvwlgjo(); var evt = rateLimitReleasedHandler; if (evt == null) { return; } evt(this, new vnydakwl(name, result)); }
internal void bmhipxak(string name, vnydalar storage, Exception error) { var evt = rateLimitReleaseFailedHandler; if (evt == null) { return; } evt(this, new vnydakwm(name, error)); }
internal vnydalar bmhipxal(string name) { return LoadStorage(name); }
/// <summary>
/// Replaces the stored span with the time left until the result's moment. For example, a moment 90
/// s ahead stores 90 s, and a moment already past stores a negative span. When ufqdnsel is null,
/// the existing span is kept.
/// </summary>
internal void bmhipxam(vnydalar storage, vnydakzb result) { if (result.ufqdnsel != null) { storage.sbktncem = result.ufqdnsel.rferjtqn() - DateTime.UtcNow; } storage.wrvwlgjn(); }
private EventHandler<vnydakwg> throttledHandler;
internal void bmhipxan(vnydakwt request) { vnydakvz args = new vnydakvz(request); var evt = requestHandler; if (evt == null) { return; } evt(this, args); }
/// <summary>
/// Same storage write as bmhipxag, but the tracker is not touched.
/// </summary>
internal void bmhipxap(string name, vnydakzd throttle) { var storage = new vnydalar(BuildStorageKey(name)); storage.sbktncej = name; storage.sbktncek = throttle.lkunsoen; if (throttle.lkunsoeo != null) { storage.sbktncem = throttle.lkunsoeo.rferjtqn() - DateTime.UtcNow; } storage.wrvwlgjn(); var evt = throttledHandler; if (evt == null) { return; } evt(this, new vnydakwg(name, throttle)); }
private EventHandler<vnydakwh> throttleFailedHandler;
/// <summary>
/// Returns the args even when no handler is attached, so the caller can inspect them afterwards.
/// </summary>
internal vnydakwh bmhipxaq(string name, Exception error) { var args = new vnydakwh(name, error); var evt = throttleFailedHandler; if (evt == null) { } else { evt(this, args); }; return args; }
private EventHandler<vnydakwi> resetHandler;
/// <summary>
/// Clears storage before the event, so handlers observe the reset state.
/// </summary>
internal void bmhipxar(string name, vnydakzf result) { ClearStorage(name); var evt = resetHandler; if (evt == null) { return; } evt(this, new vnydakwi(name, result)); }
private EventHandler<vnydakwj> resetFailedHandler;
internal void bmhipxas(string name, Exception error) { var evt = resetFailedHandler; if (evt == null) { return; } evt(this, new vnydakwj(name, error)); }
private EventHandler<vnydakwp> completedHandler;
internal void bmhipxat(string name, vnydakzh result, vnydaksx response) { var evt = completedHandler; if (evt == null) { return; } evt(this, new vnydakwp(name, result, response)); }
private EventHandler<vnydakwq> completionFailedHandler;
internal void bmhipxau(string name, Exception error) { var evt = completionFailedHandler; if (evt == null) { return; } evt(this, new vnydakwq(name, error)); }
/// <summary>
/// Replace removes every occurrence, not only a suffix: "RateExtensionLimit" becomes "RateLimit".
/// As a result, "Foo" and "FooExtension" share a key. A null name throws.
/// </summary>
private string BuildStorageKey(string name) { vnydakvp options = fdxadbhk; return string.Format(vnydalay.kaikkoud("{0}_{1}_{2}", 62213), name.Replace(vnydalay.kaikkoud("Extension", 59259), ""), options.tbphqukc, options.tbphquke); }
private vnydalar LoadStorage(string name) { vnydalar storage = new vnydalar(BuildStorageKey(name)); if (!storage.wrvwlgjl()) { throw new InvalidOperationException(vnydalay.kaikkoud("Rate limit must be checked and allowed prior to retrieving it", 61648)); }; storage.wrvwlgjm(); return storage; }
/// <summary>
/// Clears the entry only when its stored name matches exactly, so a different name that maps to the
/// same key is left alone. Any failure is swallowed, so bmhipxar still raises its event.
/// </summary>
private void ClearStorage(string name) { try { vnydalar storage = new vnydalar(BuildStorageKey(name)); storage.wrvwlgjm(); if (storage.sbktncej == name) { storage.wrvwlgjo(); } } catch (Exception) { } }
}
