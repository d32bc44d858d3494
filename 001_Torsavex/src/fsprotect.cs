using System;
using System.Management;
using System.Collections.Generic;


internal sealed class Hash128
{

   /// <summary>
   /// Represents the computed 128-bit hash code for an input
   /// byte array.
   /// </summary>
   /// <value>An array of bytes representing the
   /// 128-bit hash code (in a little-endian order).</value>
   public byte[] Hash {
      get { byte[] h = new byte[16]; System.Array.Copy(System.BitConverter.GetBytes(h2), 0, h, 8, 8); System.Array.
      Copy(System.BitConverter.GetBytes(h1), 0, h, 0, 8); return h; } }

   private uint seed; // Seed
   private ulong h1; // Accumulator 1
   private ulong h2; // Accumulator 2
   private static ulong C1 = 0x87C37B91114253D5; // Prime
   private static ulong C2 = 0x4CF5AD432745937F; // Prime


   /// <summary>
   /// Initialize an instance of class.
   /// </summary>
   /// <remarks>The seed of the hashing is initialized
   /// randomly.</remarks>
   public Hash128()
   {
      Random rand = new Random();
      byte[] seedBytes = new byte[4];
      rand.NextBytes(seedBytes);

      seed = (uint)BitConverter.ToInt32(seedBytes, 0);
   }


   /// <summary>
   /// Initialize an instance of class.
   /// </summary>
   /// <param name="seed">The seed of the hashing.</param>
   public Hash128(int seed)
   {
      this.seed = (uint)seed;
   }


   /// <summary>
   /// Hashes a section of an input byte array using the 128-bit
   /// hash algorithm.
   /// </summary>
   /// <param name="input">The input byte array.</param>
   /// <param name="start">The index of the start of the
   /// section of bytes.</param>
   /// <param name="length">The length of the section of bytes.</param>
   /// <returns>An array of bytes representing the
   /// 128-bit hash code (in a little-endian order).</returns>
   public byte[] ComputeHash(byte[] input, int start, int length)
   {
      if (input == null)
         throw new ArgumentNullException(ktxxmrfd.yrebargx("", 59142));

      if (start < 0)
         throw new ArgumentOutOfRangeException();

      if (length < 0 || length > input.Length)
         throw new ArgumentException();

      if ((input.Length - length) < start)
         throw new ArgumentException();

      CalculateHash(input, start, length);

      return Hash;
   }


   /// <summary>
   /// Returns the last computed hash code as a <see cref="System.Guid"/>.
   /// </summary>
   /// <returns>A <see cref="System.Guid"/> value, representing
   /// the 128-bit hash code.</returns>
   public Guid ToGuid()
   {
      return new Guid(Hash);
   }


   /// <summary>
   /// Computes the hash code by the given input bytes,
   /// based on the 128-bit hash algorithm.
   /// </summary>
   /// <param name="input">Input bytes.</param>
   /// <param name="start">Start index of the input bytes.</param>
   /// <param name="length">Length of input bytes.</param>
   private void CalculateHash(byte[] input, int start, int length)
   {
      int index, repeat = length / 16;

      int e;
      ulong k1, k2;

      h1 = seed;
      h2 = seed;
      ulong s1 = 0, s2 = 0;

      // --------------- Main Process ---------------
      for (index = 0; index < repeat; index++)
      {
         k1 = BitHelper.ToUInt64(input, start + 8 * (2 * index));
         k2 = BitHelper.ToUInt64(input, start + 8 * (2 * index + 1));

         k1 *= C1;
         k1 = BitHelper.RotateLeft(k1, 31);
         k1 *= C2;
         h1 ^= k1;

         h1 = BitHelper.RotateLeft(h1, 27); h1 += h2;
         h1 = h1 * 5 + 0x52dce729;

         k2 *= C2;
         k2 = BitHelper.RotateLeft(k2, 33);
         k2 *= C1;
         h2 ^= k2;

         h2 = BitHelper.RotateLeft(h2, 31); h2 += h1;
         h2 = h2 * 5 + 0x38495ab5;
      }

      // --------------- Process Remaining ---------------
      e = start + (repeat * 16);

      switch (length & 15)
      {
         case 15: s2 ^= ((ulong)input[e + 14]) << 48; goto case 14;
         case 14: s2 ^= ((ulong)input[e + 13]) << 40; goto case 13;
         case 13: s2 ^= ((ulong)input[e + 12]) << 32; goto case 12;
         case 12: s2 ^= ((ulong)input[e + 11]) << 24; goto case 11;
         case 11: s2 ^= ((ulong)input[e + 10]) << 16; goto case 10;
         case 10: s2 ^= ((ulong)input[e + 9]) << 8; goto case 9;
         case 9: s2 ^= (ulong)input[e + 8];
            s2 *= C2;
            s2 = BitHelper.RotateLeft(s2, 33);
            s2 *= C1;
            h2 ^= s2;
            goto case 8;

         case 8: s1 ^= ((ulong)input[e + 7]) << 56; goto case 7;
         case 7: s1 ^= ((ulong)input[e + 6]) << 48; goto case 6;
         case 6: s1 ^= ((ulong)input[e + 5]) << 40; goto case 5;
         case 5: s1 ^= ((ulong)input[e + 4]) << 32; goto case 4;
         case 4: s1 ^= ((ulong)input[e + 3]) << 24; goto case 3;
         case 3: s1 ^= ((ulong)input[e + 2]) << 16; goto case 2;
         case 2: s1 ^= ((ulong)input[e + 1]) << 8; goto case 1;
         case 1: s1 ^= (ulong)input[e];
            s1 *= C1;
            s1 = BitHelper.RotateLeft(s1, 31);
            s1 *= C2;
            h1 ^= s1;
            goto case 0;

         case 0: break;

         default: throw new InvalidOperationException();
      }

      // --------------- Final Process ---------------
      h1 ^= (ulong)length;
      h2 ^= (ulong)length;

      h1 += h2; h2 += h1;

      h1 = FinalMix(h1);
      h2 = FinalMix(h2);

      h1 += h2; h2 += h1;
   }

   /// <summary>
   /// The final mix of the hash bytes.
   /// </summary>
   /// <param name="input">The hash bytes.</param>
   /// <returns>Returns mixed bytes.</returns>
   private static ulong FinalMix(ulong input)
   {
      input ^= input >> 33;
      input *= 0xFF51AFD7ED558CCD; input ^= input >> 33;
      input *= 0xC4CEB9FE1A85EC53; input ^= input >> 33;

      return input;
   }
}

/// <summary>
/// provides helper functions of rotation left and reading
/// of unsigned 64-bit integers.
/// </summary>
internal static class BitHelper
{
   /// <summary>
   /// Rotate an unsigned 64-bit integer left.
   /// </summary>
   /// <param name="value">The value to be rotated.</param>
   /// <param name="offset">The offset.</param>
   /// <returns>The rotated unsigned 64-bit integer.</returns>
   public static ulong RotateLeft(ulong value, int offset)
   {
      return (value << offset) | (value >> (64 - offset));
   }
   /// <summary>
   /// Gets an unsigned 64-bit integer from the eight bytes with
   /// the given start index, in little endian order.
   /// </summary>
   /// <param name="value">The byte array.</param>
   /// <param name="index">The start index.</param>
   /// <returns>An unsigned 64-bit integer.</returns>
   public static ulong ToUInt64(byte[] value, int index)
   {
      return BitConverter.ToUInt64(value, index);
   }
}

internal static class ManagementHelper
{

   public static string[] GetPropertyStrings(string pathMoniker, params string[] props)
   {
      if (pathMoniker == null)
      {
         throw new ArgumentNullException(ktxxmrfd.yrebargx("", 57844));
      }
      if (props == null)
      {
         throw new ArgumentNullException(ktxxmrfd.yrebargx("", 62108));
      }
      List<string> list = new List<string>();
      using (ManagementObjectSearcher managementObjectSearcher =
      new ManagementObjectSearcher(pathMoniker))
      {
         using (ManagementObjectCollection managementObjectCollection =
         managementObjectSearcher.Get())
         {
            using (ManagementObjectCollection.ManagementObjectEnumerator
            enumerator = managementObjectCollection.GetEnumerator())
            {
               while (enumerator.MoveNext())
               {
                  ManagementObject managementObject = (ManagementObject)enumerator.Current;
                  try
                  {
                     System.Text.StringBuilder stringBuilder = new System.Text.
                     StringBuilder();
                     string text;
                     for (int i = 0; i < props.Length; i++)
                     {
                        object propertyValue = managementObject.GetPropertyValue
                        (props[i]);
                        if (propertyValue != null)
                        {
                           string text2 = propertyValue.ToString();
                           if (text2.Length > 0)
                           {
                              if (i > 0)
                              {
                                 stringBuilder.Append(ktxxmrfd.yrebargx("", 62969));
                              }
                              stringBuilder.Append(text2);
                           }
                        }
                     }
                     text = stringBuilder.ToString();
                     if (!string.IsNullOrEmpty(text))
                     {
                        list.Add(text);
                     }
                  }
                  catch (ManagementException)
                  {
                  }
               }
            }
         }
      }
      return list.ToArray();
   }

   public static System.Collections.Generic.IEnumerable<System.Collections.
   Generic.Dictionary<string, object>> GetObjects(string pathMoniker)
   {
      if (pathMoniker == null)
      {
         throw new ArgumentNullException(ktxxmrfd.yrebargx("", 60476));
      }
      List<System.Collections.Generic.Dictionary<string, object>> list =
      new List<System.Collections.Generic.Dictionary<string, object>>();
      using (ManagementObjectSearcher managementObjectSearcher = new
      ManagementObjectSearcher(pathMoniker))
      {
         using (ManagementObjectCollection managementObjectCollection =
         managementObjectSearcher.Get())
         {
            using (ManagementObjectCollection.ManagementObjectEnumerator
            enumerator = managementObjectCollection.GetEnumerator())
            {
               while (enumerator.MoveNext())
               {
                  ManagementObject managementObject = (ManagementObject)enumerator.Current;
                  System.Collections.Generic.Dictionary<string, object>
                  dictionary = new System.Collections.Generic.Dictionary<string, object>();
                  try
                  {
                     foreach (PropertyData propertyData in managementObject
                     .Properties)
                     {
                        object value = propertyData.Value;
                        if (value != null)
                        {
                           dictionary.Add(propertyData.Name, value);
                        }
                     }
                  }
                  catch (ManagementException)
                  {
                  }
                  list.Add(dictionary);
               }
            }
         }
      }
      return list;
   }
}
