/*
 * Keeps the ISystemInformation supplied at construction. The constructor rejects null, so every
 * instance starts with a non-null field.
 */
namespace Torsavex.Licensing
{
    internal sealed class SystemInformationValidator
    {
        #region Fields (1)

        /// <summary>
        /// Not readonly, but assigned only in the constructor.
        /// </summary>
        private ISystemInformation m_system_information;

        #endregion Fields

        #region Constructors (1)

        public SystemInformationValidator(ISystemInformation system_information)
        {
            if (system_information == null) throw new System.ArgumentNullException(nameof(system_information));
            m_system_information = system_information;
        }

        #endregion Constructors
    }
}
