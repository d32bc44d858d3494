namespace Torsavex.Licensing
{
    /// <summary>
    /// Element and attribute names of licence XML.
    /// </summary>
    internal static class XmlLicenseTag
    {
        public const string LicenseTag = "License";
        public const string IdTag = "Id";
        public const string TypeTag = "Type";
        public const string SitesTag = "Sites";
        public const string IssueDateTag = "IssueDate";
        public const string ExpireDateTag = "ExpireDate";
        public const string SupportExpireDateTag = "SupportExpireDate";
        public const string LicenseeTag = "Licensee";
        public const string NameTag = "Name";
        public const string CompanyTag = "Company";
        public const string UrlTag = "Url";
        public const string ContactInfoTag = "ContactInfo";
        public const string DataTag = "Data";
        public const string ProductTag = "Product";
        public const string VersionTag = "Version";
        public const string CopyrightTag = "Copyright";
        public const string DescriptionTag = "Description";
        public const string ComponentsTag = "Components";
        public const string AssemblyTag = "Assembly";
        public const string AssemblyNameTag = "Name";
        public const string CultureTag = "Culture";
        public const string PublicKeyTokenTag = "PublicKeyToken";
        public const string RestrictionsTag = "Restrictions";
        public const string RestrictionTag = "Restriction";
        public const string TypeAttribute = "Type";
        public const string XsiSchemaNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        public const string FeaturesTag = "Features";
        public const string FeatureNameTag = "Name";
        public const string KeyTag = "Key";
        public const string FieldsTag = "Fields";
        public const string FieldNameTag = "Name";
        public const string SignatureTag = "Signature";
        public const string SignatureInfoTag = "Provider";
        public const string SignatureTypeTag = "Name";
        public const string ValueTag = "SignatureValue";
    }
}
