/*
 * Draws an anchor in the 2D view as flat shapes laid along the X axis between startX and endX.
 * DrawElement draws the bar, the end segment and a head that depends on the application type.
 * DrawEtics draws a wall, a head plate, angle iron, spacer and height profiles, and a triangular
 * tip, in fixed colours. Most shapes go through the inherited geometry helper, but the tip is
 * drawn with direct OpenGL calls. Both methods build each four-corner outline by moving one
 * Vector3 one coordinate at a time.
 */
using System;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using ETICS.Project;

namespace ETICS.Graphics2D
{
  class Anchor : Element
  {
    internal float anchorTotalLength { get; set; }
    internal float stretchingPortionLength { get; set; }
    /// <summary>
    /// Length of the end segment, measured back from endX; DrawEtics also places its angle iron,
    /// spacer and tip from endX minus this value.
    /// </summary>
    internal float anchorEndLength { get; set; }

    public Anchor()
    {
    }

    /// <summary>
    /// Draws a bar 0.2 high from startX to endX, first transparent and then opaque. It adds the end
    /// segment of anchorEndLength at endX and a head at startX, which is an arc for ETICS and a
    /// 0.2 by 0.6 plate otherwise.
    /// </summary>
    internal virtual void DrawElement(float startX, float endX, ApplicationType type)
    {
      List<Vector3> p = new List<Vector3>();
      // Vector3 is a struct, so each p.Add stores a copy; that is why one variable can be moved
      // corner by corner without changing the corners already in a list.
      Vector3 points = new Vector3();

      points.Z = 0;
      //Anchor area
      points.Y = -0.1f;
      points.X = endX;
      p.Add(points);
      points.Y = 0.1f;
      p.Add(points);
      points.X = startX;
      p.Add(points);
      points.Y = -0.1f;
      p.Add(points);
      // This pass hands the outline over with alpha 0 between EnableTransparency and
      // DisableTransparency; the same rectangle is then rebuilt and drawn again with the element's
      // alpha.
      generalGeom.EnableTransparency();
      generalGeom.DrawParallelepiped(p, p, 0, 255, 255, 255, true);
      generalGeom.DrawBorder(p, p, 0, 255, 0, 0, 0);
      generalGeom.DisableTransparency();

      //Anchor area
      p = new List<Vector3>();
      points.Y = -0.1f;
      points.X = endX;
      p.Add(points);
      points.Y = 0.1f;
      p.Add(points);
      points.X = startX;
      p.Add(points);
      points.Y = -0.1f;
      p.Add(points);

      generalGeom.DrawParallelepiped(p, p, this.alpha, 255, 255, 255, true);
      generalGeom.DrawBorder(p, p, 0, 255, 0, 0, 0);

      p = new List<Vector3>();
      points.X = endX - anchorEndLength;
      points.Y = -0.1f;
      p.Add(points);
      points.Y = 0.1f;
      p.Add(points);
      points.X = endX;
      p.Add(points);
      points.Y = -0.1f;
      p.Add(points);
      generalGeom.DrawParallelepiped(p, p, this.alpha, 255, 255, 255, true);
      generalGeom.DrawBorder(p, p, 0, 255, 0, 0, 0);

      // Only ETICS gets the arc: its center is 5 left of startX plus cos(1.256 rad), and DrawArc
      // is given 5, 70 and 110 with the element colour; every other type gets the plate below.
      if (type == ApplicationType.ETICS)
      {
        //DRAW SEMICIRCLE
        Vector2 center = new Vector2(startX - 5 + (float)Math.Cos(1.256f), 0);
        this.generalGeom.DrawArc(center, 5, 70, 110, this.alpha, this.r, this.g, this.b);
      }
      else
      {
        p = new List<Vector3>();
        points.X = startX;
        points.Y= -0.3f;
        p.Add(points);
        points.Y = 0.3f;
        p.Add(points);
        // points.X is still startX here, so the plate spans X from startX to startX + 0.2 and Y
        // from -0.3 to 0.3.
        points.X += 0.2f;
        p.Add(points);
        points.Y = -0.3f;
        p.Add(points);
        generalGeom.DrawParallelepiped(p, p, this.alpha, 255, 255, 255, true);
        generalGeom.DrawBorder(p, p, 0, 255, 0, 0, 0);
      }
    }

    internal virtual void DrawEtics(float startX, float endX)
    {
      // Overwrites the inherited colours with white and grey, and they stay on the object after
      // this call.
      r = 255; g = 255; b = 255;
      secondR = 155; secondG = 155; secondB = 155;

      List<Vector3> p, p2;
      // Worked case: endX 10 and anchorEndLength 2 give firstPointX 8, X1 8.4, X2 8.8 and X3 11;
      // with startX 12, max is min(11, 11.5) = 11, so the angle iron always ends at least 0.5
      // before startX.
      float firstPointX = endX - anchorEndLength;
      float X1 = firstPointX + 0.4f, X2 = firstPointX + 0.8f, X3 = firstPointX + 3.0f;
      float max = X3 < startX - 0.5f ? X3 : startX - 0.5f;

      //DRAW WALL
      p = new List<Vector3>() { new Vector3(startX - 0.1f, -1.5f, 0), new Vector3(startX - 0.1f, 1.5f, 0), new Vector3(startX, 1.5f, 0), new Vector3(startX, -1.5f, 0) };
      //TRANSPARENT WALL (IF NO PROFILE IS PRESENT)
      generalGeom.EnableTransparency();
      // The wall is 0.1 thick, just left of startX, and 3 tall; it is drawn once with alpha 0
      // under transparency and again with the element alpha.
      generalGeom.DrawParallelepiped(p, p, 0, r, g, b, true);
      generalGeom.DrawBorder(p, p, 0, 255, 0, 0, 0);
      generalGeom.DisableTransparency();

      //OPAQUE WALL (IF NO PROFILE IS PRESENT)
      p = new List<Vector3>() { new Vector3(startX - 0.1f, -1.5f, 0), new Vector3(startX - 0.1f, 1.5f, 0), new Vector3(startX, 1.5f, 0), new Vector3(startX, -1.5f, 0) };
      generalGeom.DrawParallelepiped(p, p,this.alpha, r, g, b, true);
      generalGeom.DrawBorder(p, p, 0, 255, 0, 0, 0);


      //DRAW HEAD
      p = new List<Vector3>() { new Vector3(startX, -0.2f, 0), new Vector3(startX, 0.2f, 0), new Vector3(startX+0.05f, 0.2f, 0), new Vector3(startX+0.05f, -0.2f, 0) };
      generalGeom.DrawParallelepiped(p, p,this.alpha, secondR, secondG, secondB, true);
      generalGeom.DrawBorder(p, p, 0, 255, 0, 0, 0);

      //DRAW ANGLE IRON
      p = new List<Vector3>() { new Vector3(X1, -0.04f, 0), new Vector3(X1, 0.04f, 0), new Vector3(max, 0.04f, 0), new Vector3(max, -0.04f, 0) };
      // p2 keeps the X1-to-max outline for the border, because p is replaced by a second piece
      // that starts 0.1 further left.
      p2 = new List<Vector3>() { new Vector3(X1, -0.04f, 0), new Vector3(X1, 0.04f, 0), new Vector3(max, 0.04f, 0), new Vector3(max, -0.04f, 0) };
      //DRAW UP ANGLE RON
      generalGeom.DrawParallelepiped(p, p,this.alpha, secondR, secondG, secondB, true);
      //DRAW DOWN ANGLE IRON
      p = new List<Vector3>() { new Vector3(X1 - 0.1f, -0.04f, 0), new Vector3(X1 - 0.1f, 0.04f, 0), new Vector3(max, 0.04f, 0), new Vector3(max, -0.04f, 0) };
      generalGeom.DrawParallelepiped(p, p,this.alpha, secondR, secondG, secondB, true);
      generalGeom.DrawBorder(p2, p2, 0, 255, 0, 0, 0);


      //DRAW SPACER PROFILE
      p = new List<Vector3>() { new Vector3(X2, -0.3f, 0), new Vector3(X2, 0.3f, 0), new Vector3(startX, 0.3f, 0), new Vector3(startX, -0.3f, 0) };
      // The spacer runs from X2 to startX and is 0.6 tall; the border uses p2 while the second
      // fill starts 0.05 further left.
      p2 = new List<Vector3>() { new Vector3(X2, -0.3f, 0), new Vector3(X2, 0.3f, 0), new Vector3(startX, 0.3f, 0), new Vector3(startX, -0.3f, 0) };
      //DRAW LEFT PROFILE FLAX
      generalGeom.DrawParallelepiped(p, p, this.alpha, r, g, b, true);
      //DRAW RIGHT PROFILE FLAX     
      p = new List<Vector3>() { new Vector3(X2 - 0.05f, -0.3f, 0), new Vector3(X2 - 0.05f, 0.3f, 0), new Vector3(startX, 0.3f, 0), new Vector3(startX, -0.3f, 0) };
      generalGeom.DrawParallelepiped(p, p, this.alpha, r, g, b, true);
      generalGeom.DrawBorder(p2, p2, 0, 255, 0, 0, 0);

      //DRAW HEIGHT PROFILE
      p = new List<Vector3>() { new Vector3(X1, -0.25f, 0), new Vector3(X1, 0.25f, 0), new Vector3(X2, 0.3f, 0), new Vector3(X2, -0.3f, 0) };
      generalGeom.DrawParallelepiped(p, p, this.alpha, r, g, b, true);
      generalGeom.DrawBorder(p, p, 0, 255, 0, 0, 0);

      // The tip triangle runs from firstPointX to X1 and is 0.3 tall at X1. It is filled in the
      // secondary colour and then outlined in black as a line loop. The colour is reset to white
      // after each, and the Modelview matrix is pushed and popped around both.
      GL.Color3(Color.FromArgb(this.alpha, secondR, secondG, secondB));
      GL.MatrixMode(MatrixMode.Modelview);
      GL.PushMatrix();
      GL.Begin(BeginMode.Triangles);
      GL.Vertex3(firstPointX, 0, 0);
      GL.Vertex3(X1, 0.15, 0);
      GL.Vertex3(X1, -0.15, 0);
      GL.End();
      GL.PopMatrix();
      GL.Color3(Color.White);

      GL.Color3(Color.Black);
      GL.MatrixMode(MatrixMode.Modelview);
      GL.PushMatrix();
      GL.Begin(BeginMode.LineLoop);
      GL.Vertex3(firstPointX, 0, 0);
      GL.Vertex3(X1, 0.15, 0);
      GL.Vertex3(X1, -0.15, 0);
      GL.End();
      GL.PopMatrix();
      GL.Color3(Color.White);
    }
    internal virtual void DrawHead(float displacement, float startX, float endX, ApplicationType type)
    {
    }
  }
}
