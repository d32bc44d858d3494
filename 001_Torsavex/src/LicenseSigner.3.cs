/// <summary>
/// Forwards each block-transform operation to Dispatcher2.Invoke under a per-method string key,
/// passing this and the call's arguments; the constructors first store the options and a frame
/// processor and allocate a working buffer.
/// </summary>
internal sealed class LicenseSigner : BlockTransformBase {
    private readonly IFrameProcessor frameProcessor;

    public LicenseSigner(LicenseOptions options, IFrameProcessor processor) {
        usspgpiindwemgapvyqvgstbprxopa = options;
        frameProcessor = processor;
        // The buffer is allocated once, with a length taken from the options call's result at
        // construction time.
        usspgpiindwemgapvyqvgstbprxlpa = new byte[options.rirkjunandnttimuoilvkijdjjakjh()];
        usspgpiindwemgapvyqvgstbprxmpa = IntConstants.Mask(0);
  }
  /// <summary>
  /// Chains to the main constructor, supplying a new ByteStream as the frame processor.
  /// </summary>
  public LicenseSigner(LicenseOptions options) : this(options, (IFrameProcessor) new ByteStream()) { }

  public override void ConfigureOutput(bool forOutput, CipherParameters parameters) {
     string o = "\uE4EF";
    // The receiver goes first in the array, then the arguments in parameter order; every override
    // below uses this layout.
    Dispatcher2.Invoke(o, new object[3]{
             this, forOutput, parameters});
   }


  public override int GetOffset(int length) {
     string o = "\uE4F0";
    // The boxed result is unboxed by a direct int cast, so a non-int result throws
    // InvalidCastException and a null result throws NullReferenceException.
    return (int) Dispatcher2.Invoke(o, new object[2]{
             this, length});
   }


  public override int GetPaddedLength(int length) {
     string o = "\uE4F1";
    return (int) Dispatcher2.Invoke(o, new object[2]{
             this, length});
   }


  public override int ComputeByteCount(byte value, byte[] buffer, int offset) {
     string o = "\uE4F2";
    return (int) Dispatcher2.Invoke(o, new object[4]{
             this, value, buffer, offset});
   }


  public override int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset) {
     string o = "\uE4F3";
    return (int) Dispatcher2.Invoke(o, new object[6]{
             this, input, inputOffset, inputCount, output, outputOffset});
   }


  public override int ReadBuffer(byte[] buffer, int offset) {
     string o = "\uE4F4";
    return (int) Dispatcher2.Invoke(o, new object[3]{
             this, buffer, offset});
   }
}
