/*
 * Generates and checks a machine identifier whose hash comes from an IHardwareInfoProvider
 * obtained through ServiceLocator. Generate hashes with the configured Length and Salt, encodes
 * the length, hash and salt together, then splits the text into groups. Validate runs the same
 * steps in reverse: it reads the length and salt back from the string, rehashes on the current
 * machine and passes the result to the codec to compare.
 */
using System;

internal sealed class HardwareIdentifier
{
    private byte[] salt;
    private int length;

    public byte[] Salt
    {
        get { return salt; }
        set { salt = value; }
    }

    public int Length
    {
        get { return length; }
        set { length = value; }
    }

    public HardwareIdentifier()
    {
        // Default hash length used when none is given.
        Length = 32;
    }

    public HardwareIdentifier(int length)
    {
        Length = length;
    }

    public string Generate(int groupSize = 5)
    {
        return HardwareIdCodec.FormatGroups(Compose(Length, Salt), groupSize);
    }

    public static bool Validate(string identifier)
    {
        if (string.IsNullOrEmpty(identifier))
        {
            throw new ArgumentException(EncryptedStrings.Get("", 61367));
        }
        IHardwareInfoProvider provider = GetProvider();
        // Length and salt come from the identifier itself, so an instance's settings play no part
        // in validation.
        int identifierLength = HardwareIdCodec.ParseLength(identifier);
        byte[] identifierSalt = HardwareIdCodec.ParseSalt(identifier);
        byte[] hash = HardwareIdCodec.ComputeHash(provider, identifierLength, identifierSalt);
        return HardwareIdCodec.Verify(identifier, hash, identifierSalt);
    }

    private string Compose(int length, byte[] salt)
    {
        byte[] hash = HardwareIdCodec.ComputeHash(GetProvider(), length, salt);
        return HardwareIdCodec.Encode(length, hash, salt);
    }

    private static IHardwareInfoProvider GetProvider()
    {
        IHardwareInfoProvider provider = (IHardwareInfoProvider)ServiceLocator.Current.GetService(typeof(IHardwareInfoProvider));
        // Throws InvalidOperationException when no provider is registered.
        if (provider == null)
        {
            throw new InvalidOperationException(EncryptedStrings.Get("", 59539));
        }
        return provider;
    }
}
