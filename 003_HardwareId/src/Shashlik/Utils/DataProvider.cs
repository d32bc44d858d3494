using System;

namespace Shashlik.Utils
{
    /// <summary>
    /// 生成器，用于未来可能升级的扩展
    /// </summary>
    internal abstract class DataProvider
    {
        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="metaData"></param>
        /// <param name="attributeType">元数据上配置的<see cref="DataProviderAttribute"/>，有特殊需求可使用</param>
        /// <param name="attributeProperty">元数据上配置的<see cref="DataProviderAttribute"/>，有特殊需求可使用</param>
        /// <returns></returns>
        public abstract ProvidedData Generate(string metaData, Type attributeType, object attributeProperty);
    }
}
