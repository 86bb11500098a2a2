/*
 * Plain property holders for display and binding. FrameView carries a frame's identity, type,
 * weights and section values; FrameTypeView pairs a name with an image; PrestressedSlabsView pairs
 * an ID with a strength class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ZALNERIA.Project;

namespace ZALNERIA
{
    public class FrameView
    {
        public int id { get; set; }
        public FrameType frameType { get; set; }
        public string frameName { get; set; }
        public double frameWeight { get; set; }
        public double frameWeight2 { get; set; }
        public bool advancedInput { get; set; }
        public double frameElasticModulus { get; set; }
        public double frameElasticSection { get; set; }
        public double frameInertiaMom { get; set; }
        public double frameYielding { get; set; }
        public double frameEccentricity { get; set; }

        /// <summary>
        /// f must not be null; each of the eleven properties is assigned from f, so later
        /// assignments to the copy's properties leave f unchanged.
        /// </summary>
        public FrameView(FrameView f)
        {
            id = f.id;
            frameType = f.frameType;
            frameName = f.frameName;
            frameWeight = f.frameWeight;
            frameWeight2 = f.frameWeight2;
            advancedInput = f.advancedInput;
            frameElasticModulus = f.frameElasticModulus;
            frameElasticSection = f.frameElasticSection;
            frameInertiaMom = f.frameInertiaMom;
            frameYielding = f.frameYielding;
            frameEccentricity = f.frameEccentricity;
        }

        /// <summary>
        /// Leaves every property at its default (0, false or null) for callers that fill it in
        /// afterwards.
        /// </summary>
        public FrameView() { }
    }

    public class FrameTypeView
    {
        public string name { get; set; }
        public BitmapImage image { get; set; }
        public FrameTypeView(string n, BitmapImage img) { name = n; image = img; }
    }

    public class PrestressedSlabsView
    {
        public int ID { get; set; }
        public string strengthClass { get; set; }
        public PrestressedSlabsView(int i, string sc) { ID = i; strengthClass = sc; }
    }
}
