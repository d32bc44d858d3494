using System.Security.Cryptography;
using System.Management;

internal sealed class PrimaryNotice : NoticeBase
{
    public static readonly PrimaryNotice Instance;
    
    public PrimaryNotice()
    {
    }
    internal PrimaryNotice(CacheOptions options, bool enabled) : base(options, enabled)
    {
    }

    internal override void Notify(ObjectWriterBase writer)
    {
        string operation = "\uE5B4";
        // The dispatcher gets the instance first and the writer second, so this order must stay
        // fixed.
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = writer;
        CallDispatcher.Invoke(operation, arguments);
    }

    /// <summary>
    /// Runs once, before Instance or any other member is first used; the setup call carries no
    /// arguments.
    /// </summary>
    static PrimaryNotice()
    {
        string operation = "\uE5B5";
        object[] arguments = new object[0];
        CallDispatcher.Invoke(operation, arguments);
    }
}

internal sealed class SecondaryNotice : NotificationRaiser
{
    public SecondaryNotice(bool enabled, int level, BindingBase binding) : base(enabled, level, binding)
    {
    }
    
    internal override void RaiseNotification(ObjectWriterBase writer)
    {
        string operation = "\uE5B8";
        // Same argument order as PrimaryNotice.Notify: this, then writer.
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = writer;
        CallDispatcher.Invoke(operation, arguments);
    }
}
