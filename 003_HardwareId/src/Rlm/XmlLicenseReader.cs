using System;

namespace Rlm {
   /// <summary>
   /// Creates the elliptic curve parameters used to verify license signatures
   /// </summary>
   internal static class XmlLicenseReader {/// <summary>
      /// Creates the curve parameters for the given curve type
      /// </summary>
      /// <param name="licenseType">Number of the curve type</param>
      /// <returns>The curve parameters of that type</returns>
      public static ICurveParameters CreateReader(int licenseType) {
         switch (licenseType) {
            case 0:
               return new SecP521R1();

            case 1:
               return new SecP521R1As520();

            case 2:
               return new Prime521V1As520();

            case 3:
               return new SecP384R1As384();

            case 4:
               return new SecP521R1Full();

            default:
               throw new System.ArgumentException(StringTable.Get("", 62980));
         }
      }/// <summary>
      /// Creates the curve parameters that match the length of the passed-in public key
      /// </summary>
      /// <param name="publicKeyBlob">The encoded public key</param>
      /// <returns>The curve parameters matching the key</returns>
      public static ICurveParameters CreateReader(byte[] publicKeyBlob) {
         var size = publicKeyBlob.Length;
         switch (size) {
            case 28:
            case 29:
               return new SecP521R1();
			
            case 48:
            case 49:
               return new SecP521R1As520();
			
            case 64:
            case 65:
               return new Prime521V1As520();
			
            case 96:
            case 97:
               return new SecP384R1As384();
			
            case 130:
            case 131:
            case 132:
            case 133:
               return new SecP521R1Full();
         }
         throw new System.ArgumentException(string.Format(StringTable.Get("", 61056), size));
      }
   }
}
