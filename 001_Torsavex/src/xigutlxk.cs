/*
 * A static helper class whose members, except dubinwbk, do no work of their own: each packs its
 * parameters in declared order into an object array, passes it to xigutmjg.qxuvogwr with a fixed
 * numeric id, and casts the returned object to its declared return type. The helpers take byte
 * arrays, binary readers and writers, strings, GUIDs, types, assemblies, XElements, dates,
 * exceptions, processes and process modules, and several are extension methods on XElement or
 * arrays. No state is kept between calls, so each result depends only on what qxuvogwr returns for
 * that id and argument array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

internal static class xigutlxk
{
    /// <summary>
    /// The array order is bytes, then flag. The cast to string lets a null result pass through as
    /// null, but a result of any other type throws InvalidCastException.
    /// </summary>
    internal static string dubinwbd(byte[] bytes, bool flag)
    {
        object[] args = new object[] { bytes, flag };
        return (string)xigutmjg.qxuvogwr(5318185, null, null, args);
    }

    /// <summary>
    /// The result is unboxed to char, so a null result throws NullReferenceException. A boxed int
    /// or any other type throws InvalidCastException rather than being converted. The same holds
    /// for every bool, int and Guid helper here.
    /// </summary>
    private static char dubinwbe(int value, bool flag)
    {
        object[] args = new object[] { value, flag };
        return (char)xigutmjg.qxuvogwr(5322183, null, null, args);
    }

    public static byte[] dubinwbf(BinaryReader reader, int count)
    {
        object[] args = new object[] { reader, count };
        return (byte[])xigutmjg.qxuvogwr(5323473, null, null, args);
    }

    public static void dubinwbg(BinaryWriter writer, byte[] bytes)
    {
        object[] args = new object[] { writer, bytes };
        xigutmjg.qxuvogwr(5323043, null, null, args);
    }

    public static void dubinwbh(byte[] source, byte[] target, int offset, int count)
    {
        object[] args = new object[] { source, target, offset, count };
        xigutmjg.qxuvogwr(5322845, null, null, args);
    }

    public static byte[] dubinwbi(int length)
    {
        object[] args = new object[] { length };
        return (byte[])xigutmjg.qxuvogwr(5324429, null, null, args);
    }

    public static bool dubinwbj(byte[] bytes)
    {
        object[] args = new object[] { bytes };
        return (bool)xigutmjg.qxuvogwr(5324349, null, null, args);
    }

    /// <summary>
    /// Returns true only for a non-null array with no elements. A null array gives false, so null
    /// and empty are not treated alike: new int[0] gives true, null gives false, and new[] { 1 }
    /// gives false. As an extension it can be called on a null reference without throwing, because
    /// the null test runs before Length is read.
    /// </summary>
    public static bool dubinwbk<T>(this T[] array)
    {
        return array != null && array.Length == 0;
    }

    public static bool dubinwbl(List<string> list, string value, StringComparison comparison)
    {
        object[] args = new object[] { list, value, comparison };
        // Unlike most helpers here, this one passes a MethodBase for dubinwbl itself as the second
        // argument. It is found by resolving the current method's handle against the xigutlxk type
        // handle.
        return (bool)xigutmjg.qxuvogwr(5309387, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(xigutlxk).TypeHandle), null, args);
    }

    public static int dubinwbm(string text)
    {
        object[] args = new object[] { text };
        return (int)xigutmjg.qxuvogwr(5308733, null, null, args);
    }

    public static string dubinwbn(string text)
    {
        object[] args = new object[] { text };
        return (string)xigutmjg.qxuvogwr(5310389, null, null, args);
    }

    public static Guid dubinwbo(string text)
    {
        object[] args = new object[] { text };
        return (Guid)xigutmjg.qxuvogwr(5310011, null, null, args);
    }

    public static bool dubinwbp(string text)
    {
        object[] args = new object[] { text };
        return (bool)xigutmjg.qxuvogwr(5323680, null, null, args);
    }

    public static string dubinwbq(string text, int length)
    {
        object[] args = new object[] { text, length };
        return (string)xigutmjg.qxuvogwr(5317422, null, null, args);
    }

    public static string dubinwbr(string text)
    {
        object[] args = new object[] { text };
        return (string)xigutmjg.qxuvogwr(5294464, null, null, args);
    }

    public static string dubinwbs(string text)
    {
        object[] args = new object[] { text };
        return (string)xigutmjg.qxuvogwr(5308114, null, null, args);
    }

    internal static object dubinwbt(Type type)
    {
        object[] args = new object[] { type };
        return (object)xigutmjg.qxuvogwr(5307441, null, null, args);
    }

    internal static object dubinwbu(Type type, object[] arguments)
    {
        object[] args = new object[] { type, arguments };
        return (object)xigutmjg.qxuvogwr(5307468, null, null, args);
    }

    internal static Attribute dubinwbv(Type type, Type attributeType, bool inherit = false)
    {
        object[] args = new object[] { type, attributeType, inherit };
        return (Attribute)xigutmjg.qxuvogwr(5292900, null, null, args);
    }

    internal static byte[] dubinwbw(Type type)
    {
        object[] args = new object[] { type };
        return (byte[])xigutmjg.qxuvogwr(5292798, null, null, args);
    }

    internal static byte[] dubinwbx(Assembly assembly)
    {
        object[] args = new object[] { assembly };
        return (byte[])xigutmjg.qxuvogwr(5292289, null, null, args);
    }

    private static bool dubinwby(byte[] bytes)
    {
        object[] args = new object[] { bytes };
        return (bool)xigutmjg.qxuvogwr(5292180, null, null, args);
    }

    public static string dubinwbz(this XElement element, string name)
    {
        object[] args = new object[] { element, name };
        return (string)xigutmjg.qxuvogwr(5294037, null, null, args);
    }

    public static byte[] dubinwca(this XElement element, string name)
    {
        object[] args = new object[] { element, name };
        return (byte[])xigutmjg.qxuvogwr(5293581, null, null, args);
    }

    public static byte[] dubinwcb(this XElement element)
    {
        object[] args = new object[] { element };
        return (byte[])xigutmjg.qxuvogwr(5293409, null, null, args);
    }

    public static string dubinwcc(this XElement element, string name)
    {
        object[] args = new object[] { element, name };
        return (string)xigutmjg.qxuvogwr(5307663, null, null, args);
    }

    public static int? dubinwcd(this XElement element, string name)
    {
        object[] args = new object[] { element, name };
        // Casting object to int? turns a null result into a null value and a boxed int into a
        // value. Any other type throws InvalidCastException. dubinwce follows the same pattern
        // with DateTime?.
        return (int?)xigutmjg.qxuvogwr(5295088, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(xigutlxk).TypeHandle), null, args);
    }

    public static DateTime? dubinwce(this XElement element, string name)
    {
        object[] args = new object[] { element, name };
        return (DateTime?)xigutmjg.qxuvogwr(5294206, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(xigutlxk).TypeHandle), null, args);
    }

    public static string dubinwcf(DateTime date)
    {
        object[] args = new object[] { date };
        return (string)xigutmjg.qxuvogwr(5295904, null, null, args);
    }

    /// <summary>
    /// When the caller gives only the exception, both flags default to true and are still placed in
    /// the array, so qxuvogwr always receives three arguments.
    /// </summary>
    public static xigutlxc dubinwcg(Exception exception, bool firstOption = true, bool secondOption = true)
    {
        object[] args = new object[] { exception, firstOption, secondOption };
        return (xigutlxc)xigutmjg.qxuvogwr(5295155, null, null, args);
    }

    private static string[] dubinwch(string text)
    {
        object[] args = new object[] { text };
        return (string[])xigutmjg.qxuvogwr(5297054, null, null, args);
    }

    public static xigutlxc dubinwci(Assembly assembly)
    {
        object[] args = new object[] { assembly };
        return (xigutlxc)xigutmjg.qxuvogwr(5296554, null, null, args);
    }

    /// <summary>
    /// flag defaults to false, and the process and the flag are passed in that order.
    /// </summary>
    public static xigutlxc dubinwcj(Process process, bool flag = false)
    {
        object[] args = new object[] { process, flag };
        return (xigutlxc)xigutmjg.qxuvogwr(5298609, null, null, args);
    }

    public static xigutlxc dubinwck(ProcessModule module)
    {
        object[] args = new object[] { module };
        return (xigutlxc)xigutmjg.qxuvogwr(5298287, null, null, args);
    }

    public static byte[] dubinwcl(string text)
    {
        object[] args = new object[] { text };
        return (byte[])xigutmjg.qxuvogwr(5299747, null, null, args);
    }

    public static void dubinwcm(string text)
    {
        object[] args = new object[] { text };
        // Nothing is returned; any value qxuvogwr yields for this call is discarded.
        xigutmjg.qxuvogwr(5299639, null, null, args);
    }

    public static bool dubinwcn(string text)
    {
        object[] args = new object[] { text };
        return (bool)xigutmjg.qxuvogwr(5299277, null, null, args);
    }
}
