/// <summary>
/// Extends ICipherCore with uint word operations: mixing four words, digesting a word array and
/// updating with a single word.
/// </summary>
internal interface IWordCipher : ICipherCore
{
    void Mix(uint first, uint second, uint third, uint fourth);

    uint Digest(uint[] words);

    void Update(uint word);
}
