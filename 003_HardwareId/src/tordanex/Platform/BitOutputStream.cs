/*
 * Packs values into a byte stream at bit granularity, most significant bit first, so fields need
 * not start on byte boundaries. A one-byte scratch slot holds a partly filled byte, and a counter
 * tracks how many of its bits are used. When that counter is zero, byte-level writes go straight
 * to the stream in big-endian order. Otherwise every value is routed through the bit packer.
 * Length-prefixed strings and byte arrays, variable-length unsigned integers and compact dates are
 * built on these primitives. A trailing partial byte only reaches the stream through FlushBits or
 * Dispose.
 */
using System;
using System.IO;
using System.Text;

namespace tordanex.Platform
{
	/// <summary>
	/// 提供BitStream编码器
	/// </summary>
	/// 
	/// <remarks>
	/// <para>
	/// BitStream编码器在通过比特流的方式写入网络包的过程中进行压缩。<br />
	/// BitStream编码器支持比特级写入和字节级写入。<br />
	/// BitStream编码器支持无符号整型的VarsInt压缩和日期的压缩写入。</para>
	/// </remarks>
	
	internal sealed class BitOutputStream : IDisposable
	{
		private Stream outputStream;
		private Encoding textEncoding;
		private bool leaveStreamOpen;
		/// <summary>
		/// Index 0 holds the pending partial byte; indices 1 to 8 stage big-endian bytes for
		/// aligned writes. The bit packer can fill indices 0 to 8 when a 64-bit value arrives with
		/// 7 bits pending.
		/// </summary>
		private byte[] buffer;
		/// <summary>
		/// Number of high-order bits already filled in buffer[0], always 0 to 7 between calls.
		/// </summary>
		private int usedBits;

		#region 构造函数

		/// <summary>
		/// 使用UTF8字符编码初始化 BitOutputStream 新实例
		/// </summary>
		/// 
		/// <param name="outStream">需要写入到的数据流</param>

		public BitOutputStream(Stream outStream) : this(outStream, Encoding.UTF8, false)
		{
		}

		/// <summary>
		/// 使用指定的字符编码初始化 BitOutputStream 新实例
		/// </summary>
		/// 
		/// <param name="outStream">需要写入到的数据流</param>
		/// <param name="encoding">要使用的字符编码</param>
		/// <param name="leaveOpen">如果要在释放 BitOutputStream 对象后保持输出流位开放状态，则为 true；否则为 false。</param>

		public BitOutputStream(Stream outStream, Encoding encoding, bool leaveOpen)
		{
			if (outStream == null)
			{
				throw new ArgumentNullException(StringEncryptWhiteList.xcjfowkc.mpsvpjxl("void .ctor(Stream, Encoding, bool)", 62508));
			}

			if (encoding == null)
			{
				throw new ArgumentNullException(StringEncryptWhiteList.xcjfowkc.mpsvpjxl("void .ctor(Stream, Encoding, bool)", 60217));
			}

			outputStream = outStream;
			textEncoding = encoding;
			leaveStreamOpen = leaveOpen;
			buffer = new byte[10];
		}

		#endregion

		#region 释放资源

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			this.Dispose(true);
		}

		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Emits the pending partial byte before the stream may be closed, so no written
				// bits are lost.
				FlushBits();
				if (outputStream != null && !leaveStreamOpen)
				{
					Stream outStream = outputStream;
					outStream.Close();
				}
			}
			outputStream = null;
			textEncoding = null;
		}

		public void FlushBits()
		{
			if (usedBits != 0)
			{
				// Unused low bits of the partial byte are zero, so the stream is padded with zeros
				// up to the next byte boundary.
				outputStream.WriteByte(buffer[0]);
				usedBits = 0;
				// Aligned writes depend on buffer[0] being zero whenever usedBits is zero.
				buffer[0] = 0;
			}
		}

		#endregion

		#region 比特级操作：WriteBit和WriteBits，直接从底层写入指定的比特数量

		/// <summary>
		/// 写入比特值（true为1，false为0）
		/// </summary>
		/// 
		/// <param name="input">要写入的比特值</param>
		
		public void WriteBit(bool input)
		{
			this.WriteBitsCore(input ? 1 : 0, 1);
		}

		/// <summary>
		/// 写入指定数量的比特
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">位数超出范围</exception>
		/// 
		/// <param name="input">要写入的值</param>
		/// <param name="bitCount">要写入的比特数 (1 - 64)</param>
		
		public void WriteBits(long input, int bitCount)
		{
			if (bitCount <= 0 || bitCount > 64)
			{
				throw new ArgumentOutOfRangeException(StringEncryptWhiteList.xcjfowkc.mpsvpjxl("void WriteBits(long, int)", 63120));
			}
			this.WriteBitsCore(input, bitCount);
		}

		#endregion

		#region 字节级操作：WriteByte/Write、WriteString、WriteVarUInt、WriteBytes和日期写入

		/// <summary>
		/// 写入字节值
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>
		
		public void WriteByte(byte input)
		{
			if (usedBits == 0)
			{
				outputStream.WriteByte(input);
			}
			else
			{
				this.WriteBitsCore(input, 8);
			}
		}
		
		/// <summary>
		/// 写入字节数组
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>

		public void Write(byte[] input)
		{
			if (input == null)
			{
				throw new ArgumentNullException(StringEncryptWhiteList.xcjfowkc.mpsvpjxl("void Write(byte[], int)", 58805));
			}

			if (usedBits == 0)
			{
				outputStream.Write(input, 0, input.Length);
			}
			else
			{
				for (int i = 0; i < input.Length; ++i)
				{
					this.WriteBitsCore(input[i], 8);
				}
			}
		}

		/// <summary>
		/// 写入int16类型的整数
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>

		public void Write(short input)
		{
			if (usedBits == 0)
			{
				// Only indices 1 and 2 are staged, so the pending byte at index 0 is not
				// overwritten.
				buffer[2] = (byte)input;
				buffer[1] = (byte)(input >> 8);
				outputStream.Write(buffer, 1, 2);
			}
			else
			{
				// The sign-extended short is passed, but the packer keeps only the low 16 bits.
				this.WriteBitsCore(input, 16);
			}
		}
		
		/// <summary>
		/// 写入int32类型的整数
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>

		public void Write(int input)
		{
			if (usedBits == 0)
			{
				buffer[4] = (byte)input;
				buffer[3] = (byte)(input >> 8);
				buffer[2] = (byte)(input >> 16);
				buffer[1] = (byte)(input >> 24);
				outputStream.Write(buffer, 1, 4);
			}
			else
			{
				this.WriteBitsCore(input, 32);
			}
		}		

		/// <summary>
		/// 写入int64类型的整数或者二进制形式的日期
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>

		public void Write(long input)
		{
			if (usedBits == 0)
			{
				buffer[8] = (byte)input;
				buffer[7] = (byte)(input >> 8);
				buffer[6] = (byte)(input >> 16);
				buffer[5] = (byte)(input >> 24);
				buffer[4] = (byte)(input >> 32);
				buffer[3] = (byte)(input >> 40);
				buffer[2] = (byte)(input >> 48);
				buffer[1] = (byte)(input >> 56);
				outputStream.Write(buffer, 1, 8);
			}
			else
			{
				this.WriteBitsCore(input, 64);
			}
		}
		
		/// <summary>
		/// 以当前字符编码将字符串转换为字节，先以 VarsInt 方式写入字节长度，再写入字节
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>
		
		public void WriteString(string input)
		{
			// A null string and an empty string both give a zero length prefix. The prefix counts
			// encoded bytes, not characters.
			byte[] strData = input == null ? new byte[0] : textEncoding.GetBytes(input);

			this.WriteVarUInt((uint)strData.Length);

			uint len = (uint)strData.Length;

			for (uint i = 0; i < len; ++i)
			{
				this.WriteByte(strData[i]);
			}
		}

		/// <summary>
		/// 以 VarsInt 方式写入无符号整型变量
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>
		
		public void WriteVarUInt(uint input)
		{
			// The first byte carries the form. A clear top bit means one byte holding 0 to 127. A
			// 10 prefix means two bytes holding a 14-bit value. An 11 prefix means four bytes. For
			// example, 300 (0x12C) is written as 0x81 0x2C.
			if (input < 128)
			{
				this.WriteByte((byte)input);
			}
			else if (input < 16384)
			{
				this.WriteByte((byte)(0x80 | (input >> 8)));
				this.WriteByte((byte)(input & 0xFF));
			}
			else
			{
				// The 11 marker is ORed into the top byte of the full 32-bit value.
				this.WriteByte((byte)((input >> 24) | 0xc0));
				this.WriteByte((byte)((input >> 16) & 0xFF));
				this.WriteByte((byte)((input >> 8) & 0xFF));
				this.WriteByte((byte)(input & 0xFF));
			}
		}

		/// <summary>
		/// 写入字节数组，先将其长度以 VarsInt 方式压缩之后写入到数据流中
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>

		public void WriteBytes(byte[] input)
		{
			int count = (input == null || input.Length == 0) ? 0 : input.Length;
			
			this.WriteVarUInt((uint)count);
			if (count > 0)
			{
				// Longer arrays are padded to a byte boundary first, so Write can hand the whole
				// array to the stream in one call. Shorter arrays stay packed after any pending
				// bits.
				if (count > 255)
				{
					this.FlushBits();
				}
				this.Write(input);
			}
		}
		
		/// <summary>
		/// 写入指定的 DateTime 对象，将年（2000年起）月日压缩为16位写入到数据流中
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>
		
		public void WriteDate(DateTime input)
		{
			// The year is stored as an offset from 2000 and clamped to the 7-bit range 0 to 127.
			int year = input.Year - 2000;
			if (year < 0)
			{
				year = 0;
			}
			else if (year > 127)
			{
				year = 127;
			}
			// Bits 0 to 4 hold the day, bits 5 to 8 the month and bits 9 to 15 the year offset.
			// For example, 15 March 2024 gives 15 | 3<<5 | 24<<9, which is 12399 (0x306F).
			int utcDate = input.Day | (input.Month << 5) | (year << 9);
			this.Write((short)utcDate);
		}
		
		/// <summary>
		/// 写入指定的 DateTime 对象，先写入值为0的 VarsInt 标记，再写入日期的二进制形式
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>
		
		public void WriteDateISO(DateTime input)
		{
			// The single zero byte written here precedes the 8-byte binary form of the date.
			WriteVarUInt(0);
			this.WriteDateTime(input);
		}
		
		/// <summary>
		/// 写入指定的 DateTime 对象，以其二进制形式作为int64写入到数据流中
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>
		
		public void WriteDateTime(DateTime input)
		{
			this.Write(input.ToBinary());
		}

		#endregion
		
		#region 私有方法，WriteBitsCore是WriteBits的真正实现方式

		/// <summary>
		/// 写入指定的比特数，是WriteBits的实际实现方式
		/// </summary>
		/// 
		/// <param name="input">要写入的值</param>
		/// <param name="totalBitsToWrite">要写入的比特长度</param>
		
		private void WriteBitsCore(long input, int totalBitsToWrite)
		{
			// Bits fill each byte from the top down, so free counts the low-order bits still open
			// in buffer[0].
			int free = 8 - usedBits;
			if (totalBitsToWrite < free)
			{
				// The value fits inside the pending byte. For example, with 3 bits used, writing 2
				// bits of 0b10 masks them with 0x03 and shifts them left by 3 into bits 4 and 3.
				int mask = 0xFF >> (8 - totalBitsToWrite);
				usedBits += totalBitsToWrite;
				buffer[0] |= (byte)((input & mask) << (free - totalBitsToWrite));
			}
			else
			{
				// count is the number of input bits left after the pending byte is completed with
				// the top free bits of the value.
				int count = totalBitsToWrite - free;
				// The >> operator binds tighter than &, so the mask is 0xFF >> usedBits. It keeps
				// only the free low bits of the pending byte.
				buffer[0] |= (byte)((input >> count) & 0xFF >> usedBits);
				usedBits = 0;
				if (count == 0)
				{
					outputStream.WriteByte(buffer[0]);
					buffer[0] = 0;
					return;
				}
				// Each whole byte of the remaining bits is staged at indices 1 and up. buffer[0]
				// plus those bytes are then written in one call.
				int byteCount = count >> 3;
				int last;
				for (last = 1; last <= byteCount; ++last)
				{
					count -= 8;
					buffer[last] = (byte)(input >> count);
				}
				outputStream.Write(buffer, 0, last);
				// The 0 to 7 leftover low bits become the new partial byte. For example, writing
				// 0xAB with 3 bits pending sends 0x15 into the completed byte. Shifting 0xAB left
				// by 5 and truncating gives 0x60, whose top 3 bits are 011.
				usedBits = count % 8;
				if (usedBits > 0)
				{
					input <<= 8 - usedBits;
					buffer[0] = (byte)input;
				}
				else
				{
					buffer[0] = 0;
				}
			}
		}

		#endregion
	}
}
