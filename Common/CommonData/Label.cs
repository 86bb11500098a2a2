using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace CommonData
{
    /// <summary>
    /// A text drawn in the scene as a textured rectangle that faces the camera. The text is
    /// measured when the label is made; SetLabelParameters places it and DrawLabel uploads the
    /// texture (id, to be deleted by the caller) and draws it. Its size in scene units is text
    /// pixels × l_dim (width) or l_height (height) × Zfit × camera radius / 2, so it keeps its size
    /// on screen when the camera zooms.
    /// </summary>
    public class Label
    {
        public int id;
        /// <summary>
        /// What a value label shows ("thickness", "zone0", ...); null for a plain text label.
        /// </summary>
        public string name;
        public string text;
        public float Zfit = 1.5f;
        public float l_dim = 0.002f;
        public float l_height = 0.002f;
        /// <summary>
        /// Corners in scene coordinates, set by SetLabelParameters (for picking with Convert).
        /// </summary>
        public Vector3 topLeftPoint;
        public Vector3 btmRightPoint;

        // Text pixel heights of the etching types Title, Sub, ProfileSub; value labels use the first.
        private static readonly float[] fontSizes = { 16f, 10f, 10f };
        private float fontSize;
        private int width, height;
        private Vector3 position;
        private Matrix4 rotation = Matrix4.Identity;
        private float sizeFactor = 1f;

        /// <summary>
        /// Text label (title or subscript) in the size of its etching type.
        /// </summary>
        public Label(string text, int etchingType)
        {
            this.text = text;
            fontSize = fontSizes[Math.Max(0, Math.Min(etchingType, fontSizes.Length - 1))];
            using (Font font = new Font("Arial", fontSize, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Bitmap probe = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(probe))
            {
                SizeF size = g.MeasureString(text, font);
                width = Math.Max(1, (int)Math.Ceiling(size.Width));
                height = Math.Max(1, (int)Math.Ceiling(size.Height));
            }
        }

        public Label(double value, string name)
            : this(value.ToString("0.##", CultureInfo.CurrentCulture), 0)
        {
            this.name = name;
        }

        public Label(decimal value, string name)
            : this(value.ToString(CultureInfo.CurrentCulture), 0)
        {
            this.name = name;
        }

        /// <summary>
        /// Centres the label on (x, y, z), turned by angle degrees in its plane and facing a camera
        /// at the given radius, theta and phi (see Camera); offset moves it that far toward the
        /// camera.
        /// </summary>
        public void SetLabelParameters(float x, float y, float z, int angle, double radius, float offset = 0f, double theta = 0, double phi = 0)
        {
            rotation = Matrix4.CreateRotationZ((float)(angle * Math.PI / 180.0)) * Matrix4.CreateRotationX((float)-phi) * Matrix4.CreateRotationY((float)theta);
            position = new Vector3(x, y, z) + Vector3.TransformVector(Vector3.UnitZ, rotation) * offset;
            sizeFactor = Zfit * (float)radius / 2f;
            topLeftPoint = Corner(-1, 1, 1f);
            btmRightPoint = Corner(1, -1, 1f);
        }

        private Vector3 Corner(int sx, int sy, float scale)
        {
            Vector3 local = new Vector3(sx * width * l_dim / 2, sy * height * l_height / 2, 0) * sizeFactor * scale;
            return position + Vector3.TransformVector(local, rotation);
        }

        public void DrawLabel(bool transparentBackground)
        {
            DrawLabel(transparentBackground, 1f);
        }

        /// <summary>
        /// Draws the label, scale times its size, over everything drawn before; without a
        /// transparent background it is drawn on white.
        /// </summary>
        public void DrawLabel(bool transparentBackground, float scale)
        {
            id = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, id);
            using (Font font = new Font("Arial", fontSize, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    g.DrawString(text, font, Brushes.Black, 0, 0);
                }
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                GL.PixelStore(PixelStoreParameter.UnpackAlignment, 4);
                GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, width, height, 0, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
                bitmap.UnlockBits(data);
            }
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

            Vector3 tl = Corner(-1, 1, scale), tr = Corner(1, 1, scale), br = Corner(1, -1, scale), bl = Corner(-1, -1, scale);
            bool depthTest = GL.IsEnabled(EnableCap.DepthTest);
            GL.Disable(EnableCap.DepthTest);
            if (!transparentBackground)
            {
                GL.BindTexture(TextureTarget.Texture2D, 0);
                GL.Color4((byte)255, (byte)255, (byte)255, (byte)255);
                GL.Begin(PrimitiveType.Quads);
                GL.Vertex3(tl); GL.Vertex3(tr); GL.Vertex3(br); GL.Vertex3(bl);
                GL.End();
                GL.BindTexture(TextureTarget.Texture2D, id);
            }
            GL.Enable(EnableCap.Texture2D);
            GL.Color4((byte)255, (byte)255, (byte)255, (byte)255);
            GL.Begin(PrimitiveType.Quads);
            GL.TexCoord2(0f, 0f); GL.Vertex3(tl);
            GL.TexCoord2(1f, 0f); GL.Vertex3(tr);
            GL.TexCoord2(1f, 1f); GL.Vertex3(br);
            GL.TexCoord2(0f, 1f); GL.Vertex3(bl);
            GL.End();
            GL.BindTexture(TextureTarget.Texture2D, 0);
            if (depthTest)
                GL.Enable(EnableCap.DepthTest);
        }

        /// <summary>
        /// Window position of a scene point for the given view and projection, in pixels from the
        /// bottom-left corner (OpenGL window coordinates).
        /// </summary>
        public Vector2 Convert(Vector3 point, Matrix4 viewMatrix, Matrix4 projectionMatrix, int screenWidth, int screenHeight)
        {
            Vector4 clip = Vector4.Transform(new Vector4(point, 1f), viewMatrix * projectionMatrix);
            return new Vector2((clip.X / clip.W + 1f) / 2f * screenWidth, (clip.Y / clip.W + 1f) / 2f * screenHeight);
        }
    }
}
