/*
 * Records what the current OpenGL context supports: it starts the helper's diagnostic, then copies
 * the version string and three yes/no checks into public fields.
 */
namespace CommonData
{
    /// <summary>
    /// What the current GL context supports (see Helper.HelperGL.StartDiagnostic).
    /// </summary>
    public class GLDiagnostics
    {
        public string Version;
        public bool isGLVersionOK;
        public bool isFBOSupported;
        public bool isNPOTSupported;

        /// <summary>
        /// The fields stay null or false until this runs, and each call overwrites all four.
        /// </summary>
        public void checkGL()
        {
            Helper.HelperGL.StartDiagnostic();
            Version = Helper.HelperGL.GetGLversion();
            isGLVersionOK = Helper.HelperGL.isVersionOk();
            isFBOSupported = Helper.HelperGL.isFBOsupported();
            isNPOTSupported = Helper.HelperGL.isNPOTsupported();
        }
    }
}
