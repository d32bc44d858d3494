/*
 * Copies any value: Clone rejects null and passes the boxed value to CloneObject, whose
 * tpiafpag.dxjhsevk result is cast back to T.
 */
using System;
using System.Reflection;
using tpiafpag = global::liaswrcndgh_lwfdavcap.tpiafpag;

internal static class ObjectCloner
{
  public static T Clone<T>(T source)
  {
    int state = 1;
    // A Nullable with no value boxes to null and is rejected here, while other value types always
    // pass.
    if ((object) source == null)
      state = 0;
    if (state == 0)
      throw new ArgumentNullException(tpiafozv.dxjhseum(24543));
    return (T) ObjectCloner.CloneObject((object) source);
  }

  private static object CloneObject(object source)
  {
    // The source becomes a single array element, even when it is itself an object[].
    object[] args = new object[1]{ source };
    return (object) tpiafpag.dxjhsevk(6745972, (MethodBase) null, (object) null, args);
  }
}
