/*
 * Returns every named picture of the module through one private factory. Each property read builds
 * a new blank 1x1 bitmap and keeps no reference to it, so this class holds no state and nothing is
 * cached between reads. Callers that draw these pictures into controls get a single stretched
 * pixel whatever name they ask for.
 */
using System.Drawing;

namespace ZALNERIA.Properties
{
    /// <summary>
    /// The module's pictures are not part of the sources: every resource is a blank 1x1 placeholder
    /// bitmap, a new one per read, so callers may dispose or change it.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each result is a separate GDI+ bitmap owned by whoever receives it; disposing or drawing
        /// on one has no effect on any later read.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(1, 1);
        }

        /// <summary>
        /// Every property below has this same body, so two reads, even of one name, never return
        /// the same object, and a reference comparison between them is false.
        /// </summary>
        internal static Bitmap Exit { get { return Blank(); } }
        internal static Bitmap FRAME_1H_ { get { return Blank(); } }
        internal static Bitmap FRAME_1V_ { get { return Blank(); } }
        internal static Bitmap FRAME_2H_2V__Orizzontali_Blu { get { return Blank(); } }
        internal static Bitmap FRAME_2H_2V__verticali_Blu { get { return Blank(); } }
        internal static Bitmap Frame_H1 { get { return Blank(); } }
        internal static Bitmap Frame_H2 { get { return Blank(); } }
        internal static Bitmap Frame_V1 { get { return Blank(); } }
        internal static Bitmap Frame_V2 { get { return Blank(); } }
        internal static Bitmap H1 { get { return Blank(); } }
        internal static Bitmap H2 { get { return Blank(); } }
        internal static Bitmap Support_H_1 { get { return Blank(); } }
        internal static Bitmap Support_H_1_1 { get { return Blank(); } }
        internal static Bitmap Support_H_2 { get { return Blank(); } }
        internal static Bitmap Support_H_2_2 { get { return Blank(); } }
        internal static Bitmap Support_V_1 { get { return Blank(); } }
        internal static Bitmap Support_V_1_1 { get { return Blank(); } }
        internal static Bitmap Support_V_2 { get { return Blank(); } }
        internal static Bitmap Support_V_2_2 { get { return Blank(); } }
        internal static Bitmap Support_spacing_H_1 { get { return Blank(); } }
        internal static Bitmap Support_spacing_H_1_1 { get { return Blank(); } }
        internal static Bitmap Support_spacing_H_2 { get { return Blank(); } }
        internal static Bitmap Support_spacing_H_2_2 { get { return Blank(); } }
        internal static Bitmap Support_spacing_V_1 { get { return Blank(); } }
        internal static Bitmap Support_spacing_V_1_1 { get { return Blank(); } }
        internal static Bitmap Support_spacing_V_2 { get { return Blank(); } }
        internal static Bitmap Support_spacing_V_2_2 { get { return Blank(); } }
        internal static Bitmap V1 { get { return Blank(); } }
        internal static Bitmap V2 { get { return Blank(); } }
        internal static Bitmap _1419175657_arrow_right_01_24 { get { return Blank(); } }
        internal static Bitmap _new { get { return Blank(); } }
        internal static Bitmap camera1 { get { return Blank(); } }
        internal static Bitmap clamp__clamp { get { return Blank(); } }
        internal static Bitmap clamp__hinge { get { return Blank(); } }
        internal static Bitmap disk { get { return Blank(); } }
        internal static Bitmap ef_frame_eccentricity_for_bending { get { return Blank(); } }
        internal static Bitmap ep_panel_eccentricity_for_bending { get { return Blank(); } }
        internal static Bitmap hinge_hinge { get { return Blank(); } }
        internal static Bitmap open { get { return Blank(); } }
        internal static Bitmap setting { get { return Blank(); } }
    }
}
