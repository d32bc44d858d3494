////ReSharper disable CheckNamespace
////ReSharper disable InconsistentNaming
////ReSharper disable UnusedMember.Global
namespace Shashlik.Utils
{
    /// <summary>
    /// 构造json的类
    /// </summary>
    internal sealed class HardwareJson
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// cpu
        /// </summary>
        public string cpu { get; set; }

        /// <summary>
        /// 主板信息
        /// </summary>
        public string mb { get; set; }

        /// <summary>
        /// 硬盘
        /// </summary>
        public string dr { get; set; }

        /// <summary>
        /// MAC地址
        /// </summary>
        public string mac { get; set; }

        /// <summary>
        /// uuid
        /// </summary>
        public byte[] uuid { get; set; }
    }
}
