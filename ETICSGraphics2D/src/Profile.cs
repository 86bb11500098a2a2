/*
 * Draws the reinforcing profile as three filled rectangles in grey: a vertical start plate
 * tProfile wide and heightStruct/3 tall, a 1.0-long horizontal strip along that plate's bottom
 * edge, and a vertical end plate. Each piece starts from the last corner of the previous one, so
 * the order of steps joins them.
 */
using System.Collections.Generic;
using OpenTK;


namespace ETICS.Graphics2D
{
  /// <summary>
  /// rappresenta il profilo rinforzato 
  /// </summary>
  class Profile : Element
  {
    private List<Vector3> p1, p2, p3;
    private float height;
    private Vector3 points;
    private float width = 1.0f;

    public Profile()
    {
      r = 169;
      g = 169;
      b = 169;
    }

    internal virtual void DrawElement(float heightStruct, float totalStructWidth, float h, float ttol, float tProfile)
    {
      height = heightStruct / 3;

      points = new Vector3();
      points.Z = 0;
      //Start
      p1 = new List<Vector3>();
      // The start X equals the right edge of Structure's ttol band, so the profile begins where
      // that band ends.
      points.X = h + ttol - totalStructWidth / 2;
      points.Y = -height / 2;
      p1.Add(points);
      points.Y = -points.Y;
      p1.Add(points);
      points.X += tProfile;
      p1.Add(points);
      points.Y = -points.Y;
      p1.Add(points);
      generalGeom.DrawParallelepiped(p1, p1, this.alpha, r, g, b, true);
      //Transition
      p2 = new List<Vector3>();
      points.Y = -height / 2;
      p2.Add(points);
      points.Y += tProfile;
      p2.Add(points);
      points.X += width;
      p2.Add(points);
      points.Y = -height / 2;
      p2.Add(points);
      generalGeom.DrawParallelepiped(p2, p2, this.alpha, r, g, b, true);
      //End
      p3 = new List<Vector3>();
      // The end plate runs from 0.5 below to 0.5 + tProfile above the bottom edge -height/2.
      points.Y -= 0.5f;
      p3.Add(points);
      points.Y += 1.0f+tProfile;
      p3.Add(points);
      points.X += tProfile;
      p3.Add(points);
      points.Y -= 1.0f+tProfile;
      p3.Add(points);
      generalGeom.DrawParallelepiped(p3, p3, this.alpha, r, g, b, true);
    }
  }
}
