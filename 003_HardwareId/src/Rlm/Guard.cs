using System;

namespace Rlm {
   /// <summary>Exception that carries a numeric licensing error code</summary>
   internal sealed class Guard : Exception {
      private readonly int hresult;

      public Guard() { }
	
      public Guard(string message) : base(message) { }
	
      public Guard(int errorCode) : base(ErrorMessages.Get(errorCode)) {
         hresult = errorCode;
      }
	
      public Guard(int errorCode, System.Exception inner) : base (ErrorMessages.Get(errorCode), inner) {
         hresult = errorCode;
      }
   }
}
