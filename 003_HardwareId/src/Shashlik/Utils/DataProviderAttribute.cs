/*
 * A class-level attribute that names a provider type, either directly or as a type-name string
 * resolved through Type.GetType. Two instances are equal when their resolved ProviderType values
 * match, and this includes the case where both are null.
 */
using System;

////ReSharper disable CheckNamespace
////ReSharper disable InconsistentNaming
////ReSharper disable UnusedMember.Global
namespace Shashlik.Utils
{
    /// <summary>
    /// 标记在需要读取文件数据流的配置类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class DataProviderAttribute:Attribute
    {
        private          Type _type;
        private readonly string _typeString;

        /// <summary>
        /// 提供器的类型
        /// </summary>
        public Type ProviderType
        {
            get
            {
                // _type takes precedence. The string is resolved again on every read, and a name
                // that cannot be resolved yields null.
                return _type ?? (_typeString != null ? Type.GetType(_typeString) : null);
            }
        }

        public DataProviderAttribute()
        {
            
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var property =  obj as DataProviderAttribute;
            if (property != null)
            {
                var type = property.ProviderType;
                if (type == this.ProviderType)
                    return true;
                if (type != null && type.Equals(this.ProviderType))
                    return true;
            }
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash code comes from the base Attribute implementation, not from ProviderType.
            return base.GetHashCode();
        }
    }
}
