using System;

namespace Rlm {
   /// <summary>
   /// Provides data about a found empowerment
   /// </summary>
   internal sealed class XmlEmpowermentFoundArgs : EventArgs {
      private string xmlEmpowermentLatest;
      private XmlEmpowerment foundElement;/// <summary>Gets the empowerment that triggered this event</summary>
      public XmlEmpowerment FoundElement {
         get { return foundElement; }
      }/// <summary>
      /// Initializes a new instance of the XmlEmpowermentFoundArgs class
      /// </summary>
      /// <param name="xmlEmpowermentLatest">The newly-detected empowerment text</param>
      public XmlEmpowermentFoundArgs(string xmlEmpowermentLatest) {
         if (xmlEmpowermentLatest == null)
            throw new System.ArgumentNullException(StringTable.Get("", 62518));
         this.xmlEmpowermentLatest = xmlEmpowermentLatest;
      }
   }
}
