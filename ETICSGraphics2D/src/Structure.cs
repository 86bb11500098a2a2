/*
 * Draws an ETICS layer as three adjacent rectangles across X, each height tall, centred on Y = 0
 * and starting at -totalWidth/2. The h band uses the fixed colour 119,136,153, ttol uses the
 * element colour, and hd uses it with blue set to 102. Each fill is followed by its red border.
 */
using System.Collections.Generic;
using OpenTK;

namespace ETICS.Graphics2D
{
  /// <summary>
  /// rappresenta il generico strato ETICS
  /// </summary>
  internal class Structure : Element
  {
    private List<Vector3> areaH, areaTtol, areaHd;
    private Vector3 points;
    
    #region PROPERTIES
    /// <summary>
    /// spessore dello strato
    /// </summary>
    internal float h { get; set;}
    /// <summary>
    /// tolleranza dello strato
    /// </summary>
    internal float ttol {get; set;}
    /// <summary>
    /// distacco dello strato
    /// </summary>
    internal float hd {get; set;}
    /// <summary>
    /// spessore profilo rinforzante
    /// </summary>
    internal float tprofile {get; set;}
    /// <summary>
    /// altezza dello strato
    /// </summary>
    internal float height {get; set;}

    internal float totalWidth { get; set; }
    #endregion

    public Structure()
    {
      r = 255;
      g = 255;
      b = 255;
    }

    internal virtual void DrawElement()
    {
       points = new Vector3();
       points.Z = 0;

       //Draw h area
      areaH = new List<Vector3>();
      // Example: totalWidth 10, h 4, ttol 1 and hd 2 give bands from -5 to -1, -1 to 0 and 0 to 2.
      points.X = 0-totalWidth/2;
      points.Y = -height / 2;
      areaH.Add(points);
      points.Y = height / 2;
      areaH.Add(points);
      points.X = h-totalWidth/2;
      areaH.Add(points);
      points.Y = -height / 2;
      areaH.Add(points);
      generalGeom.DrawParallelepiped(areaH, areaH, this.alpha, 119, 136, 153, true);
      generalGeom.DrawBorder(areaH, areaH, 0, 255, 0, 0, 0);

       //Draw Ttol
      areaTtol = new List<Vector3>();
      points.X = h - totalWidth / 2;
      points.Y = -height / 2;
      areaTtol.Add(points);
      points.Y = -points.Y;
      areaTtol.Add(points);
      points.X = h + ttol - totalWidth / 2;
      areaTtol.Add(points);
      points.Y = -points.Y;
      areaTtol.Add(points);
      generalGeom.DrawParallelepiped(areaTtol, areaTtol, this.alpha, r, g, b, true);
      generalGeom.DrawBorder(areaTtol, areaTtol, 0, 255, 0, 0, 0);

       //Draw Hd
      areaHd = new List<Vector3>();
      // points still holds the last ttol corner (h + ttol - totalWidth/2, -height/2), so it is
      // reused as the first hd corner; changing the ttol steps shifts this band.
      areaHd.Add(points);
      points.Y = -points.Y;
      areaHd.Add(points);
      // The right edge reaches totalWidth/2 only when h + ttol + hd equals totalWidth.
      points.X = h + ttol + hd - totalWidth / 2;
      areaHd.Add(points);
      points.Y = -points.Y;
      areaHd.Add(points);
      generalGeom.DrawParallelepiped(areaHd, areaHd, this.alpha, r, g, 102, true);
      generalGeom.DrawBorder(areaHd, areaHd, 0, 255, 0, 0, 0);
    }
  }
}
