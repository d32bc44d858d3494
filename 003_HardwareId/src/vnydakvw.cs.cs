/*
 * Describes registry-backed storage: a vnydakwk for a subkey under Software named by the options'
 * tbphqukc, carrying this object's base key and value name. When options are null, the subkey path
 * ends at Software.
 */
using Microsoft.Win32;
internal sealed class vnydakvw : vnydakxa { 
private RegistryKey baseKey;
public RegistryKey tbngrkdl { get { return baseKey; } }
private string valueName;
public string tbngrkdm { get { return valueName; } }
protected override vnydaktk ilehbfhb() { var options = nnijabql.fdxadbhk; return new vnydakwk(vnydalay.kaikkoud("Software\\", 57968) + (options == null ? null : options.tbphqukc)) { sbktnceg = tbngrkdl, sbktnceh = tbngrkdm }; } }
