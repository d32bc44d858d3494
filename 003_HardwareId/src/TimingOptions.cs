/*
 * Read-only holder for an optional delay and an enabled flag.
 */
using System;

internal sealed class TimingOptions
{
	private TimeSpan? delay;

	private bool enabled;

	public TimeSpan? Delay => delay;

	public bool Enabled => enabled;
}
