/*
 * Base class for drawable items. It holds a geometry helper, primary, secondary and quote colours
 * with alpha, and up to two textures. SetTexture and SetSecondTexture append ".jpg" to the stored
 * name and read that image from the assembly's embedded resources under
 * "ETICS.Graphics2D.Texture.". They upload it to a new OpenGL texture and keep its name in both
 * the id fields and Texture/Texture2, so they need a current OpenGL context. Subclasses set their
 * own colours over these defaults.
 */
using OpenTK.Graphics.OpenGL;
using ETICS.Project;
using ETICS.CommonData;
using System.Reflection;

namespace ETICS.Graphics2D
{
  /// <summary>
  /// classe astratta per gli elementi da disegnare
  /// </summary>
  abstract class Element
  {
    #region PROPERTIES

    //proprietà per la geometria base
    protected CommonData.Geometry generalGeom = new CommonData.Geometry();
    protected internal string textureName { get; set; }
    protected internal string secondTextureName { get; set; }
    protected internal int id { get; set; }
    protected internal int id2 { get; set; }
    protected internal int alpha;
    protected internal int r, g, b;
    protected internal int secondAlpha;
    protected internal int secondR, secondG, secondB;
    protected int quoteAlpha;
    protected int quoteR, quoteG, quoteB;
    protected uint Texture;
    protected uint Texture2;
    protected int nSample = 50;
    protected float plateThickness = 0.15f;
    protected float plateDepth = 1.0f;
    #endregion

    protected Element()
    {
      Texture = Texture2 = 0;
      alpha = 0;
      r = g = b = 0;
      secondAlpha = 0; secondR = 0; secondG = 0; secondB = 0;
      quoteAlpha = 255; quoteR = 0; quoteG = 0; quoteB = 0;
    }

    protected internal void SetTexture()
    {
      Texture = (uint)LoadTexture(textureName + ".jpg");
    }
    protected internal void SetSecondTexture()
    {
      Texture2 = (uint)LoadSecondTexture(secondTextureName + ".jpg");
    }

    protected int LoadTexture(string filename)
    {
      // The new texture is bound so that TexImage2D fills it, and it stays bound after return.
      id = GL.GenTexture();
      GL.BindTexture(TextureTarget.Texture2D, id);

      System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ETICS.Graphics2D.Texture." + filename));
      // LockBits with Format32bppArgb stores each pixel as bytes B, G, R, A in memory, which is
      // why the upload declares Bgra.
      System.Drawing.Imaging.BitmapData bitmapData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

      GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, bitmapData.Width, bitmapData.Height, 0, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, bitmapData.Scan0);
      bmp.UnlockBits(bitmapData);

      // Only the min filter is set, to Linear, because the OpenGL default uses mipmaps and none
      // are uploaded; with the default, the texture would be incomplete.
      GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
      return id;
    }
    protected int LoadSecondTexture(string filename)
    {
      id2 = GL.GenTexture();
      GL.BindTexture(TextureTarget.Texture2D, id2);

      System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ETICS.Graphics2D.Texture." + filename));
      System.Drawing.Imaging.BitmapData bitmapData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

      GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, bitmapData.Width, bitmapData.Height, 0, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, bitmapData.Scan0);
      bmp.UnlockBits(bitmapData);

      GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
      return id2;
    }
  }
}
