/// <summary>
/// Handler signature for events that pass the sender and a cjfovxfc argument.
/// </summary>
internal delegate void LicenseStatusEventHandler(object sender, cjfovxfc e);
