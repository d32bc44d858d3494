/*
 * Static helpers for converting bytes to hex, reversing byte order on binary streams, XOR masking,
 * string matching and hashing, reading XML values, reflection lookups, and building
 * PropertyCollection reports about exceptions, assemblies, processes and modules. The class keeps
 * no state, so calls can come in any order. The report builders nest: BuildProcessReport calls
 * BuildModuleReport for each listed module, and BuildExceptionReport calls itself for inner
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using JsonNode = Torsavex.Licensing.JsonNode;

internal static class DataHelpers
{
    internal static string ToHexString( byte[] buf, bool uppercase )
    {
        if( buf == null )
            return string.Empty;

        // Two characters per byte, so a 3-byte buffer gives a 6-character string; an empty buffer
        // gives an empty string.
        var ch = new char[( buf.Length * 2 )];

        // Each byte is written high nibble first, so 0xAB becomes "ab".
        for( int index = 0, strChIdx = 0; index < buf.Length; index++ )
        {
            byte thisByte = buf[index];

            ch[strChIdx++] = ToHexChr( thisByte >> 4, uppercase );
            ch[strChIdx++] = ToHexChr( thisByte & 15, uppercase );
        }

        return new string( ch );
    }

    private static char ToHexChr( int intg, bool uppercase )
    {
        // Values 0–9 map onto the ASCII digits; 10–15 map onto letters from 'A' or 'a', so 15
        // becomes 'F' or 'f' and 0x3F becomes "3F" or "3f".
        if( intg <= 9 )
            return (char)(intg + 48);

        return (char)( (intg - 10) + ( uppercase ? 65 : 97 ) );
    }

    public static byte[] ReadReversedBytes( BinaryReader stream, int count )
    {
        byte[] result = stream.ReadBytes( count );

        // A short read throws instead of returning a partial block, so callers always receive
        // exactly count bytes in reverse order.
        if( result.Length != count )
            throw new InvalidOperationException( "Not enough bytes could be read from the stream." );

        Array.Reverse( result );

        return result;
    }

    public static void WriteReversedBytes( BinaryWriter stream, byte[] buf )
    {
        // Reversing a clone leaves the caller's array in its original order.
        var localCopy = (byte[])buf.Clone();

        Array.Reverse( localCopy );

        stream.Write( localCopy );
    }

    public static void XorBytesInPlace( byte[] buf, byte[] key, int offset, int length )
    {
        int keyLength = key.Length;

        // The key repeats across the range: with a 3-byte key, index 4 uses key[1]. An empty key
        // makes the modulo throw, and offset plus length must stay within buf.
        for( int index = 0; index < length; index++ )
            buf[index + offset] ^= key[index % keyLength];
    }

    public static byte[] CreateRandomBytes( int sz )
    {
        var result = new byte[sz];

        new RandomSource().NextBytes( result );

        return result;
    }

    public static bool IsNullOrEmptyBytes( byte[] b )
    {
        return b == null || b.Length == 0;
    }

    public static bool IsNullOrEmpty<T>( this T[] b )
    {
        return b == null || b.Length == 0;
    }

    public static bool ListContainsMatch( List<string> pattern, string source, StringComparison comparison )
    {
        // A null or empty pattern list matches any source.
        if( pattern == null || pattern.Count == 0 )
            return true;

        foreach( string s in pattern )
        {
            Regex regex = null;

            // Only patterns containing wildcards get a regex. Every comparison other than Ordinal,
            // including OrdinalIgnoreCase, builds it case-insensitive.
            if( Torsavex.Licensing.WildcardRegex.HasWildcards( s ) )
                regex = !( comparison == StringComparison.Ordinal )
                    ? new Torsavex.Licensing.WildcardRegex( s, RegexOptions.IgnoreCase )
                    : new Torsavex.Licensing.WildcardRegex( s );

            // Plain equality is checked first with the given comparison, so a pattern without
            // wildcards only matches the whole string.
            if( string.Equals( s, source, comparison ) || regex != null && regex.IsMatch( source ) )
                return true;
        }

        return false;
    }

    public static int ComputeStringHash( string str )
    {
        // Null and empty strings share one fixed result instead of the loop's seed of 0.
        if( string.IsNullOrEmpty( str ) )
            return 0x01254227;

        var crc = 0;
        var bit = 0;

        for( var index = 0; index < str.Length; index++ )
        {
            int ch = str[index];

            // Shifts bind tighter than ^, and ^ tighter than |, so each step XORs in (ch << bit) |
            // ((ch >> bit) ^ 0x4531A7B2). For "A" at bit 0 this gives 0x41 | 0x4531A7F3 =
            // 0x4531A7F3.
            crc ^= ch << bit | ch >> bit ^ 0x4531A7B2;
            // The shift amount cycles 0–31, one more per character.
            bit = ( bit + 1 ) % 32;
        }

        return crc;
    }

    public static Guid CreateGuidFromString( string src )
    {
        // The generator is seeded from the string's hash code and then fed its UTF-8 bytes. A null
        // src throws here.
        var hasher = new HashedGuidGenerator( src.GetHashCode() );
        byte[] data = Encoding.UTF8.GetBytes( src );

        hasher.Update( data, 0, data.Length );

        return hasher.ToGuid();
    }

    public static bool HasNoWhitespace( string s )
    {
        // Returns true for null, empty, or all-whitespace input, and false as soon as any
        // non-whitespace character appears.
        if( s == null )
            return true;

        for( int i = 0; i < s.Length; i++ )
        {
            if( !char.IsWhiteSpace( s[i] ) )
                return false;
        }

        return true;
    }

    public static string TruncateWithEllipsis( string input, int length )
    {
        if( input == null )
            return null;

        // The length applies to the trimmed text, and the result can be up to length + 3
        // characters. For example, "  abcdef " with length 3 becomes "abc...". A negative length
        // makes Substring throw.
        input = input.Trim();

        if( input.Length > length )
        {
            input = ( input.Substring( 0, length ) ) + "...";
        }

        return input;
    }

    public static string LowerFirstLetter( string attrName )
    {
        // Strings whose second character is uppercase are kept as they are, so "ID" stays "ID",
        // while "Name" becomes "name" and "X" becomes "x".
        if( string.IsNullOrEmpty( attrName ) || char.IsLower( attrName, 0 ) || attrName.Length > 1 && char.IsUpper( attrName, 1 ) )
            return attrName;

        char ch = char.ToLowerInvariant( attrName[0] );

        return string.Concat( ch.ToString(), attrName.Substring( 1 ) );
    }

    internal static Attribute GetCustomAttribute( Type type, Type attrType, bool inherit = false )
    {
        return Attribute.GetCustomAttribute( type, attrType, inherit );
    }

    internal static object CreateInstance( Type type )
    {
        return CreateInstance( type, null );
    }

    internal static object CreateInstance( Type type, object[] args )
    {
        if( type == null )
            throw new ArgumentNullException( nameof( type ) );

        // With a null args array the parameterless constructor is used.
        return Activator.CreateInstance( type, args );
    }

    internal static byte[] GetAssemblyPublicKey( Type type )
    {
        if( type == null )
            throw new ArgumentNullException( nameof( type ) );

        return GetPublicKey2( type.Assembly );
    }

    internal static byte[] GetPublicKey2( Assembly assembly )
    {
        if( assembly == null )
            throw new ArgumentNullException( nameof( assembly ) );

        byte[] pkey = assembly.GetName().GetPublicKey();

        // Any key whose length is not exactly 160 bytes, including an absent key, is reported as
        // null.
        return IsPublicKeyValid( pkey ) ? pkey : null;
    }

    static bool IsPublicKeyValid( byte[] key )
    {
        return key != null && key.Length == 160;
    }

    public static string GetElementValue( this XElement xml, string name )
    {
        XElement el = xml.Element( name );

        return el?.Value;
    }

    public static byte[] GetElementBytes( this XElement xml, string name )
    {
        XElement el = xml.Element( name );

        // A missing element gives null, but malformed Base64 in a present element throws
        // FormatException.
        return el != null ? el.DecodeBase64Value() : null;
    }

    public static byte[] DecodeBase64Value( this XElement xml )
    {
        string el = xml.Value;

        return el != null ? Convert.FromBase64String( el ) : null;
    }

    public static string GetAttributeValue( this XElement xml, string name )
    {
        XAttribute el = xml.Attribute( name );

        return el?.Value;
    }

    public static DateTime? GetAttributeDateTime( this XElement xml, string name )
    {
        try
        {
            XAttribute el = xml.Attribute( name );

            // RoundtripKind keeps the Kind implied by the text, such as UTC for a trailing Z. Any
            // parse failure is swallowed and yields null, the same as a missing attribute.
            if( el != null )
                return DateTime.Parse( el.Value, null, DateTimeStyles.RoundtripKind );
        }
        catch( Exception )
        {
        }

        return null;
    }

    public static string ToXmlDateTimeString( DateTime xmlDate )
    {
        // Writes milliseconds and a time-zone offset after the seconds.
        return XmlConvert.ToString( xmlDate, "yyyy-MM-ddTHH\\:mm\\:ss.fffzzzzzz" );
    }

    public static PropertyCollection BuildExceptionReport( Exception e, bool mainException = true, bool pivot = true )
    {
        var exceptionDetail = new PropertyCollection();

        exceptionDetail.AddProperty( "message", e.Message );
        exceptionDetail.AddProperty( "type", e.GetType().FullName );
        exceptionDetail.AddProperty( "source", e.Source );

        // The pivot flag only controls whether the stack trace is added.
        if( pivot )
            exceptionDetail.AddProperty( "stackTrace", GetStackTrace( e.StackTrace ) );

        // Inner reports are built with mainException false, so only the top call walks the chain.
        // Each inner exception then appears once in a flat list instead of nested.
        if( !mainException || e.InnerException == null )
            return exceptionDetail;

        var inrexcepts = new List<JsonNode>();

        // Inner reports use the default pivot of true, so they always include stack traces.
        for( Exception inx = e.InnerException; inx != null; inx = inx.InnerException )
            inrexcepts.Add( BuildExceptionReport( inx, false ) );

        exceptionDetail.AddProperty( "innerExceptions", inrexcepts.ToArray() );

        return exceptionDetail;
    }

    static string[] GetStackTrace( string str )
    {
        if( string.IsNullOrEmpty( str ) )
            return null;

        // Splits on line breaks and on " at ", so each frame becomes its own entry. Empty pieces
        // are dropped.
        return str.Split( new[] { "\r\n", " at " }, StringSplitOptions.RemoveEmptyEntries );
    }

    public static PropertyCollection BuildAssemblyReport( Assembly asbm )
    {
        var jwt = new PropertyCollection();

        jwt.AddProperty( "assembly", asbm.FullName );
        jwt.AddProperty( "globalAssemblyCache", asbm.GlobalAssemblyCache );

        // Assemblies loaded without a file have an empty Location, so fileVersion is omitted for
        // them. Errors reading version info are also ignored.
        if( !string.IsNullOrEmpty( asbm.Location ) )
        {
            try
            {
                FileVersionInfo fv = FileVersionInfo.GetVersionInfo( asbm.Location );

                jwt.AddString( "fileVersion", fv.FileVersion );
            }
            catch( Exception )
            {
            }
        }

        jwt.AddProperty( "isFullyTrusted", asbm.IsFullyTrusted );

        return jwt;
    }

    public static PropertyCollection BuildProcessReport( Process process, bool includeModules = false )
    {
        var jwt = new PropertyCollection();

        jwt.AddProperty( "id", process.Id );
        jwt.AddProperty( "sessionId", process.SessionId );
        jwt.AddString( "processName", process.ProcessName );
        if( process.MainModule != null )
        {
            var module = process.MainModule;
            jwt.AddString( "mainModule", module.FileName );
            jwt.AddString( "mainModuleVersion", module.FileVersionInfo?.FileVersion );
        }

        if( process.StartInfo != null )
        {
            ProcessStartInfo pstartInfo = process.StartInfo;
            jwt.AddString( "arguments", pstartInfo.Arguments );
            jwt.AddString( "userName", pstartInfo.UserName );
            jwt.AddString( "workingDirectory", pstartInfo.WorkingDirectory );
            jwt.AddString( "domain", pstartInfo.Domain );
        }

        jwt.AddString( "mainWindowTitle", process.MainWindowTitle );
        jwt.AddProperty( "responding", process.Responding );
        jwt.AddProperty( "handleCount", process.HandleCount );
        jwt.AddProperty( "threads", process.Threads.Count );
        jwt.AddProperty( "basePriority", process.BasePriority );
        // These properties can throw, for example when access to the process is refused. The first
        // failure skips every later property in this block, while earlier ones stay in the report.
        try
        {
            jwt.AddProperty( "priorityClass", process.PriorityClass );
            jwt.AddProperty( "startTime", process.StartTime );
            jwt.AddProperty( "hasExited", process.HasExited );
            // Exit code and time are only read after HasExited is confirmed, because reading them
            // earlier throws.
            if( process.HasExited )
            {
                jwt.AddProperty( "exitCode", process.ExitCode );
                jwt.AddProperty( "exitTime", process.ExitTime );
            }

            jwt.AddProperty( "totalProcessorTime", process.TotalProcessorTime );
            jwt.AddProperty( "userProcessorTime", process.UserProcessorTime );
        }
        catch( Exception )
        {
        }

        jwt.AddProperty( "privateMemorySize", process.PrivateMemorySize64 );
        jwt.AddProperty( "workingSet", process.WorkingSet64 );
        jwt.AddProperty( "peakWorkingSet", process.PeakWorkingSet64 );
        jwt.AddProperty( "pagedMemorySize", process.PagedMemorySize64 );
        jwt.AddProperty( "peakPagedMemorySize", process.PeakPagedMemorySize64 );
        jwt.AddProperty( "virtualMemorySize", process.VirtualMemorySize64 );
        jwt.AddProperty( "peakVirtualMemorySize", process.PeakVirtualMemorySize64 );

        if( includeModules && process.Modules != null )
        {
            ProcessModuleCollection pmodules = process.Modules;
            List<JsonNode> modules = new List<JsonNode>();
            for( int index = 0; index < pmodules.Count; index++ )
            {
                ProcessModule client = pmodules[index];
                try
                {
                    // The main module is compared by reference and left out because it is already
                    // reported above. A module whose report throws is skipped without affecting
                    // the others.
                    if( client != process.MainModule )
                        modules.Add( BuildModuleReport( client ) );
                }
                catch
                {
                }
            }

            jwt.AddProperty( "modules", modules );
        }

        return jwt;
    }

    public static PropertyCollection BuildModuleReport( ProcessModule module )
    {
        var jwt = new PropertyCollection();

        jwt.AddProperty( "fileName", module.FileName );
        jwt.AddString( "fileVersion", module.FileVersionInfo?.FileVersion );
        // The base address is formatted as uppercase hexadecimal with a 0x prefix.
        jwt.AddString( "baseAddress", "0x" + module.BaseAddress.ToString( "X" ) );

        return jwt;
    }
}
