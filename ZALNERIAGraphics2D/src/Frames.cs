/*
 * Draws frame lines across a rectangular area as dashed lines centred within it. Horizontal lines
 * are spread along Y and span the full width, while vertical lines are spread along X and span the
 * full height. H1 and V1 draw one direction; H2 and every other type draw both, with one direction
 * passed the secondary flag. Drawing also stores the first line's coordinate in firstFrameX or
 * firstFrameY, which FixingPoints reads, so DrawFrames must run before the points are drawn.
 */
using System.Linq;
using OpenTK;
using ZALNERIA.Project;

namespace ZALNERIA.Graphics2D
{
    class Frames : Element
    {
        /// <summary>
        /// framesNumber and framesSpacing drive the single direction in H1 and V1 and the vertical
        /// lines in the double modes. framesNumber2 and framesSpacing2 drive only the horizontal
        /// lines in the double modes.
        /// </summary>
        public int framesNumber, framesNumber2;
        public float framesSpacing, framesSpacing2, firstFrameX, firstFrameY;
        public FrameType type;

        #region CONSTRUCTOR
        public Frames() { }

        public Frames(FrameType frameType, int number, float spacing)
        {
            this.type = frameType;
            this.framesNumber = number;
            this.framesSpacing = spacing;
        }

        /// <summary>
        /// numberX and spacingX fill the first set, which the double modes use for vertical lines,
        /// since those are spread along X.
        /// </summary>
        public Frames(FrameType frameType, int numberX, float spacingX, int numberY, float spacingY)
        {
            this.type = frameType;
            this.framesNumber = numberX;
            this.framesSpacing = spacingX;
            this.framesNumber2 = numberY;
            this.framesSpacing2 = spacingY;
        }
        #endregion


        public void DrawFrames(Vector2 startingPoint, float dimension, float dimension2)
        {
            if (this.type == FrameType.H1)
            {
                this.DrawHorizontalFrames(startingPoint, this.framesNumber, this.framesSpacing, dimension, dimension2);
            }
            else if (this.type == FrameType.V1)
            {
                this.DrawVerticalFrames(startingPoint, this.framesNumber, this.framesSpacing, dimension, dimension2);
            }
            else if (this.type == FrameType.H2)
            {
                this.DrawHorizontalFrames(startingPoint, this.framesNumber2, this.framesSpacing2, dimension, dimension2);
                this.DrawVerticalFrames(startingPoint, this.framesNumber, this.framesSpacing, dimension, dimension2, true);
            }
            else{ //Opposite double
                this.DrawHorizontalFrames(startingPoint, this.framesNumber2, this.framesSpacing2, dimension, dimension2, true);
                this.DrawVerticalFrames(startingPoint, this.framesNumber, this.framesSpacing, dimension, dimension2);
            }
        }


        private void DrawHorizontalFrames(Vector2 startingPoint, int n, float s, float dimension, float dimension2, bool secondary = false)
        {
            float startHorizontal = startingPoint.Y; //Load origin from Y-axes

            if (n % 2 == 0)
            { //If n is even
                // Example with an even n: n 2, s 1, Y 0 and dimension2 4 give 2 - 0.5 - 0 = 1.5,
                // so lines fall at 1.5 and 2.5 around the centre 2. With an odd n of 3, 2 - 1 = 1
                // gives lines at 1, 2 and 3. firstFrameY is written even when n is 0 and no line
                // is drawn.
                this.firstFrameY = startHorizontal = startingPoint.Y + dimension2 / 2 - s / 2 - s * ((n) / 2 - 1); //Starting from centerpoint - s2 (I have to print one more frame each 2) - #frames
            }
            else
            {
                this.firstFrameY = startHorizontal = startingPoint.Y + dimension2 / 2 - s * (n / 2); //Starting from centerpoint - #frames
            }
            for (int i = 0; i < n; i++)
            {
                Vector3 start = new Vector3(startingPoint.X, startHorizontal, 0);
                Vector3 end = new Vector3(startingPoint.X + dimension, startHorizontal, 0);
                // A secondary line is drawn twice at the same position: first with different
                // trailing arguments, then with the regular ones drawn over it.
                if (secondary)
                { //Opposite frame lines
                    this.generalGeom.DrawDashedLine(start, end, 0, "xz", 0, 255, 0, 0, 255);
                }
                this.generalGeom.DrawDashedLine(start, end, 0, "xz", 0, 255, 255, 26, 26);
                startHorizontal += s;
            }
        }

        private void DrawVerticalFrames(Vector2 startingPoint, int n, float s, float dimension, float dimension2, bool secondary = false)
        {
            float startVertical = startingPoint.X; //Load origin from X-axes

            // Same centring as the horizontal case, but along X around startingPoint.X +
            // dimension/2, and the result is stored in firstFrameX.
            if (n % 2 == 0)
            { //If n is even
                this.firstFrameX = startVertical = startingPoint.X + dimension / 2 - s / 2 - s * ((n) / 2 - 1); //Starting from centerpoint - s/2 (I have to print one more frame each 2) - #frames
            }
            else
            {
                this.firstFrameX = startVertical = startingPoint.X + dimension / 2 - s * (n / 2); //Starting from centerpoint - #frames
            }

            for (int i = 0; i < n; i++)
            {
                Vector3 start = new Vector3(startVertical, startingPoint.Y, 0);
                Vector3 end = new Vector3(startVertical, startingPoint.Y + dimension2, 0);
                if (secondary)
                { //Opposite frame lines
                    this.generalGeom.DrawDashedLine(start, end, 0, "xz", 0, 255, 0, 0, 255);
                }
                this.generalGeom.DrawDashedLine(start, end, 0, "xz", 0, 255, 255, 26, 26);
                startVertical += s;
            }
        }

    }
}
