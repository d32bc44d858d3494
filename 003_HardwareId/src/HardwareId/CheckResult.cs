using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace HardwareId
{
  /// <summary>
  /// Result flags together with request and response information.
  /// </summary>
  [Serializable]
  [DesignerCategory("Component"), EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class CheckResult
  {
    private bool flag1;

    public bool Flag1 { set { flag1 = value; } }

    private bool flag2;

    public bool Flag2 { set { flag2 = value; } }

    private bool flag3;

    public bool Flag3 { set { flag3 = value; } }

    /// <summary>
    /// Contains a list of entries.
    /// </summary>
    private List<string> items;

    /// <summary>
    /// Contains a list of entries.
    /// </summary>
    public List<string> Items { set { items = value; } }

    /// <summary>
    /// Contains information regarding the request.
    /// </summary>
    private RequestInfo request;

    /// <summary>
    /// Contains information regarding the request.
    /// </summary>
    public RequestInfo Request { set { request = value; } }

    /// <summary>
    /// Contains information regarding the response.
    /// </summary>
    private ResponseInfo response;

    /// <summary>
    /// Contains information regarding the response.
    /// </summary>
    public ResponseInfo Response { set { response = value; } }

    /// <summary>
    /// Initializes a new instance of <see cref="CheckResult"/> class.
    /// </summary>
    public CheckResult()
    {
      Flag1 = Flag2 = Flag3 = true;
      Items = new List<string>();
      Request = new RequestInfo();
      Response = new ResponseInfo();
    }
  }
}
