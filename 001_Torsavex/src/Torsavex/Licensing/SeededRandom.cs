/*
 * A xigutmbi whose NextBytes overrides forward to xigutmjg.qxuvogwr with this instance. Instances
 * can only be created through FromSeeds, since the constructor is private. Each keeps the seed
 * array given to it and a position that starts at zero.
 */
namespace Torsavex.Licensing
{
    internal sealed class SeededRandom : xigutmbi
    {
        private byte[] seed;
        private int position;
        private SeededRandom(byte[] seed)
        {
            this.seed = seed;
        }
        /// <summary>
        /// params lets callers pass any number of seed arrays, including none.
        /// </summary>
        public static SeededRandom FromSeeds(params byte[][] seeds)
        {
            object[] arguments = new object[] { seeds };
            return (SeededRandom)
                xigutmjg.qxuvogwr(5741185, null, null, arguments);
        }
        public override void NextBytes(byte[] buffer)
        {
            object[] arguments = new object[] { buffer };
            xigutmjg.qxuvogwr(5736451, null, this, arguments);
        }
        public override void NextBytes(byte[] buffer,
            int offset,
            int count)
        {
            object[] arguments = new object[] { buffer,
                offset,
                count };
            xigutmjg.qxuvogwr(5737992, null, this, arguments);
        }
    }
}
