using System;
using System.IO;
using OpenTK.Graphics.OpenGL;

namespace Helper
{
    /// <summary>
    /// OpenGL checks, the off-screen frame buffer and screenshots. Every call needs the GL context
    /// of the drawing control to be current.
    /// </summary>
    public static class HelperGL
    {
        private static bool diagnosed = false;
        private static string version = "";
        private static bool versionOk, fboSupported, npotSupported;
        private static int frameBuffer, colorBuffer, depthBuffer;

        /// <summary>
        /// Reads the GL version and extensions: version 2.0 or later is needed by the drawing, frame
        /// buffers come with 3.0 or ARB/EXT_framebuffer_object, non-power-of-two textures with 2.0
        /// or ARB_texture_non_power_of_two.
        /// </summary>
        public static void StartDiagnostic()
        {
            version = GL.GetString(StringName.Version) ?? "";
            string extensions = GL.GetString(StringName.Extensions) ?? "";
            int major = 0, minor = 0;
            string[] parts = version.Split(' ')[0].Split('.');
            if (parts.Length > 1)
            {
                int.TryParse(parts[0], out major);
                int.TryParse(parts[1], out minor);
            }
            versionOk = major >= 2;
            fboSupported = major >= 3 || extensions.Contains("GL_ARB_framebuffer_object") || extensions.Contains("GL_EXT_framebuffer_object");
            npotSupported = major >= 2 || extensions.Contains("GL_ARB_texture_non_power_of_two");
            diagnosed = true;
        }

        private static void Diagnose()
        {
            if (!diagnosed)
                StartDiagnostic();
        }

        public static string GetGLversion()
        {
            Diagnose();
            return version;
        }

        public static bool isVersionOk()
        {
            Diagnose();
            return versionOk;
        }

        public static bool isFBOsupported()
        {
            Diagnose();
            return fboSupported;
        }

        public static bool isNPOTsupported()
        {
            Diagnose();
            return npotSupported;
        }

        /// <summary>
        /// Creates a width×height frame buffer (colour and depth) and draws into it from now on.
        /// </summary>
        public static void CreateFrameBuffer(int width, int height)
        {
            frameBuffer = GL.GenFramebuffer();
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, frameBuffer);
            colorBuffer = GL.GenRenderbuffer();
            GL.BindRenderbuffer(RenderbufferTarget.Renderbuffer, colorBuffer);
            GL.RenderbufferStorage(RenderbufferTarget.Renderbuffer, RenderbufferStorage.Rgba8, width, height);
            GL.FramebufferRenderbuffer(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0, RenderbufferTarget.Renderbuffer, colorBuffer);
            depthBuffer = GL.GenRenderbuffer();
            GL.BindRenderbuffer(RenderbufferTarget.Renderbuffer, depthBuffer);
            GL.RenderbufferStorage(RenderbufferTarget.Renderbuffer, RenderbufferStorage.DepthComponent24, width, height);
            GL.FramebufferRenderbuffer(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, RenderbufferTarget.Renderbuffer, depthBuffer);
            GL.BindRenderbuffer(RenderbufferTarget.Renderbuffer, 0);
        }

        /// <summary>
        /// Goes back to drawing on the control and frees the frame buffer.
        /// </summary>
        public static void DeleteFrameBuffer(int width, int height)
        {
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
            GL.DeleteRenderbuffer(colorBuffer);
            GL.DeleteRenderbuffer(depthBuffer);
            GL.DeleteFramebuffer(frameBuffer);
            frameBuffer = colorBuffer = depthBuffer = 0;
        }

        /// <summary>
        /// Saves what was just drawn (in the frame buffer when one is created, else in the back
        /// buffer) as path\filename.png.
        /// </summary>
        public static void TakeScreenNew(int width, int height, bool save, string path, string filename)
        {
            GL.ReadBuffer(frameBuffer != 0 ? ReadBufferMode.ColorAttachment0 : ReadBufferMode.Back);
            ReadAndSave(width, height, save, path, filename);
        }

        /// <summary>
        /// Saves the frame shown on the control (front buffer) as path\filename.png.
        /// </summary>
        public static void TakeScreen(int width, int height, bool save, string path, string filename)
        {
            GL.ReadBuffer(ReadBufferMode.Front);
            ReadAndSave(width, height, save, path, filename);
        }

        private static void ReadAndSave(int width, int height, bool save, string path, string filename)
        {
            if (!save)
                return;
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                System.Drawing.Imaging.BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                GL.PixelStore(PixelStoreParameter.PackAlignment, 4);
                GL.ReadPixels(0, 0, width, height, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
                bmp.UnlockBits(data);
                // GL rows start at the bottom.
                bmp.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipY);
                string folder = HelperSQLite.FixPath(path);
                Directory.CreateDirectory(folder);
                bmp.Save(Path.Combine(folder, filename + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }
}
