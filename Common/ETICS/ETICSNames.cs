// The ETICS graphics library looks these names up in its own namespaces; they are the shared
// CommonData classes under those names.

namespace ETICS.CommonData
{
    public class Geometry : global::CommonData.Geometry
    {
    }

    public class GLDiagnostics : global::CommonData.GLDiagnostics
    {
    }
}

namespace ETICS.Graphics2D.Common
{
    /// <summary>
    /// Text size of a label (CommonData.Label takes the value as int).
    /// </summary>
    public enum EtchingType
    {
        Title,
        Sub,
        ProfileSub
    }

    /// <summary>
    /// Kind of dimension line (CommonData.Geometry.DrawQuote takes the value as int).
    /// </summary>
    public enum QuoteType
    {
        Title
    }
}
