using System;
using ETICS.Graphics2D;
using Xunit;

namespace Suite.Tests
{
    public class ETICSGraphicsTests
    {
        // Dragging up or down (codes 1 and 2) stops short of the poles, so the view never turns
        // upside down.
        [Fact]
        public void CameraElevationStopsShortOfThePoles()
        {
            Camera camera = new Camera();
            for (int i = 0; i < 20; i++)
                camera.MoveCamera(1);
            Assert.InRange(camera.GetPhi(), 1.5, Math.PI / 2);
            for (int i = 0; i < 40; i++)
                camera.MoveCamera(2);
            Assert.InRange(camera.GetPhi(), -Math.PI / 2, -1.5);
        }
    }
}
