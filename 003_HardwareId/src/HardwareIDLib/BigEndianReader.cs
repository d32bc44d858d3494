using System;
using System.IO;
using System.Text;

namespace HardwareIDLib
{
    /// <summary>
    /// Reads binary data from a stream in big endian form.
    /// </summary>
    internal sealed class BigEndianReader : IDisposable
    {
        private Stream m_BaseStream;
        private Encoding m_Encoding;
        private bool m_LeaveOpen;
        private byte[] m_Buffer;
        private int m_inByteOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="BigEndianReader"/> class.
        /// </summary>
        /// <param name="input">The input stream.</param>
        public BigEndianReader(Stream input)
            : this(input, Encoding.UTF8, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BigEndianReader"/> class.
        /// </summary>
        /// <param name="input">The input stream.</param>
        /// <param name="encoding">Encoding.</param>
        /// <param name="leaveOpen">Leave open.</param>
        public BigEndianReader(Stream input, Encoding encoding, bool leaveOpen)
        {
            if (input == null)
            {
                throw new ArgumentNullException(InlineAssemblyHelper.DecryptStringUnicode(@"#p""jS,r.I-rP{T/'@ r2"));
            }
            if (encoding == null)
            {
                throw new ArgumentNullException(InlineAssemblyHelper.DecryptStringUnicode(@"#p""jS,r.I-rP||rT/r>K.B#"));
            }
            this.m_BaseStream = input;
            this.m_LeaveOpen = leaveOpen;
            this.m_Encoding = encoding;
            this.m_Buffer = new byte[10];
        }

        /// <summary>
        /// Gets the underlying stream of this BigEndianReader.
        /// </summary>
        public Stream BaseStream
        {
            get { return m_BaseStream; }
        }

        /// <summary>
        /// Releases the unmanaged resources used by this class and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected void Dispose( bool disposing )
        {
            if ( disposing )
            {
                Stream s = m_BaseStream;

                if ( s != null )
                {
                    if ( !m_LeaveOpen )
                        s.Close();
                }
            }

            m_BaseStream = null;
            m_Encoding = null;
        }

        /// <summary>
        /// Releases all resources used by this class.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize( this );
            Dispose( true );
        }

        internal static void ThrowEOF()
        {
            throw new EndOfStreamException(InlineAssemblyHelper.DecryptStringAnsi(@"0kqN4\mS+SdP;$04f"));
        }

        /// <summary>
        /// Sets the stream position to the next byte.
        /// </summary>
        internal void AlignInputToByte()
        {
            m_inByteOffset = 0;
        }

        /// <summary>
        /// Reads one bit from this stream.
        /// </summary>
        public bool ReadBit()
        {
            ReadInBitsIntoBuffer( 1 );
            return ReadUnitFromBuffer( 1 ) > 0;
        }

        /// <summary>
        /// Reads a Signed 64-bit value from the current stream.
        /// </summary>
        /// <param name="bitsLength">Length of the bits.</param>
        public long ReadBits( int bitsLength )
        {
            if ( bitsLength <= 0 || bitsLength > 64 )
            {
                throw new ArgumentOutOfRangeException(InlineAssemblyHelper.DecryptStringAnsi(@"xm'T.in}g`3/,//-:^+|1 e^/cNs\oItT0czX<=SP3;h#Q


2c{"));
            }

            ReadInBitsIntoBuffer( bitsLength );
            return ReadUnitFromBuffer( bitsLength );
        }

        /// <summary>
        /// Reads a 8-bit unsigned integer from the current stream and advances the 8-bit position.
        /// </summary>
        public byte ReadByte()
        {
            ReadInBitsIntoBuffer( 8 );

            if ( m_inByteOffset == 0 )
                return m_Buffer[ 0 ];

            return (byte)ReadUnitFromBuffer( 8 );
        }

        /// <summary>
        /// Reads bytes from the current stream.
        /// </summary>
        /// <param name="count">Count.</param>
        public byte[] ReadBytes( int count )
        {
            if ( count == 0)
                return new byte[0];

            const int chunkSize = 81920;
            byte[] r = new byte[ Math.Min( count, chunkSize ) ];
            int filled = 0;

            while ( filled < count )
            {
                if ( filled == r.Length )
                    Array.Resize( ref r, (int)Math.Min( (long)count, (long)r.Length * 2 ) );

                if ( m_inByteOffset == 0 )
                {
                    int n = m_BaseStream.Read( r, filled, r.Length - filled );

                    if ( n <= 0 )
                        ThrowEOF();

                    filled += n;
                }
                else
                {
                    ReadInBitsIntoBuffer( 8 );
                    r[ filled++ ] = (byte)ReadUnitFromBuffer( 8 );
                }
            }

            return r;
        }

        /// <summary>
        /// Reads a 32-bit signed integer from the current stream and advances the stream by four bytes.
        /// </summary>
        public int ReadInt32()
        {
            ReadInBitsIntoBuffer( 32 );

            if ( m_inByteOffset == 0 )
            {
                return
                    m_Buffer[ 0 ] << 24 |
                    m_Buffer[ 1 ] << 16 |
                    m_Buffer[ 2 ] << 8  |
                    m_Buffer[ 3 ];
            }

            return (int)ReadUnitFromBuffer( 32 );
        }

        /// <summary>
        /// Reads a 64-bit signed integer from the current stream and advances the stream by eight bytes.
        /// </summary>
        public long ReadInt64()
        {
            ReadInBitsIntoBuffer( 64 );

            if ( m_inByteOffset == 0 )
            {
                uint lo =
                    (uint)m_Buffer[ 7 ]       |
                    (uint)m_Buffer[ 6 ] << 8  |
                    (uint)m_Buffer[ 5 ] << 16 |
                    (uint)m_Buffer[ 4 ] << 24;

                uint hi =
                    (uint)m_Buffer[ 3 ]       |
                    (uint)m_Buffer[ 2 ] << 8  |
                    (uint)m_Buffer[ 1 ] << 16 |
                    (uint)m_Buffer[ 0 ] << 24;

                return ( ( (long)hi ) << 32 ) | lo;
            }

            return ReadUnitFromBuffer( 64 );
        }

        /// <summary>
        /// Reads a 16-bit unsigned integer from the current stream and advances the stream by two bytes.
        /// </summary>
        public ushort ReadUInt16()
        {
            ReadInBitsIntoBuffer( 16 );

            if ( m_inByteOffset == 0 )
            {
                return (ushort)( m_Buffer[ 1 ] |
                                 m_Buffer[ 0 ] << 8 );
            }

            return (ushort)ReadUnitFromBuffer( 16 );
        }

        /// <summary>
        /// Reads a string from the current stream.
        /// </summary>
        public string ReadString()
        {
            int len = (int)ReadUInt32HFF();

            if ( len == 0 )
                return string.Empty;

            byte[] bytes = ReadBytes( len );

            return m_Encoding.GetString( bytes, 0, bytes.Length );
        }

        /// <summary>
        /// Reads a date time from the current stream.
        /// </summary>
        public DateTime ReadPdfDate()
        {
            ushort val = ReadUInt16();
            int d = val & 0x1F;
            int m = ( val >> 5 ) & 0x0F;
            int y = ( val >> 9 ) + 2000 ;

            return new DateTime(y, m, d);
        }

        /// <summary>
        /// Reads a date time from the current stream.
        /// </summary>
        public DateTime ReadDateTime()
        {
            int len = (int)ReadUInt32HFF();
            int day, mon;

            if ( len > 0 )
            {
                ushort val = ReadUInt16();
                day = val & 0x1F;
                mon = ( val >> 5 ) & 0x0F;
            }
            else
            {
                return ReadDateTimeFromLongTicks();
            }

            return new DateTime( len, mon, day );
        }

        /// <summary>
        /// Reads a date time from the current stream.
        /// </summary>
        public DateTime ReadDateTimeFromLongTicks()
        {
            return DateTime.FromBinary( ReadInt64() );
        }

        /// <summary>
        /// Reads from the current stream.
        /// </summary>
        public uint ReadUInt32HFF()
        {
            byte i = ReadByte();

            if ( ( i & 0x80 ) == 0 )
                return i;

            if ( ( i & 0x40 ) == 0 )
                return ( (uint)i & 0x0000007F ) << 8 | ReadByte();

            uint r =  ( (uint)i  & 0x0000003F ) << 24 |
                    (uint)ReadByte() << 16   |
                    (uint)ReadByte() << 8    |
                           ReadByte();

            return r;
        }

        /// <summary>
        /// Reads data field from the current stream.
        /// </summary>
        public byte[] ReadData()
        {
            int len = (int)ReadUInt32HFF();

            if (len > 0)
            {
                if (len > 255)
                    AlignInputToByte();

                return ReadBytes(len);
            }

            return new byte[0];
        }

        private void ReadInBitsIntoBuffer( int bitsLength )
        {
            int inbp = m_inByteOffset > 0 ? 8 - m_inByteOffset : 0;

            if ( bitsLength > inbp )
            {
                int dif = bitsLength - inbp;
                int bcnt = dif / 8 + ( dif % 8 != 0 ? 1 : 0 );

                if ( m_BaseStream.Read( m_Buffer, m_inByteOffset > 0 ? 1 : 0, bcnt ) != bcnt )
                    ThrowEOF();
            }
        }

        private long ReadUnitFromBuffer( int bitsLength )
        {
            int bitsCapacity = 8 - m_inByteOffset;

            if ( bitsLength < bitsCapacity )
            {
                long retVal = ReadSpecificPartFrom( 0, m_inByteOffset, bitsLength );
                m_inByteOffset += bitsLength;
                return retVal;
            }
            else
            {
                long lVal = ReadSpecificPartFrom( 0, m_inByteOffset, bitsCapacity );

                m_inByteOffset = 0;

                int outbp = bitsLength - bitsCapacity;

                if ( outbp != 0 )
                {
                    int longBytesCount = outbp / 8;
                    int i;

                    for ( i = 0; i < longBytesCount; i++ )
                    {
                        lVal <<= 8;
                        lVal |= m_Buffer[ i + 1 ];
                    }

                    m_inByteOffset = outbp % 8;

                    if ( m_inByteOffset > 0 )
                    {
                        lVal <<= m_inByteOffset;
                        lVal |= (byte)ReadSpecificPartFrom( ++i, 0, m_inByteOffset );

                        m_Buffer[ 0 ] = m_Buffer[ i ];
                    }
                }

                return lVal;
            }
        }

        private int ReadSpecificPartFrom( int bufferIndex, int positionInByte, int shiftcount )
        {
            int shiftback = 8 - shiftcount;
            return ( ( ( m_Buffer[ bufferIndex ] >> ( shiftback - positionInByte ) ) ) & ( 0xFF >> shiftback ) );
        }
    }
}
