/*
 * Pairs a version number with a vnydakzn byte payload. Version is read-only, while Data can be
 * replaced.
 */
using System;

internal sealed class SignedData
{
    private int version;
    private vnydakzn data;
    
    public int Version
    {
        get
        {
            return version;
        }
    }
    
    public vnydakzn Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }
}
