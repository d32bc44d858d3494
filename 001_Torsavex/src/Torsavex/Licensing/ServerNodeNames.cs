/*
 * Holds four fixed ElementPath values as static readonly fields, each built directly from a
 * gfbidvbk.oqvulxug result with no shared prefix.
 */
#pragma warning disable

namespace Torsavex.Licensing
{
    internal abstract class ServerNodeNames
    {
        protected ServerNodeNames()
        {
        }

        #region Constants

        public static readonly ElementPath StatusNode = new(gfbidvbk.oqvulxug("", 62802));

        /// <summary>
        /// StatusNode2 is a separate value from StatusNode, built from its own argument.
        /// </summary>
        public static readonly ElementPath StatusNode2 = new(gfbidvbk.oqvulxug("", 61669));

        public static readonly ElementPath StatusNode3 = new(gfbidvbk.oqvulxug("", 59333));

        public static readonly ElementPath DataNode = new(gfbidvbk.oqvulxug("", 63476));

        #endregion Constants
    }
}
