/*
 * Reports whether the system clock appears to have been set back, by testing whether the temp
 * folder's last access time or any of the newest entries in an event log lies after the end of a
 * reference day, which is today when none is given. Any exception during these checks is swallowed
 * and the method returns false.
 */
using System;
using System.Diagnostics;
using System.IO;

internal static class ClockRollbackChecker
{
    public static bool IsTimeRolledBack(DateTime? referenceDate = null)
    {
        if (!referenceDate.HasValue)
            referenceDate = new DateTime?(DateTime.Today);

        DateTime day = referenceDate.Value.Date;
        // The limit is 23:59:59.000, so a timestamp in the final second of the day, such as
        // 23:59:59.5, already counts as later.
        DateTime endOfDay = day.Add(new TimeSpan(23, 59, 59));

        try
        {
            if (Directory.GetLastAccessTime(Path.GetTempPath()) > endOfDay)
                return true;

            EventLog eventLog = new EventLog(new string(new char[7]
            {
                'A',
                (char)('p' ^ 2),
                (char)('p' ^ 4),
                (char)('l' ^ 11),
                'i',
                (char)('c' ^ 4),
                (char)('a' ^ 11)
            }));

            int index = eventLog.Entries.Count - 1;
            int checkedCount = 0;
            while (index >= 0)
            {
                if (eventLog.Entries[index].TimeGenerated > endOfDay)
                    return true;
                // The test runs before the increment, so at most 102 entries are examined, newest
                // first.
                if (checkedCount > 100)
                    break;
                --index;
                ++checkedCount;
            }
        }
        catch
        {
        }
        return false;
    }
}
