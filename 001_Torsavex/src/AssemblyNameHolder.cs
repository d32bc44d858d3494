internal sealed class AssemblyNameHolder {
    private string name;

    public string Name {
        get {
            return name;
        }
        set {
            name = value;
        }
    }

    public AssemblyNameHolder(string name) {
        this.name = name;
    }
}
