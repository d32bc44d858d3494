#pragma warning disable

namespace Torsavex.Licensing
{
    internal abstract class ServerNodeNames
    {
        protected ServerNodeNames()
        {
        }

        #region Constants

        public static readonly gfbiduyx StatusNode = new(gfbidvbk.oqvulxug("", 62802));

        public static readonly gfbiduyx StatusNode2 = new(gfbidvbk.oqvulxug("", 61669));

        public static readonly gfbiduyx StatusNode3 = new(gfbidvbk.oqvulxug("", 59333));

        public static readonly gfbiduyx DataNode = new(gfbidvbk.oqvulxug("", 63476));

        #endregion Constants
    }
}
