using OpenTK;

namespace ETICS.Graphics2D
{
  /// <summary>
  /// classe per il disegno del sistema di riferimento
  /// </summary>
  class Axis : Element
  {
    private Vector3 axisOriginX, axisOriginY, axisOriginZ;

    internal float axisLenghtX { get; set; }
    internal float axisLenghtY { get; set; }
    internal float axisLenghtZ { get; set; }
    internal float arrowHeight { get; set; }
    internal float arrowThick { get; set; }
    internal float pace { get; set; }
    internal float axisThick { get; set; }    
    internal float momentumRadius {get; set;}

    internal int forceR { get; set; }
    internal int forceG { get; set; }
    internal int forceB { get; set; }

    internal Axis()
    {
      //valori di deafult
      axisThick = 0.015f;
      arrowHeight = 0.12f;
      // Computed once here, so later changes to axisThick do not update the arrow thickness.
      arrowThick = axisThick * 4;
      pace = 0.3f;
      //colore degli assi
      alpha = 255; r = 255; g = 255; b = 0;
      secondAlpha = 255; secondR = 0; secondG = 0; secondB = 0;
    }

    /// <summary>
    /// axisOriginX is the tip of the X axis, where its arrow sits. The Y axis starts at the origin
    /// with a negative length argument, and its arrow is placed at startY + axisLenghtY. The
    /// lengths default to zero until set.
    /// </summary>
    internal virtual void DrawElement(float startX, float startY, float startZ)
    {
      //calcolo dei punti origine per le frecce e le assi
      axisOriginX = new Vector3(startX + axisLenghtX, startY, startZ);
      axisOriginY = new Vector3(startX, startY, startZ);
      axisOriginZ = new Vector3(startX, startY, startZ + axisLenghtZ);

      //disegno asse X
      this.generalGeom.DrawCylinder(axisOriginX, axisThick, axisLenghtX, 50, "x", this.alpha, this.r, this.g, this.b);
      //disegno assse Y
      this.generalGeom.DrawCylinder(axisOriginY, axisThick, -axisLenghtY, 50, "y", this.alpha, this.r, this.g, this.b);
      //disegno la freccia dell'asse X
      this.generalGeom.DrawPyramid(axisOriginX, arrowThick, arrowHeight, 50, "x+", this.alpha, this.r, this.g, this.b);
      //disegno la freccia dell'asse Y
      this.generalGeom.DrawPyramid(new Vector3(startX, startY+axisLenghtY, startZ), arrowThick, arrowHeight, 50, "y+", this.alpha, this.r, this.g, this.b);
    }
  }
}
