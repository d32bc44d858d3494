using System;

namespace Rlm {
   /// <summary>
   /// Provides data about a found activation key
   /// </summary>
   internal sealed class ActivationKeyFoundEventArgs : EventArgs {
      private string activationKey;
      private Rlm.StandardActivationKey foundKey;/// <summary>Gets the activation key that triggered this event</summary>
      public Rlm.StandardActivationKey Activationkey {
         get { return foundKey; }
      }/// <summary>
      /// Initializes a new instance of the ActivationKeyFoundEventArgs class
      /// </summary>
      /// <param name="activationKey">The newly-detected activation key</param>
      public ActivationKeyFoundEventArgs(string activationKey) {
         if (activationKey == null)
            throw new System.ArgumentNullException(StringTable.Get("", 61634));
         this.activationKey = activationKey;
      }
   }
}
