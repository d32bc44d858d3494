using System.Security.Cryptography;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    internal sealed class CustomProvider : xcjfowam
    {
        /// <summary>The name of this object, which will be <c>"custom"</c>.</summary>
        public override string teycnsgl => "custom";
    }
}
