/// <summary>
/// Holds a fixed set of shared algorithm identifier values as static read-only fields, each built
/// once in the static constructor by passing a string from StringLookup.GetString to the
/// AlgorithmOid constructor. The class is abstract, so callers read the fields without creating an
/// instance, and subclasses inherit the same shared values.
/// </summary>
internal abstract class EcdsaSha2Oid
{
        /// <summary>
        /// Key01 through Key21 are assigned only in the static constructor and cannot be reassigned
        /// after it finishes.
        /// </summary>
        public static readonly AlgorithmOid Key01;

        public static readonly AlgorithmOid Key02;

        public static readonly AlgorithmOid Key03;

        public static readonly AlgorithmOid Key04;

        public static readonly AlgorithmOid Key05;

        public static readonly AlgorithmOid Key06;

        public static readonly AlgorithmOid Key07;

        public static readonly AlgorithmOid Key08;

        public static readonly AlgorithmOid Key09;

        public static readonly AlgorithmOid Key10;

        public static readonly AlgorithmOid Key11;

        public static readonly AlgorithmOid Key12;

        public static readonly AlgorithmOid Key13;

        public static readonly AlgorithmOid Key14;

        public static readonly AlgorithmOid Key15;

        public static readonly AlgorithmOid Key16;

        public static readonly AlgorithmOid Key17;

        public static readonly AlgorithmOid Key18;

        public static readonly AlgorithmOid Key19;

        public static readonly AlgorithmOid Key20;

        public static readonly AlgorithmOid Key21;

        /// <summary>
        /// Abstract with a protected constructor, so only a derived class can create an instance.
        /// </summary>
        protected EcdsaSha2Oid()
        {
        }

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, so every field
        /// is already set when it is first read.
        /// </summary>
        static EcdsaSha2Oid()
        {
            // Each field takes the same lookup key and its own numeric argument, passed to
            // StringLookup.GetString.
            Key01 = new AlgorithmOid(StringLookup.GetString("<#, >", 58197));

            Key02 = new AlgorithmOid(StringLookup.GetString("<#, >", 59915));

            Key03 = new AlgorithmOid(StringLookup.GetString("<#, >", 60517));

            Key04 = new AlgorithmOid(StringLookup.GetString("<#, >", 58523));

            Key05 = new AlgorithmOid(StringLookup.GetString("<#, >", 61796));

            Key06 = new AlgorithmOid(StringLookup.GetString("<#, >", 57454));

            Key07 = new AlgorithmOid(StringLookup.GetString("<#, >", 60172));

            Key08 = new AlgorithmOid(StringLookup.GetString("<#, >", 57484));

            Key09 = new AlgorithmOid(StringLookup.GetString("<#, >", 58588));

            Key10 = new AlgorithmOid(StringLookup.GetString("<#, >", 63128));

            Key11 = new AlgorithmOid(StringLookup.GetString("<#, >", 59789));

            Key12 = new AlgorithmOid(StringLookup.GetString("<#, >", 59573));

            Key13 = new AlgorithmOid(StringLookup.GetString("<#, >", 57571));

            Key14 = new AlgorithmOid(StringLookup.GetString("<#, >", 61264));

            Key15 = new AlgorithmOid(StringLookup.GetString("<#, >", 62337));

            Key16 = new AlgorithmOid(StringLookup.GetString("<#, >", 58686));

            Key17 = new AlgorithmOid(StringLookup.GetString("<#, >", 62871));

            Key18 = new AlgorithmOid(StringLookup.GetString("<#, >", 57477));

            Key19 = new AlgorithmOid(StringLookup.GetString("<#, >", 59368));

            // Called with the same arguments as Key18.
            Key20 = new AlgorithmOid(StringLookup.GetString("<#, >", 57477));

            // Called with the same arguments as Key19.
            Key21 = new AlgorithmOid(StringLookup.GetString("<#, >", 59368));
        }
}
