/*
 * Runs a repeating timer: starting it sets a period of two thirds of nlxfqilg. Each tick checks
 * under the lock that the timer still exists, then calls ufldhsmy with nlxfqilf. Unless the
 * result's uleulnwg is true, the period is reset from the returned uleulnwh. Stopping disposes the
 * timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

internal sealed class cjfovxmw
{
    private readonly cjfovxmm licenseContext;
    /// <summary>
    /// Guards the timer field, which start, stop and ticks on pool threads all read or replace.
    /// </summary>
    private readonly SemaphoreSlim timerLock = new SemaphoreSlim(1, 1);
    private Timer timer;

    public cjfovxmw(cjfovxmm licenseContext)
    {
        if (licenseContext == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 60663));
        }

        this.licenseContext = licenseContext;
    }

    public string nlxfqilf { get; set; }

    public TimeSpan nlxfqilg { get; set; }

    /// <summary>
    /// Starts the periodic renewal, or reschedules it if already running.
    /// </summary>
    public void oewcajhk()
    {
        ScheduleRefresh(nlxfqilg, true);
    }

    /// <summary>
    /// Stops the periodic renewal.
    /// </summary>
    public void oewcajhl()
    {
        timerLock.Wait();
        try
        {
            if (timer == null)
            {
                return;
            }

            timer.Dispose();
            timer = null;
        }
        finally
        {
            timerLock.Release();
        }
    }

    private void ScheduleRefresh(TimeSpan lifetime, bool createIfMissing)
    {
        double milliseconds = lifetime.TotalMilliseconds;
        // A negative lifetime, such as an uleulnwh already in the past, leaves the timer
        // unchanged.
        if (milliseconds < 0d)
        {
            return;
        }

        // Renew after two thirds of the remaining lifetime.
        int period = (int)Math.Ceiling(2d * milliseconds / 3d);

        timerLock.Wait();
        try
        {
            if (timer == null)
            {
                // Ticks pass false, so a tick that finishes after stop cannot create the timer
                // again.
                if (createIfMissing)
                {
                    timer = new Timer(OnTimerElapsed, null, period, period);
                }
            }
            else
            {
                timer.Change(period, period);
            }
        }
        finally
        {
            timerLock.Release();
        }
    }

    private async Task RefreshAsync(object state)
    {
        try
        {
            await timerLock.WaitAsync();
            try
            {
                if (timer == null)
                {
                    return;
                }
            }
            finally
            {
                timerLock.Release();
            }

            // Any failure here is caught and ignored, so the current period keeps running.
            var result = await licenseContext.phwwggsz().ufldhsmy(nlxfqilf, default(CancellationToken));
            if (result.uleulnwg)
            {
                return;
            }

            ScheduleRefresh(result.uleulnwh - DateTime.UtcNow, false);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Timer callbacks must return void, so this wraps the awaitable RefreshAsync.
    /// </summary>
    private async void OnTimerElapsed(object state)
    {
        await RefreshAsync(state);
    }
}
