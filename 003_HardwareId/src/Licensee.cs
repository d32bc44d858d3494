internal sealed class Licensee
{
    private string id;
    private string company;
    private string url;
    private string name;
    private string contactInfo;
    private byte[] data;

    public string Id
    {
        get { return this.id; }
        set { this.id = value; }
    }

    public string Company
    {
        get { return this.company; }
        set { this.company = value; }
    }

    public string Url
    {
        get { return this.url; }
        set { this.url = value; }
    }

    public string Name
    {
        get { return this.name; }
        set { this.name = value; }
    }

    public string ContactInfo
    {
        get { return this.contactInfo; }
        set { this.contactInfo = value; }
    }

    // 获取被封装的值 
    public byte[] Data
    {
        get { return this.data; }
        set { this.data = value; }
    }
}
