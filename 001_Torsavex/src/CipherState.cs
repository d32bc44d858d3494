/// <summary>
/// Holds an options object, a stream, a block-sized byte buffer and an initial State, then forwards
/// every transform operation to CallDispatcher.Invoke with a per-method key and an argument array
/// headed by this instance, unboxing results to int.
/// </summary>
internal sealed class CipherState : TransformBase2 {
  private readonly StreamBase stream;
  public CipherState(CodecOptions options, StreamBase stream) {
    Options = options;
    this.stream = stream;
    // The buffer length comes from the options' block size, so that size is fixed for this
    // instance's lifetime.
    Buffer = new byte[options.GetBlockSize()];
    State = ResourceLookup3.GetInt(0);
  }
  /// <summary>
  /// Callers without a stream get a fresh BinaryChannel.
  /// </summary>
  public CipherState(CodecOptions options) : this(options, new BinaryChannel()) {}
  public override void ApplyFlag(bool flag, BlobBase blob) { string key = "\uE4D9";object[] args = new object[3]{this,flag,blob}; CallDispatcher.Invoke(key, args); }
  public override int ResolveIndex(int index) { string key = "\uE4DA";object[] args = new object[2]{this,index}; return (int)CallDispatcher.Invoke(key, args); }
  public override int MeasureLength(int length) { string key = "\uE4DB";object[] args = new object[2]{this,length}; return (int)CallDispatcher.Invoke(key, args); }
  public override int ReadBlock(byte value, byte[] buffer, int offset) { string key = "\uE4DC";object[] args = new object[4]{this,value,buffer,offset}; return (int)CallDispatcher.Invoke(key, args); }
  /// <summary>
  /// Unboxing the dispatcher's result throws if it returns null or a non-int.
  /// </summary>
  public override int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset) { string key = "\uE4DD";object[] args = new object[6]{this,input,inputOffset,inputCount,output,outputOffset}; return (int)CallDispatcher.Invoke(key, args); }
  public override int CopyBlock(byte[] buffer, int offset) { string key = "\uE4DE";object[] args = new object[3]{this,buffer,offset}; return (int)CallDispatcher.Invoke(key, args); }
}
