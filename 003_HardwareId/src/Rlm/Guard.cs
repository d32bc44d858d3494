/*
 * Exception that records a numeric licensing error code and gets the message for that code from
 * ErrorMessages.GetMessage.
 */
using System;
using HardwareId;

namespace Rlm {
   /// <summary>Exception that carries a numeric licensing error code</summary>
   internal sealed class Guard : Exception {
      /// <summary>
      /// This stays zero when no code is given, and it is separate from Exception.HResult.
      /// </summary>
      private readonly int hresult;

      public Guard() { }
	
      public Guard(string message) : base(message) { }
	
      public Guard(int errorCode) : base(ErrorMessages.GetMessage(errorCode)) {
         hresult = errorCode;
      }
	
      public Guard(int errorCode, System.Exception inner) : base (ErrorMessages.GetMessage(errorCode), inner) {
         hresult = errorCode;
      }
   }
}
