/*
 * Builds one object of network details and adds it to lilkfkvm under a single key. Domains and IP
 * addresses come from INetworkInformation, and the card list comes from ISystemInformation. Each
 * value is written only when its service is registered. Seven names from kqvrbtji.mlcgwrkg are
 * then passed with another key to wsfbdatv, and that result is added to the object as well.
 */
using Torsavex.Licensing;

internal sealed class kqvrbswx : kqvrbswq
{
    public kqvrbswx(kqvrbsyj parentObject) : base(parentObject)
    {
    }

    public override void xqawqfky()
    {
        kqvrbsyj networkObject = new kqvrbsyj();

        {
            INetworkInformation networkInfo = LicenseServices.Current.GetService(typeof(INetworkInformation)) as INetworkInformation;

            if (networkInfo != null)
            {
                networkObject.eitduwdf(kqvrbtji.mlcgwrkg("\xE893\xE8BD\xE8B3\xE89B\xE89E\xE893\xE8B9\xE8B8\xE8AF\xE8B8\xE8BC\xE8BF\xE893\xE8B6", 62042), networkInfo.NetworkDomains);
                networkObject.eitduwdf(kqvrbtji.mlcgwrkg("\xE893\xE8BD\xE8B3\xE89B\xE89E\xE893\xE8AD", 61256), networkInfo.NetworkIPs);
            }
        }

        {
            ISystemInformation systemInfo = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;

            if (systemInfo != null)
            {
                networkObject.eitduwdf(kqvrbtji.mlcgwrkg("\xE8AF\xE8B8\xE8B2\xE8B8\xE892\xE8B8\xE89B\xE89E\xE893\xE8B2\xE8AE\xE8B3", 61953), systemInfo.EthernetCards);
            }
        }

        string[] names = new string[]
        {
            kqvrbtji.mlcgwrkg("", 63579),
            kqvrbtji.mlcgwrkg("", 59193),
            kqvrbtji.mlcgwrkg("", 59168),
            kqvrbtji.mlcgwrkg("", 62091),
            kqvrbtji.mlcgwrkg("", 62000),
            kqvrbtji.mlcgwrkg("", 57346),
            kqvrbtji.mlcgwrkg("", 62534)
        };

        networkObject.eitduwdf(kqvrbtji.mlcgwrkg("\xE88C\xE893\xE8AE\xE8B9\xE8B8\xE893\xE8AF\xE898\xE8BA\xE8B8\xE893", 58935), wsfbdatv(names, kqvrbtji.mlcgwrkg("\xE897\xE898\xE893\xE8B3", 62180)));
        // The object is attached last, after every value is in it, and it is added even when
        // neither service was found.
        lilkfkvm.eitduwdf(kqvrbtji.mlcgwrkg("\xE897\xE893\xE8B1\xE893\xE8B7\xE898\xE893\xE8B1\xE8B8", 62261), networkObject);
    }
}
