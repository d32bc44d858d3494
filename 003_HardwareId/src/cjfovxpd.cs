/*
 * A factory whose only method returns a new cjfovxpc on every call.
 */
using System.Net.NetworkInformation;

internal sealed class cjfovxpd : cjfovxjw<cjfovxpb>, cjfovxjv
{
    public cjfovxjx ukonhwpd() =>
        new cjfovxpc();
}
