/*
 * Keeps an offset distance set at construction and forwards each quote draw, with that distance,
 * to the geometry helper.
 */
using OpenTK;

namespace ETICS.Graphics2D
{
  class Quote : Element
  {
      internal float distance { get; set; }

      public Quote(float d)
      {
        this.distance = d;
      }

      internal void DrawQuote(Vector3 startPoint, Vector3 endPoint, string direction,int angle)
      {
          this.generalGeom.DrawQuote(startPoint, endPoint, distance, direction,angle);
      }
  }
}
