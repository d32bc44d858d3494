/*
 * iovmoqlp accepts a Stream, XmlDocument or XmlNodeList, wraps it in an iovmoqmk, and returns that
 * object's bytes as a new MemoryStream or its digest under a given HashAlgorithm. iovmoqlr
 * describes a signature algorithm whose digest is iovmoqls, a HashAlgorithm that forwards to an
 * iovmoqyf. iovmoqlu walks an XML tree, letting each iovmoqlt node write itself into a
 * StringBuilder or feed itself into a hash. whtmiuew must run before any output or digest call,
 * because only it sets per.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    internal sealed class iovmoqlp : iovmoqnt
    {
        private Type[] inKeeping = new[] { typeof(Stream), typeof(XmlDocument), typeof(XmlNodeList) };
        private Type[] hasOutput = new[] { typeof(Stream) };
        /// <summary>
        /// Set by whtmiuew and null until then, so output and digest calls made before it fail.
        /// </summary>
        private iovmoqmk per;
        /// <summary>
        /// Passed to every iovmoqmk constructor, and always false because only the constructor
        /// assigns it.
        /// </summary>
        private bool isTest;

        public iovmoqlp()
        {
            isTest = false;
            bcqsbfgf = iovmordj.rlynaauu(35894);
        }

        public override Type[] vadkhtgx
        {
            get { return inKeeping; }
        }

        public override Type[] vadkhtgy
        {
            get { return hasOutput; }
        }

        public override void whtmiueu(XmlNodeList nodeList)
        {
        }

        protected override XmlNodeList whtmiuev()
        {
            return null;
        }

        public override void whtmiuew(object obj)
        {
            XmlResolver xmlResolver = eqgixdnl();
            var isStream = obj is Stream;

            // Each accepted input type picks a different iovmoqmk constructor, and only the Stream
            // one receives bcqsbfgc.
            if (isStream)
            {
                per = new iovmoqmk((Stream)obj, isTest, xmlResolver, bcqsbfgc);
            }
            else if (obj is XmlDocument)
            {
                per = new iovmoqmk((XmlDocument)obj, xmlResolver, isTest);
            }
            else if (obj is XmlNodeList)
            {
                per = new iovmoqmk((XmlNodeList)obj, xmlResolver, isTest);
            }
            else
            {
                // Any other input, null included, throws and leaves any earlier per in place.
                throw new ArgumentException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(36790)), iovmordj.rlynaauu(36841));
            }
        }

        public override object whtmiuey()
        {
            // Each call builds a new MemoryStream over the bytes from vwfwlgpp.
            return new MemoryStream(per.vwfwlgpp());
        }

        public override object whtmiuey(Type type)
        {
            // Accepts Stream or a subclass, so typeof(MemoryStream) passes and typeof(XmlDocument)
            // throws; a MemoryStream is returned either way.
            if (type != typeof(Stream) && !type.IsSubclassOf(typeof(Stream)))
                throw new ArgumentException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(34950)), iovmordj.rlynaauu(35335));

            return new MemoryStream(per.vwfwlgpp());
        }

        public override byte[] shkphurj(HashAlgorithm hash)
        {
            return per.vwfwlgpq(hash);
        }
    }

    internal static class iovmoqlq
    {
        internal static string bxjgwncd(string input)
        {
            return string.Empty;
        }
    }

    internal sealed class iovmoqlr : SignatureDescription
    {
        public iovmoqlr()
        {
            DigestAlgorithm = iovmordj.rlynaauu(36662);
            FormatterAlgorithm = iovmordj.rlynaauu(36734);
            DeformatterAlgorithm = iovmordj.rlynaauu(36225);
            KeyAlgorithm = iovmordj.rlynaauu(35980);
        }

        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            // Built by name from DeformatterAlgorithm, then given the key before the hash
            // algorithm name.
            var item = (AsymmetricSignatureDeformatter)CryptoConfig.CreateFromName(DeformatterAlgorithm);
            item.SetKey(key);
            item.SetHashAlgorithm(iovmordj.rlynaauu(36439));

            return item;
        }

        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            var item = (AsymmetricSignatureFormatter)base.CreateFormatter(key);
            return item;
        }

        public override HashAlgorithm CreateDigest()
        {
            // Returns iovmoqls directly rather than resolving DigestAlgorithm by name.
            return new iovmoqls();
        }
    }

    internal sealed class iovmoqls : HashAlgorithm
    {
        /// <summary>
        /// Created fresh in the constructor; Initialize resets it between hashes.
        /// </summary>
        private iovmoqyf digest;

        public iovmoqls()
        {
            digest = new iovmoqyf();
        }

        public override void Initialize()
        {
            digest.pncalwgy();
        }

        protected override void HashCore(byte[] buffer, int offset, int count)
        {
            digest.hqcuufef(buffer, offset, count);
        }

        protected override byte[] HashFinal()
        {
            // Output length and write offset both come from iovmordk lookups; pncalwgx fills the
            // buffer starting at that offset.
            var hash = new byte[iovmordk.rlynaauy(11)];
            digest.pncalwgx(hash, iovmordk.rlynaauy(0));

            return hash;
        }

        public override string ToString()
        {
            return iovmordj.rlynaauu(36290);
        }
    }

    internal sealed class iovmoqlu
    {
        private iovmoqlu()
        {
        }

        /// <summary>
        /// An iovmoqlt node writes itself, and its subtree is not walked here. Any other node only
        /// recurses into its children, so leaf nodes of other types add nothing to sb. A null node
        /// falls through to fhhwfnik and throws ArgumentNullException there.
        /// </summary>
        public static void fhhwfnij(XmlNode node, StringBuilder sb, int desiredVersion, iovmoqmj locator)
        {
            if (node is iovmoqlt)
            {
                ((iovmoqlt)node).pekyafto(sb, desiredVersion, locator);
                return;
            }

            fhhwfnik(node, sb, desiredVersion, locator);
        }

        public static void fhhwfnik(XmlNode node, StringBuilder sb, int desiredVersion, iovmoqmj locator)
        {
            if (node == null)
                throw new ArgumentNullException(iovmordj.rlynaauu(36303));

            foreach (XmlNode child in node.ChildNodes)
            {
                fhhwfnij(child, sb, desiredVersion, locator);
            }
        }

        /// <summary>
        /// Same dispatch as fhhwfnij, but it feeds hash instead of appending to a StringBuilder.
        /// </summary>
        public static void fhhwfnil(XmlNode node, HashAlgorithm hash, int desiredVersion, iovmoqmj locator)
        {
            if (node is iovmoqlt)
            {
                ((iovmoqlt)node).pekyaftp(hash, desiredVersion, locator);
                return;
            }

            fhhwfnim(node, hash, desiredVersion, locator);
        }

        public static void fhhwfnim(XmlNode node, HashAlgorithm hash, int desiredVersion, iovmoqmj locator)
        {
            if (node == null)
                throw new ArgumentNullException(iovmordj.rlynaauu(36460));

            foreach (XmlNode child in node.ChildNodes)
            {
                fhhwfnil(child, hash, desiredVersion, locator);
            }
        }
    }
}
