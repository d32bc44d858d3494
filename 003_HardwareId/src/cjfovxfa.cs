/// <summary>
/// Handler signature for events that pass the sender and a cjfovxfb argument.
/// </summary>
internal delegate void LicenseEventHandler(object sender, cjfovxfb e);
