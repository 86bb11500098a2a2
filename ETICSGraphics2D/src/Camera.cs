/*
 * Orbit camera whose eye sits on a sphere around the origin, set by theta (around the Y axis), phi
 * (elevation) and radius. cameraMatrix is rebuilt as a LookAt toward the origin with Y up.
 * MoveCamera applies one step of a numbered event, clamps the result and recomputes the eye.
 * ResetCamera and ZoomTofitCamera set values directly and then call MoveCamera(0), which matches
 * no case and only rebuilds the matrix. The plain setters change values without updating the eye
 * or the matrix.
 */
using System;

namespace ETICS.Graphics2D
{
  public class Camera
  {
    #region PROPERTIES
    public OpenTK.Matrix4 cameraMatrix;

    private OpenTK.Vector3 pov;
    private OpenTK.Vector3 target = OpenTK.Vector3.Zero;
    private OpenTK.Vector3 up = OpenTK.Vector3.UnitY;
    private double theta;
    private double phi;
    private double radius;
    #endregion
    
    public Camera()
    {
      ResetCamera();
    }

    public void SetTheta(double t) {theta = t;}
    public void SetPhi(double p) {phi = p;}
    public void SetRadius(double r) { radius = r; }
    public double GetTheta() { return theta; }
    public double GetPhi() { return phi; }
    public double GetRadius() { return radius; }

    private double DegreeToRadian(double angle)
    {
        return Math.PI * angle / 180.0;
    }
    private double RadianToDegree(double angle)
    {
        return angle * (180.0 / Math.PI);
    }

    public OpenTK.Matrix4 MoveCamera(int evento, int scaleFactor=1)
    {
      switch (evento)
      {
        case 1:
          // A phi step is skipped if it would reach ±π/2, so phi stays strictly inside that range
          // and the view direction never lines up with the up vector.
          if (phi + 0.1 / scaleFactor < Math.PI / 2)
            phi += 0.1 / scaleFactor;
          CalcPov();
          break;
        case 2:
          if (phi - 0.1 / scaleFactor > -Math.PI / 2)
            phi -= 0.1 / scaleFactor;
          CalcPov();
          break;
        case 3:
          theta -= 0.02 * scaleFactor;
          CalcPov();
          break;
        case 4:
          theta += 0.02 * scaleFactor;
          CalcPov();
          break;
        case 5:
          // Each zoom step is 5% of the radius: 12 becomes 11.4 going in, with a floor of 1.5 and
          // a cap of 500.
          radius -= radius/20;
          if (radius < 1.5)
          {
            radius = 1.5;
          }
          CalcPov();
          break;
        case 6:
          radius += radius / 20;
          if (radius > 500)
          {
            radius = 500;
          }
          CalcPov();
          break;
        case 7:
          ResetCamera();
          break;
      }
      cameraMatrix = OpenTK.Matrix4.LookAt(pov, target, up);
      return cameraMatrix; 
    }

    public void ResetCamera(double t = 0, double p = 0, double rad = 12)
    {
      theta = t;
      phi = p;
      radius = rad;
      if (radius > 500)
      {
        radius = 500;
      }
      CalcPov();
      MoveCamera(0);
    }

    public void ZoomTofitCamera(double width)
    {
      // For example, width 420 gives radius 20; any width up to 250 uses 12.
      if (width > 250)
      {
        radius = width / 21;
      }
      else
      {
        radius = 12;
      }
      if (radius > 500)
      {
        radius = 500;
      }
      CalcPov();
      MoveCamera(0);
    }

    private void CalcPov()
    {
      pov.X = (float)(radius * Math.Sin(theta) * Math.Cos(phi));
      pov.Y = (float)(radius * Math.Sin(phi));
      pov.Z = (float)(radius * Math.Cos(theta) * Math.Cos(phi));
    }
  }
}
