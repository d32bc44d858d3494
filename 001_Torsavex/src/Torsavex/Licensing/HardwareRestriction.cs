using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Binds a licence to the machine whose hardware key it names.
    /// </summary>
    internal sealed class HardwareRestriction : Restriction
    {
        public string HardwareKey { get; set; }

        public byte[] Data { get; set; }

        public override ValidationResult Validate(ILicenseContext context, Type type, object instance)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            if (context.GetService(typeof(ISystemInformation)) == null)
                throw new InvalidOperationException("The hardware information is not available.");

            if (!HardwareId.IsValid(HardwareKey))
                return ValidationResult.Invalid;

            return base.Validate(context, type, instance);
        }
    }
}
