using System.Collections.Generic;
using System.ComponentModel;

namespace HardwareId
{
  /// <summary>
  /// Request-side status information.
  /// </summary>
  [DesignerCategory("Component"), EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class RequestInfo
  {
    private bool flag1;

    public bool Flag1 { set { flag1 = value; } }

    private bool flag2;

    public bool Flag2 { set { flag2 = value; } }

    private List<string> list1;

    public List<string> List1 { set { list1 = value; } }

    private bool flag3;

    public bool Flag3 { set { flag3 = value; } }

    private bool flag4;

    public bool Flag4 { set { flag4 = value; } }

    private bool flag5;

    public bool Flag5 { set { flag5 = value; } }

    private List<string> list2;

    public List<string> List2 { set { list2 = value; } }

    private bool flag6;

    public bool Flag6 { set { flag6 = value; } }

    private List<string> list3;

    public List<string> List3 { set { list3 = value; } }

    /// <summary>
    /// Initializes a new instance of the <see cref="RequestInfo"/> class.
    /// </summary>
    public RequestInfo()
    {
      Flag1 = true;
      Flag3 = Flag2 = Flag4 = true;
      List1 = new List<string>();
      Flag6 = Flag5 = false;
      List2 = new List<string>();
      List3 = new List<string>();
    }
  }

  /// <summary>
  /// Response-side status information.
  /// </summary>
  [DesignerCategory("Component"), EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class ResponseInfo
  {
    private bool flag1;

    public bool Flag1 { set { flag1 = value; } }

    private bool flag2;

    public bool Flag2 { set { flag2 = value; } }

    private bool flag3;

    public bool Flag3 { set { flag3 = value; } }

    private bool flag4;

    public bool Flag4 { set { flag4 = value; } }

    private bool flag5;

    public bool Flag5 { set { flag5 = value; } }

    private bool flag6;

    public bool Flag6 { set { flag6 = value; } }

    private bool flag7;

    public bool Flag7 { set { flag7 = value; } }

    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseInfo"/> class.
    /// </summary>
    public ResponseInfo()
    {
      Flag1 = true;
      Flag2 = Flag3 = Flag4 = Flag5 = true;
      Flag6 = Flag7 = true;
    }
  }

  /// <summary>
  /// Holds request and response information of a notification.
  /// </summary>
  [DesignerCategory("Component"), EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class NotificationInfo
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationInfo"/> class.
    /// </summary>
    public NotificationInfo()
    {
      Request = new RequestInfo();
      Response = new ResponseInfo();
    }

    private RequestInfo request;

    /// <summary>
    /// Accesses the <see cref="Request"/> property-values.
    /// </summary>
    public RequestInfo Request { set { request = value; } }

    private ResponseInfo response;

    /// <summary>
    /// Accesses the <see cref="Response"/> property-values.
    /// </summary>
    public ResponseInfo Response { set { response = value; } }
  }
}
