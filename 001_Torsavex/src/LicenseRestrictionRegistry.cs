/// <summary>
/// Static registry whose private constructor stops outside code from creating instances. It
/// declares two static Hashtable fields, and every method forwards to Dispatcher2.Invoke, including
/// BuildRestriction on the nested XmlRestriction factory. ParseRestriction is the only public entry
/// and takes an XML node, a LicenseContext, a type and an instance. The private lookup, creation
/// and registration methods take a Type as their key.
/// </summary>
internal sealed class LicenseRestrictionRegistry {
    /// <summary>
    /// Neither table has an initializer, so both stay null until assigned. No method body shown
    /// here reads or writes them directly.
    /// </summary>
    private static System.Collections.Hashtable providers;
    private static System.Collections.Hashtable factories;
    private LicenseRestrictionRegistry() {
    }
    private static Torsavex.Licensing.LicenseRestrictionProvider GetProvider(System.Type type) {
        string key = "\uE2B8";
        object[] args = new object[1];
        args[0] = type;
        return (Torsavex.Licensing.LicenseRestrictionProvider)Dispatcher2.Invoke(key, args);
    }
    private static bool HasProvider(System.Type type) {
        string key = "\uE2B9";
        object[] args = new object[1];
        args[0] = type;
        return (bool)Dispatcher2.Invoke(key, args);
    }
    private static Torsavex.Licensing.LicenseRestrictionProvider CreateProvider(System.Type type) {
        string key = "\uE2BA";
        object[] args = new object[1];
        args[0] = type;
        return (Torsavex.Licensing.LicenseRestrictionProvider)Dispatcher2.Invoke(key, args);
    }
    private static void AddProvider(System.Type type, Torsavex.Licensing.LicenseRestrictionProvider provider) {
        string key = "\uE2BB";
        object[] args = new object[2];
        args[0] = type;
        args[1] = provider;
        Dispatcher2.Invoke(key, args);
    }
    public static Torsavex.Licensing.Restriction ParseRestriction(System.Xml.XmlNode node, System.ComponentModel.LicenseContext context, System.Type type, object instance) {
        string key = "\uE2BC";
        object[] args = new object[4];
        args[0] = node;
        args[1] = context;
        args[2] = type;
        args[3] = instance;
        return (Torsavex.Licensing.Restriction)Dispatcher2.Invoke(key, args);
    }
    private static Torsavex.Licensing.Restriction CreateRestriction(System.Xml.XmlNode node, System.ComponentModel.LicenseContext context, System.Type type, object instance) {
        string key = "\uE2BD";
        object[] args = new object[4];
        args[0] = node;
        args[1] = context;
        args[2] = type;
        args[3] = instance;
        return (Torsavex.Licensing.Restriction)Dispatcher2.Invoke(key, args);
    }
    private class XmlRestriction : RestrictionFactoryBase {
        private System.Xml.XmlNode node;
        private System.ComponentModel.LicenseContext context;
        private System.Type type;
        private object instance;
        /// <summary>
        /// The constructor only stores the four values. BuildRestriction passes just the factory
        /// and a name, so the dispatched call reaches node, context, type and instance through the
        /// factory object.
        /// </summary>
        public XmlRestriction(System.Xml.XmlNode node, System.ComponentModel.LicenseContext context, System.Type type, object instance) {
            this.node = node;
            this.context = context;
            this.type = type;
            this.instance = instance;
        }
        public override Torsavex.Licensing.Restriction BuildRestriction(string name) {
            string key = "\uE2BE";
            object[] args = new object[2];
            args[0] = this;
            args[1] = name;
            // A null result passes through; any object that is not a Restriction makes the cast
            // throw InvalidCastException.
            return (Torsavex.Licensing.Restriction)Dispatcher2.Invoke(key, args);
        }
    }
}
