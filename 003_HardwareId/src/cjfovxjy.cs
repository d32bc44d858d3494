/*
 * Exposes an optional time span and a boolean as read-only properties over private fields.
 */
using System;

internal sealed class cjfovxjy
{
    private TimeSpan? timeout;
    private bool flag;

    // 获取被封装的值 
    public TimeSpan? gwomsluj
    {
        get { return this.timeout; }
    }

    public bool gwomsluk
    {
        get { return this.flag; }
    }
}
