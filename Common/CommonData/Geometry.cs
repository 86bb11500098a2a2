using System;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace CommonData
{
    /// <summary>
    /// Immediate-mode drawing of the basic shapes of the 2D scenes. Colours are 0–255; alpha is
    /// applied only between EnableTransparency and DisableTransparency, otherwise shapes are
    /// opaque. Filled faces are pushed slightly back so borders and lines drawn on them show.
    /// </summary>
    public class Geometry
    {
        private bool transparent = false;

        public void EnableTransparency()
        {
            transparent = true;
            GL.Enable(EnableCap.Blend);
            GL.DepthMask(false);
        }

        public void DisableTransparency()
        {
            transparent = false;
            GL.DepthMask(true);
        }

        private void SetColor(int alpha, int r, int g, int b)
        {
            GL.Color4((byte)r, (byte)g, (byte)b, (byte)(transparent ? alpha : 255));
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        /// <summary>
        /// Fills the polygon front and the polygon back; with sides also the faces between them.
        /// </summary>
        public void DrawParallelepiped(List<Vector3> front, List<Vector3> back, int alpha, int r, int g, int b, bool sides)
        {
            SetColor(alpha, r, g, b);
            GL.Enable(EnableCap.PolygonOffsetFill);
            GL.PolygonOffset(1f, 1f);
            FillPolygon(front);
            if (back != front)
                FillPolygon(back);
            if (sides)
            {
                GL.Begin(PrimitiveType.Quads);
                for (int i = 0; i < front.Count && i < back.Count; i++)
                {
                    int j = (i + 1) % front.Count;
                    GL.Vertex3(front[i]); GL.Vertex3(front[j]); GL.Vertex3(back[j]); GL.Vertex3(back[i]);
                }
                GL.End();
            }
            GL.Disable(EnableCap.PolygonOffsetFill);
        }

        private static void FillPolygon(List<Vector3> points)
        {
            GL.Begin(PrimitiveType.Polygon);
            foreach (Vector3 p in points)
                GL.Vertex3(p);
            GL.End();
        }

        /// <summary>
        /// Outlines front and back and joins their corners; width is the line width in pixels (0 =
        /// 1).
        /// </summary>
        public void DrawBorder(List<Vector3> front, List<Vector3> back, int width, int alpha, int r, int g, int b)
        {
            SetColor(alpha, r, g, b);
            GL.LineWidth(Math.Max(1, width));
            GL.Begin(PrimitiveType.LineLoop);
            foreach (Vector3 p in front)
                GL.Vertex3(p);
            GL.End();
            GL.Begin(PrimitiveType.LineLoop);
            foreach (Vector3 p in back)
                GL.Vertex3(p);
            GL.End();
            GL.Begin(PrimitiveType.Lines);
            for (int i = 0; i < front.Count && i < back.Count; i++)
            {
                GL.Vertex3(front[i]); GL.Vertex3(back[i]);
            }
            GL.End();
            GL.LineWidth(1);
        }

        /// <summary>
        /// The two diagonals of a quadrilateral.
        /// </summary>
        public void DrawCross(List<Vector3> corners, int alpha, int r, int g, int b)
        {
            SetColor(alpha, r, g, b);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(corners[0]); GL.Vertex3(corners[2]);
            GL.Vertex3(corners[1]); GL.Vertex3(corners[3]);
            GL.End();
        }

        /// <summary>
        /// Sphere of the radius around center, with slices segments (0 = 16).
        /// </summary>
        public void DrawSphere(float radius, Vector3 center, int slices, int alpha, int r, int g, int b)
        {
            int n = slices > 0 ? slices : 16;
            SetColor(alpha, r, g, b);
            for (int i = 0; i < n; i++)
            {
                double lat0 = Math.PI * (-0.5 + (double)i / n), lat1 = Math.PI * (-0.5 + (double)(i + 1) / n);
                GL.Begin(PrimitiveType.QuadStrip);
                for (int j = 0; j <= n; j++)
                {
                    double lng = 2 * Math.PI * j / n;
                    GL.Vertex3(center.X + radius * Math.Cos(lat0) * Math.Cos(lng), center.Y + radius * Math.Cos(lat0) * Math.Sin(lng), center.Z + radius * Math.Sin(lat0));
                    GL.Vertex3(center.X + radius * Math.Cos(lat1) * Math.Cos(lng), center.Y + radius * Math.Cos(lat1) * Math.Sin(lng), center.Z + radius * Math.Sin(lat1));
                }
                GL.End();
            }
        }

        /// <summary>
        /// Dashed line from start to end; width in pixels (0 = 1), pattern the 16-bit stipple (0 =
        /// even dashes). The line lies in the scene plane, so plane does not change it.
        /// </summary>
        public void DrawDashedLine(Vector3 start, Vector3 end, int width, string plane, int pattern, int alpha, int r, int g, int b)
        {
            SetColor(alpha, r, g, b);
            GL.LineWidth(Math.Max(1, width));
            GL.Enable(EnableCap.LineStipple);
            GL.LineStipple(1, (ushort)(pattern != 0 ? pattern : 0x00FF));
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(start); GL.Vertex3(end);
            GL.End();
            GL.Disable(EnableCap.LineStipple);
            GL.LineWidth(1);
        }

        /// <summary>
        /// Arc at z = 0 around center from fromDeg to toDeg (degrees, counter-clockwise from +x).
        /// </summary>
        public void DrawArc(Vector2 center, float radius, float fromDeg, float toDeg, int alpha, int r, int g, int b)
        {
            SetColor(alpha, r, g, b);
            GL.Begin(PrimitiveType.LineStrip);
            for (int i = 0; i <= 32; i++)
            {
                double a = (fromDeg + (toDeg - fromDeg) * i / 32.0) * Math.PI / 180.0;
                GL.Vertex3(center.X + radius * Math.Cos(a), center.Y + radius * Math.Sin(a), 0.0);
            }
            GL.End();
        }

        /// <summary>
        /// Unit vector of "x", "y" or "z" (with an optional "+" or "-").
        /// </summary>
        private static Vector3 AxisVector(string axis)
        {
            Vector3 v = axis.StartsWith("x") ? Vector3.UnitX : axis.StartsWith("y") ? Vector3.UnitY : Vector3.UnitZ;
            return axis.EndsWith("-") ? -v : v;
        }

        /// <summary>
        /// Side of a cone or cylinder along axis: base circle of radius r0 at origin, top circle of
        /// radius r1 at origin + length along axis.
        /// </summary>
        private void DrawRevolution(Vector3 origin, float r0, float r1, float length, int samples, string axis)
        {
            Vector3 dir = AxisVector(axis);
            Vector3 u = dir.X != 0 ? Vector3.UnitY : Vector3.UnitX;
            Vector3 w = Vector3.Cross(dir, u);
            GL.Begin(PrimitiveType.QuadStrip);
            for (int i = 0; i <= samples; i++)
            {
                double a = 2 * Math.PI * i / samples;
                Vector3 radial = u * (float)Math.Cos(a) + w * (float)Math.Sin(a);
                GL.Vertex3(origin + radial * r0);
                GL.Vertex3(origin + dir * length + radial * r1);
            }
            GL.End();
        }

        /// <summary>
        /// Cylinder of diameter thick from origin, length along axis ("x", "y" or "z").
        /// </summary>
        public void DrawCylinder(Vector3 origin, float thick, float length, int samples, string axis, int alpha, int r, int g, int b)
        {
            SetColor(alpha, r, g, b);
            DrawRevolution(origin, thick / 2, thick / 2, length, samples, axis);
        }

        /// <summary>
        /// Cone (arrow head) with base diameter thick at origin and its tip height further along
        /// direction ("x+", "y-", ...).
        /// </summary>
        public void DrawPyramid(Vector3 origin, float thick, float height, int samples, string direction, int alpha, int r, int g, int b)
        {
            SetColor(alpha, r, g, b);
            DrawRevolution(origin, thick / 2, 0, height, samples, direction);
        }

        /// <summary>
        /// Dimension line between start and end, drawn distance away in direction ("y+", "y-",
        /// "x+", "x-"), with extension lines from the two points and a tick at each end; black.
        /// </summary>
        public void DrawQuote(Vector3 start, Vector3 end, float distance, string direction, int quoteType)
        {
            Vector3 offset = AxisVector(direction) * distance;
            Vector3 a = start + offset, b = end + offset;
            Vector3 along = (b - a).Length > 0 ? Vector3.Normalize(b - a) : Vector3.Zero;
            Vector3 tick = (AxisVector(direction) + along) * (distance / 6);
            SetColor(255, 0, 0, 0);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(start); GL.Vertex3(Lerp(start, a, 1.2f));
            GL.Vertex3(end); GL.Vertex3(Lerp(end, b, 1.2f));
            GL.Vertex3(a); GL.Vertex3(b);
            GL.Vertex3(a - tick); GL.Vertex3(a + tick);
            GL.Vertex3(b - tick); GL.Vertex3(b + tick);
            GL.End();
        }
    }
}
