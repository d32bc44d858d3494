internal enum FingerprintInfo
{
}
