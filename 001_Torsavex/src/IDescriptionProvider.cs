/// <summary>
/// Contract for any object that returns a descriptive string from Describe.
/// </summary>
internal interface IDescriptionProvider
{
    string Describe();
}
