/*
 * Builds and checks an identifier from machine information, which it fetches as a cjfovxko from
 * the shared service registry. hrqstexi chooses which information fields take part by setting bits
 * in a flags value. hrqstexj hashes the current information together with those flags and the
 * optional extra data, then formats the result. hrqstexk reads the flags and data back out of a
 * given identifier, rehashes this machine's current information and hands both to cjfovxoi for the
 * comparison.
 */
using System;

internal sealed class cjfovxjn
{
    private byte[] data;
    private int flags;

    public byte[] febtvhxg
    {
        get { return this.data; }
        set { this.data = value; }
    }

    public int febtvhxh
    {
        get { return this.flags; }
        set { this.flags = value; }
    }

    public cjfovxjn()
    {
        // When no flags are given, only bit 5 is set.
        this.flags = 32;
    }

    public cjfovxjn(int flags)
    {
        this.flags = flags;
    }

    public static cjfovxjn hrqstexi()
    {
        int flags = 0;
        cjfovxko info = cjfovxjn.GetInfo();

        if (String.IsNullOrEmpty(info.yfcdejyk) == false)
            flags |= 1 << 6;

        if (String.IsNullOrEmpty(info.yfcdejyr) == false)
            flags |= 1 << 0;

        if (String.IsNullOrEmpty(info.yfcdejyy) == false)
            flags |= 1 << 3;

        if (String.IsNullOrEmpty(info.yfcdejyz) == false)
            flags |= 1 << 4;

        // The fields tested from here on are only fallbacks, each tried in order and only while no
        // bit is set yet. For example, if only yfcdejyr and yfcdejyz are non-empty, flags is 1 |
        // 16 = 17 and none of the fallbacks run.
        if (flags == 0)
        {
            if (cjfovxov.agtmnqxl<string>(info.yfcdejyw) == true)
                flags |= 1 << 1;
        }

        if (flags == 0)
        {
            if (cjfovxov.agtmnqxl<string>(info.yfcdejyx) == true)
                flags |= 1 << 2;
        }

        if (flags == 0)
        {
            if (String.IsNullOrEmpty(info.yfcdejyj) == false)
                flags |= 1 << 5;
        }

        // If no usable field is found at all, no identifier can be built.
        if (flags == 0)
            throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 61417));

        return new cjfovxjn(flags);
    }

    public string hrqstexj(int count = 5)
    {
        return cjfovxoi.lacdyonf(this.BuildId(this.flags, this.data), count);
    }

    public static bool hrqstexk(string id)
    {
        if (String.IsNullOrEmpty(id) == true)
            throw new ArgumentException(cjfovxsb.gtvsgygr("", 63184));

        // The hash is recomputed from the information of the machine running this check, so the
        // result depends on where it runs.
        cjfovxko info = cjfovxjn.GetInfo();
        int flags = cjfovxoi.lacdyonc(id);
        byte[] data = cjfovxoi.lacdyond(id);
        byte[] hash = cjfovxoi.lacdyong(info, flags, data);
        return cjfovxoi.lacdyone(id, hash, data);
    }

    private string BuildId(int flags, byte[] data)
    {
        byte[] hash = cjfovxoi.lacdyong(cjfovxjn.GetInfo(), flags, data);
        return cjfovxoi.lacdyonb(flags, hash, data);
    }

    private static cjfovxko GetInfo()
    {
        // Throws unless a cjfovxko was registered before the first identifier is built or checked.
        cjfovxko info = (cjfovxko)cjfovxkt.tebpicyb.kcohoxno(typeof(cjfovxko));
        if (info == null)
            throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 63682));

        return info;
    }
}
