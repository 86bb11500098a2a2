/*
 * Owns the camera and the scene and sets up the OpenGL view. load sets the fixed GL state and
 * reads capability flags, SetupViewport builds the perspective projection and loads the camera
 * matrix, and paint reloads the camera matrix. TakeScreen renders one capture at a fitted zoom,
 * into a framebuffer object when supported, then restores the camera and viewport. The capability
 * fields start true and are overwritten by load or DoDiagnostics.
 */
using System;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using ETICS.Project;

namespace ETICS.Graphics2D
{
  /// <summary>
  /// Classe principale che gestisce l'interfaccia grafica
  /// </summary>
  public class BaseGraphics
  {
    private CommonData.GLDiagnostics detector;
    public Scene scene;
    public int _mouseStartX, _mouseStartY;
    public bool mouseup;

    public OpenTK.Matrix4 projection;
    public Camera camera;
    public string openGLversion = "";
    public bool GLVersionOK = true;
    public bool FBOSupport = true;
    public bool NPOTSupport = true;

    public BaseGraphics()
    {
      camera = new Camera();
      camera.ResetCamera(0, 0, 12);
      scene = new Scene();
    }

    /// <summary>
    /// Writes the same four fields as load but takes them from the diagnostics object, so whichever
    /// of the two runs later decides their values.
    /// </summary>
    public void DoDiagnostics()
    {
      detector = new CommonData.GLDiagnostics();
      detector.checkGL();

      openGLversion = detector.Version;
      GLVersionOK = detector.isGLVersionOK;
      FBOSupport = detector.isFBOSupported;
      NPOTSupport = detector.isNPOTSupported;
    }

    public void clear()
    {
      GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
    }

    public void load()
    {
      Helper.HelperGL.StartDiagnostic();
      openGLversion = Helper.HelperGL.GetGLversion();
      GLVersionOK = Helper.HelperGL.isVersionOk();
      FBOSupport = Helper.HelperGL.isFBOsupported();
      NPOTSupport = Helper.HelperGL.isNPOTsupported();

      GL.ClearColor(Color.White);
      GL.Enable(EnableCap.DepthTest);
      GL.Enable(EnableCap.Texture2D);
      GL.Enable(EnableCap.LineSmooth);
      GL.Enable(EnableCap.Blend);
      GL.Enable(EnableCap.Normalize);
      // Standard alpha blending: the source is weighted by its alpha and the destination by one
      // minus that alpha.
      GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
      GL.Enable(EnableCap.ColorMaterial);
      GL.ShadeModel(ShadingModel.Flat);
    }

    public void SetupViewport(float width, float height)
    {
      float ratio = (float)width / height;
      GL.Viewport(0, 0, (int)width, (int)height);

      // Uses a 45-degree vertical field of view with near plane 0.1 and far plane 1024; the
      // Modelview is then left current, holding the camera matrix.
      projection = OpenTK.Matrix4.CreatePerspectiveFieldOfView((float)Math.PI / 4, ratio, 0.1f, 1024.0f);

      GL.MatrixMode(MatrixMode.Projection);
      GL.LoadMatrix(ref projection);
      GL.MatrixMode(MatrixMode.Modelview);
      GL.LoadMatrix(ref camera.cameraMatrix);
    }

    public void paint()
    {
      GL.MatrixMode(MatrixMode.Modelview);
      GL.LoadMatrix(ref camera.cameraMatrix);
    }

    public void TakeScreen(int FboWidth, int FboHeight, int ctrlWidth, int ctrlHeight, bool save, string path, string filename, ETICS.Project.Base projectData)
    {
      bool FBOsupport = Helper.HelperGL.isFBOsupported();

      // Without framebuffer support, the capture falls back to the control's size.
      int width = FBOsupport ? FboWidth : ctrlWidth;
      int height = FBOsupport ? FboHeight : ctrlHeight;

      double theta = camera.GetTheta();
      double phi = camera.GetPhi();
      double radius = camera.GetRadius();

      // Any exception is swallowed, and the steps after the failing call are skipped, including
      // restoring the camera and viewport and deleting the framebuffer.
      try
      {
        if (FBOsupport)
        {
          Helper.HelperGL.CreateFrameBuffer(FboWidth, FboHeight);
        }

        // Zoom fits the sum of base thickness, tTol, hd and 50; for example 300 + 10 + 20 + 50 =
        // 380 gives radius 380/21 ≈ 18.1, while sums up to 250 give radius 12.
        camera.ZoomTofitCamera((projectData.baseMaterial.thickness)+projectData.projectArea.eticsLayers.tTol+projectData.projectArea.eticsLayers.hd+50);
      
        SetupViewport(width, height);
        clear();
        scene.UpdateScene(projectData, ref camera);
        
        paint();

        Helper.HelperGL.TakeScreenNew(width, height, save, path, filename);

        camera.ResetCamera(theta, phi, radius);
        SetupViewport(ctrlWidth, ctrlHeight);

        if (FBOsupport)
        {
          Helper.HelperGL.DeleteFrameBuffer(FboWidth, FboHeight);
        }
      }
      catch (Exception) { }

    }
  }
}
