/*
 * Orbit camera that keeps its eye on a sphere around the origin, described by theta, phi and
 * radius, and always looks at the origin with Y as up. MoveCamera applies one numbered step,
 * recomputes the eye position through CalcPov and rebuilds cameraMatrix with LookAt, which
 * BaseGraphics then loads into OpenGL. ResetCamera and ZoomTofitCamera set values and call
 * MoveCamera(0) to rebuild the matrix. Values written through SetTheta, SetPhi or SetRadius reach
 * pov only at the next move that calls CalcPov.
 */
using System;
using OpenTK;

namespace ZALNERIA.Graphics2D
{
    public class Camera
    {
        public Matrix4 cameraMatrix;
        private double theta;
        private double phi;
        private double radius;
        private Vector3 pov;
        private Vector3 target = Vector3.Zero;
        private Vector3 up = Vector3.UnitY;

        public Camera()
        {
            ResetCamera();
        }

        #region SetMethod

        public void SetTheta(double t)
        {
            theta = t;
        }

        public void SetPhi(double p)
        {
            phi = p;
        }

        public void SetRadius(double r)

        {
            radius = r;
        }
        #endregion

        #region GetMethod

        public double GetTheta()
        {
            return theta;
        }

        public double GetPhi()
        {
            return phi;
        }

        public double GetRadius()
        {
            return radius;
        }
        #endregion

        #region Conversion method

        private double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }
        private double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }
        #endregion

        #region Camera Movement

        /// <summary>
        /// evento 1 and 2 tilt phi by 0.1/scaleFactor, 3 and 4 turn theta by 0.02*scaleFactor, 5
        /// and 6 change radius by one twentieth within [1.5, 500], and 7 resets the camera; any
        /// other value only rebuilds the matrix. Example: with radius 2, evento 5 gives 2 - 0.1 =
        /// 1.9.
        /// </summary>
        public Matrix4 MoveCamera(int evento, int scaleFactor = 1)
        {
            switch (evento)
            {
                case 1:
                    // A step that would reach PI/2 is refused, not clipped: at phi 1.5 a step of
                    // 0.1 would give 1.6, above about 1.5708, so phi stays 1.5. This keeps the eye
                    // off the pole, where the view direction would be parallel to up.
                    if (phi + (0.1 / scaleFactor) < Math.PI / 2)
                        phi += (0.1 / scaleFactor);
                    CalcPov();
                    break;
                case 2:
                    if (phi - (0.1 / scaleFactor) > -Math.PI / 2)
                        phi -= (0.1 / scaleFactor);
                    CalcPov();
                    break;
                case 3:
                    theta -= (0.02 * scaleFactor);
                    CalcPov();
                    break;
                case 4:
                    theta += (0.02 * scaleFactor);
                    CalcPov();
                    break;
                case 5:
                    radius -= radius / 20.0f;
                    if (radius < 1.5)
                        radius = 1.5;
                    CalcPov();
                    break;
                case 6:
                    radius += radius / 20.0f;
                    if (radius > 500)
                        radius = 500;
                    CalcPov();
                    break;
                case 7:
                    ResetCamera();
                    break;
            }
            cameraMatrix = Matrix4.LookAt(pov, target, up);
            return cameraMatrix;
        }

        /// <summary>
        /// Only the upper radius limit is enforced here. The defaults give pov (0, 0, 2), on +Z
        /// looking at the origin.
        /// </summary>
        public void ResetCamera(double t = 0, double p = 0, double rad = 2)
        {
            theta = t;
            phi = p;
            radius = rad;
            if (radius > 500)
                radius = 500;
            CalcPov();
            MoveCamera(0, 1);
        }

        public void ZoomTofitCamera()
        {
            radius = 8;
            if (radius > 500)
                radius = 500;
            CalcPov();
            MoveCamera(0, 1);
        }
        #endregion

        /// <summary>
        /// Converts spherical values to Cartesian ones: theta 0 and phi 0 put the eye on +Z at
        /// distance radius, theta PI/2 moves it onto +X, and phi raises it toward +Y.
        /// </summary>
        private void CalcPov()
        {
            pov.X = (float)(radius * Math.Sin(theta) * Math.Cos(phi));
            pov.Y = (float)(radius * Math.Sin(phi));
            pov.Z = (float)(radius * Math.Cos(theta) * Math.Cos(phi));
        }
    }
}
