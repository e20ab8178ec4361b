namespace TalsaTo.Tools.Properties
{
    /// <summary>
    /// The schemas of the bare Documento intake file (xsd/ in this folder, embedded in the assembly).
    /// </summary>
    internal class Resources
    {
        internal static string Documento_v10
        {
            get { return DTETools.GetEmbeddedResource("xsd/Documento_v10.xsd", typeof(Resources).Assembly); }
        }

        internal static string SiiDocumentoTypes_v10
        {
            get { return DTETools.GetEmbeddedResource("xsd/SiiDocumentoTypes_v10.xsd", typeof(Resources).Assembly); }
        }
    }
}
