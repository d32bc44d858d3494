internal sealed class cjfovxkp
{
    private string firstText;
    private string secondText;
    private string thirdText;
    private string fourthText;
    private string fifthText;
    private byte[] data;

    public string gxrlrpqn
    {
        get { return this.firstText; }
        set { this.firstText = value; }
    }

    public string gxrlrpqo
    {
        get { return this.secondText; }
        set { this.secondText = value; }
    }

    public string gxrlrpqp
    {
        get { return this.thirdText; }
        set { this.thirdText = value; }
    }

    public string gxrlrpqq
    {
        get { return this.fourthText; }
        set { this.fourthText = value; }
    }

    public string gxrlrpqr
    {
        get { return this.fifthText; }
        set { this.fifthText = value; }
    }

    // 获取被封装的值 
    public byte[] gxrlrpqs
    {
        get { return this.data; }
        set { this.data = value; }
    }
}
