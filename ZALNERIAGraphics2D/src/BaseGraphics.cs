/*
 * Sets up fixed-function OpenGL state for the drawing surface and keeps the projection and
 * modelview matrices in step with a Camera created in the constructor. load configures the clear
 * colour, depth testing, texturing, line smoothing, alpha blending and colour material, then runs
 * a diagnostic helper. SetupViewport must run whenever the surface size changes, because it
 * rebuilds the perspective projection and loads the camera matrix. clear wipes the colour and
 * depth buffers, and paint reloads the camera matrix so that camera moves show up in the modelview
 * stack.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace ZALNERIA.Graphics2D
{
    public class BaseGraphics
    {
        public Matrix4 projection;

        //---------------------------------------

        public int _mouseStartX = 0;
        public int _mouseStartY = 0;

        public bool mouseup = false;
        private double t = 0;
        private double p = 0;
        private double r = 0;
        private bool designMode = false;

        //---------------------------------------

        public Scene scene;
        public String openGLversion;

        //Diagnostic
        public bool GLVersionOK = true;
        public bool FBOSupport = true;
        public bool NPOTSupport = true;

        //Camera
        public Camera camera;

        public BaseGraphics()
        {
            camera = new Camera();
            scene = new Scene();
        }

        public void load()
        {
            GL.ClearColor(Color.White);

            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.LineSmooth);

            GL.Enable(EnableCap.Blend);
            GL.Enable(EnableCap.Normalize);
            // Standard alpha blending: the incoming colour is weighted by its alpha and the
            // existing pixel by one minus that alpha.
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

            GL.Enable(EnableCap.ColorMaterial);
            GL.ShadeModel(ShadingModel.Smooth);

            Helper.HelperGL.StartDiagnostic();
        }

        public void SetupViewport(int width, int height, float aspect)
        {
            GL.Viewport(0, 0, width, height);

            // Uses a 45 degree vertical field of view (PI/4 radians), a near plane at 0.1 and a
            // far plane at 1024, so anything nearer than 0.1 or farther than 1024 is clipped.
            projection = Matrix4.CreatePerspectiveFieldOfView((float)(Math.PI / 4f), aspect, 0.1f, 1024.0f);

            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadMatrix(ref projection);

            // Switching back to Modelview last leaves that mode active for later drawing calls.
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadMatrix(ref camera.cameraMatrix);
        }

        public void clear()
        {
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
        }

        public void paint()
        {
            GL.MatrixMode(MatrixMode.Modelview);
            // Camera.MoveCamera only rewrites the cameraMatrix field, so the matrix reaches OpenGL
            // only when it is loaded here or in SetupViewport.
            GL.LoadMatrix(ref camera.cameraMatrix);
        }
    }
}
