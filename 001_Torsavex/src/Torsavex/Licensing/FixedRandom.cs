/*
 * A RandomSource subclass built from preset byte arrays through From. Both NextBytes overloads
 * forward to VirtualMachine.Execute with this instance.
 */
namespace Torsavex.Licensing
{
    internal sealed class FixedRandom : RandomSource
    {
        private byte[] data;
        private int index;
        
        /// <summary>
        /// Private, so instances come only from From.
        /// </summary>
        private FixedRandom(byte[] data)
        {
            this.data = data;
        }
        
        /// <summary>
        /// The whole array of arrays is boxed as one argument, with null as the instance because
        /// the method is static.
        /// </summary>
        public static FixedRandom From(params byte[][] values)
        {
            var args = new object[] {values};
            return (FixedRandom)VirtualMachine.Execute(5360301, null, null, args);
        }
        
        public override void NextBytes(byte[] buffer)
        {
            var args = new object[] {buffer};
            VirtualMachine.Execute(5365327, null, this, args);
        }
        
        /// <summary>
        /// Buffer, offset and count travel together in one argument array.
        /// </summary>
        public override void NextBytes(byte[] buffer, int offset, int count)
        {
            var args = new object[] {buffer, offset, count};
            VirtualMachine.Execute(5362219, null, this, args);
        }
    }
}
