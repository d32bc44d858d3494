using System;
using System.Security.Cryptography;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Name helpers of the trial store.
    /// </summary>
    internal static class ktxxmqur
    {
        /// <summary>
        /// A digest of the name, in hexadecimal, fit for a storage file name.
        /// </summary>
        public static string yeepwudt(string name)
        {
            return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(name)));
        }

        /// <summary>
        /// The type's attribute of the given attribute type, or null.
        /// </summary>
        public static Attribute yeepwuea(Type type, Type attributeType, bool inherit)
        {
            return Attribute.GetCustomAttribute(type, attributeType, inherit);
        }

        /// <summary>
        /// A new instance of the type, made by its parameterless constructor.
        /// </summary>
        public static object yeepwudy(Type type)
        {
            return Activator.CreateInstance(type);
        }
    }
}
