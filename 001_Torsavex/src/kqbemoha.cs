internal sealed class kqbemoha
{
    public bool? Success { get; set; }

    public int? Code { get; set; }

    public string Message { get; set; }
}
