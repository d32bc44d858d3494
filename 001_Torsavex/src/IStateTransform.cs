/// <summary>
/// Contract that returns a KeyGenState computed from a given state, a buffer and a parameter set.
/// </summary>
internal interface IStateTransform
{
    KeyGenState Transform(KeyGenState state, ByteBuffer buffer, ParameterSet parameters);
}
