using System;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

/// <summary>
/// WinForms surface with its own OpenGL context (OpenTK GraphicsContext on the control's window),
/// hosted by the modules in a WindowsFormsHost. The context is made when the handle is created,
/// so it is ready in the Load event; MakeCurrent before drawing, SwapBuffers to show the frame.
/// </summary>
public class CustomGLControl : UserControl
{
    private IGraphicsContext context;
    private IWindowInfo windowInfo;

    public CustomGLControl()
    {
        SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        DoubleBuffered = false;
    }

    /// <summary>
    /// Width / height of the control (1 while it has no height).
    /// </summary>
    public float AspectRatio
    {
        get { return Height == 0 ? 1f : Width / (float)Height; }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        OpenTK.Toolkit.Init();
        windowInfo = Utilities.CreateWindowsWindowInfo(Handle);
        context = new GraphicsContext(new GraphicsMode(new ColorFormat(32), 24, 8, 0), windowInfo);
        context.MakeCurrent(windowInfo);
        context.LoadAll();
        base.OnHandleCreated(e);
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
        if (context != null)
        {
            context.Dispose();
            context = null;
        }
        if (windowInfo != null)
        {
            windowInfo.Dispose();
            windowInfo = null;
        }
        base.OnHandleDestroyed(e);
    }

    protected override void OnResize(EventArgs e)
    {
        if (context != null)
            context.Update(windowInfo);
        base.OnResize(e);
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        // The GL drawing covers the whole control.
    }

    public void MakeCurrent()
    {
        context.MakeCurrent(windowInfo);
    }

    public void SwapBuffers()
    {
        context.SwapBuffers();
    }
}
