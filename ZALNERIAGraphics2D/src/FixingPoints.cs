/*
 * Draws fixing points as small spheres on a grid aligned with the frame lines. For each frame line
 * it places fpNumber points, fpSpacing apart and centred across the area's width (horizontal
 * frames) or height (vertical frames). DrawFixingPoints takes the frame count, spacing and
 * first-line coordinate from a Frames object according to its type. Frames.DrawFrames must run
 * first, because it is what writes firstFrameX and firstFrameY.
 */
using System.Linq;
using ZALNERIA.Project;
using OpenTK;

namespace ZALNERIA.Graphics2D
{
    class FixingPoints : Element
    {
        public int fpNumber;
        public float fpSpacing;
        public Vector2 startingPoint;
        public float dimension;
        public float dimension2;

        public FixingPoints(int number, float spacing, Vector2 starting, float dim, float dim2)
        {
            this.fpNumber = number;
            this.fpSpacing = spacing;
            this.startingPoint = starting;
            this.dimension = dim;
            this.dimension2 = dim2;
        }

        public void DrawFixingPoints(Frames gFrames)
        {
            // H2 takes the second count and spacing, matching the horizontal lines Frames draws
            // for H2. V2 takes the first set, like V1, matching the vertical lines Frames draws in
            // its double case.
            switch (gFrames.type)
            {
                case FrameType.H1:
                    DrawHorizontalFP(gFrames.framesNumber, gFrames.framesSpacing, gFrames.firstFrameY);
                    break;
                case FrameType.H2:
                    DrawHorizontalFP(gFrames.framesNumber2, gFrames.framesSpacing2, gFrames.firstFrameY);
                    break;
                case FrameType.V1:
                    DrawVerticalFP(gFrames.framesNumber, gFrames.framesSpacing, gFrames.firstFrameX);
                    break;
                case FrameType.V2:
                    DrawVerticalFP(gFrames.framesNumber, gFrames.framesSpacing, gFrames.firstFrameX);
                    break;
            }
        }

        public void DrawHorizontalFP(int framesNumber, float framesSpacing, float firstFrameCoord)
        {
            float frameYStart = firstFrameCoord;
            for (int i = 0; i < framesNumber; i++)
            {
                float fpXStart = 0;
                // Centres the row on startingPoint.X + dimension/2. Even example: fpNumber 4,
                // fpSpacing 1, X 0, dimension 10 gives 5 - 0.5 - 1 = 3.5, so points fall at 3.5,
                // 4.5, 5.5 and 6.5. Odd example: fpNumber 3 gives 5 - 1 = 4, so points fall at 4,
                // 5 and 6. fpNumber/2 is integer division, and fpNumber 0 draws nothing.
                if (fpNumber % 2 == 0)
                { //Even number
                    fpXStart = startingPoint.X + dimension / 2 - fpSpacing / 2 - fpSpacing * ((fpNumber) / 2 - 1); //Starting from centerpoint - s/2 (I have to print one more frame each 2) - #frames
                }
                else
                {
                    fpXStart = startingPoint.X + dimension / 2 - fpSpacing * (fpNumber / 2); //Starting from centerpoint - #frames
                }
                for (int j = 0; j < fpNumber; j++)
                {
                    this.generalGeom.DrawSphere(0.005f, new Vector3(fpXStart, frameYStart, 0), 0, alpha,0,0,255);
                    fpXStart += fpSpacing;
                }
                // Each following row sits framesSpacing further along Y from the first frame line.
                frameYStart += framesSpacing;
            }
        }

        public void DrawVerticalFP(int framesNumber, float framesSpacing, float firstFrameCoord)
        {
            float frameXStart = firstFrameCoord;
            for (int i = 0; i < framesNumber; i++)
            {
                float fpYStart = 0;
                // Same centring as the horizontal case, but along Y around startingPoint.Y +
                // dimension2/2.
                if (fpNumber % 2 == 0)
                { //Even number
                    fpYStart = startingPoint.Y + dimension2 / 2 - fpSpacing / 2 - fpSpacing * ((fpNumber) / 2 - 1); //Starting from centerpoint - s/2 (I have to print one more frame each 2) - #frames
                }
                else
                {
                    fpYStart = startingPoint.Y + dimension2 / 2 - fpSpacing * (fpNumber / 2); //Starting from centerpoint - #frames
                }
                for (int j = 0; j < fpNumber; j++)
                {
                    this.generalGeom.DrawSphere(0.005f, new Vector3(frameXStart, fpYStart, 0), 0, alpha, 0, 0, 255);
                    fpYStart += fpSpacing;
                }
                frameXStart += framesSpacing;
            }
        }
    }
}
