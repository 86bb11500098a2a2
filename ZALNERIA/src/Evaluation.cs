/*
 * Builds a frame of beams, fixing points and anchors for every non-null zone of the project's
 * column and zone grid, then works out the loads each fixing point and each anchor carries.
 * StartEvaluation stores the project and the result in static fields that every other method
 * reads. It then runs in a fixed order: optional rebuilding of the zone edge lists, geometry,
 * fixing point loads, anchor loads, scaling by 1000, and a final n3 assignment. The geometry
 * helpers always work on the last frame in resultData.frames, so each must run right after that
 * frame is added. H1 and H2 frames place beams at Y positions with their fixing points spread
 * along X, and all other frame types swap the two axes.
 */
using System;
using System.Windows;
using ZALNERIA.Calculate;
using ZALNERIA.Project;
using Point = ZALNERIA.Project.Point;


namespace ZALNERIA
{
    /// <summary>
    /// State lives only in the static fields below, and a new StartEvaluation call replaces the
    /// project and result that every method reads and writes.
    /// </summary>
    public static class Evaluation
    {
        /// <summary>
        /// Set by StartEvaluation before any helper runs; the helpers write frames, beams, fixing
        /// points, anchors and nullZoneList into it.
        /// </summary>
        public static ResultData resultData = null;
        /// <summary>
        /// Project read by all helpers for the zone grid, macro rectangle, safety factors and n3
        /// design values; ClearEdgesList and the edge methods also change the edgeList of its
        /// zones.
        /// </summary>
        public static Base projectData = null;
        /// <summary>
        /// EvaluateLoadsArea sets this to 1.0, 1.2 or 1.25 before each use, so the initial 1.25 is
        /// never read in this class and the field ends up holding the factor of the last fixing
        /// point processed.
        /// </summary>
        public static double hf = 1.25;

        /// <summary>
        /// Order matters: the load methods need the fixing points and load areas built by
        /// EvaluationInterestingAreas, AnchorsLoadsCalculation needs the tension, shear and moment
        /// from FixingPointsLoadsCalculation, and TransformLoads must come after the anchor loads
        /// exist.
        /// </summary>
        public static void StartEvaluation(Base project, ResultData result)
        {
            // Neither field is reset after the run, so both keep referring to the last project and
            // result passed in.
            resultData = result;
            projectData = project;
            
            // Edge lists and the null zone list are rebuilt only when the macro rectangle starts
            // at (0,0). Otherwise a message is shown, they keep whatever they held before, and
            // frame and load evaluation still goes ahead below.
            if (EvaluateMacro())
            {
                // The edge methods only Add, so clearing first keeps a second evaluation of the
                // same project from piling new edges on top of the old ones.
                ClearEdgesList();
                EvaluateBorderEdges();
                // nullZoneList is filled here and then read by EvaluateZoneEdges, so this call has
                // to come first.
                CheckNullZone();
                if (resultData.nullZoneList.Count > 0)
                {
                    EvaluateZoneEdges();
                }
            }

            // Rebuilds resultData.frames from scratch from every non-null zone, with beam, fixing
            // point and anchor positions and each fixing point's loadsArea.
            EvaluationInterestingAreas();

            // Sets tension, shear and moment on each fixing point from its loadsArea, plus each
            // frame's frameWeight and a first n3 for each beam.
            FixingPointsLoadsCalculation();
            // Splits each fixing point's loads onto its anchors according to the support type.
            AnchorsLoadsCalculation();
            // Scales the anchor loads by 1000; it must run exactly once, because a second call
            // would multiply them again.
            TransformLoads();

            // Unverified anchorage nominal tension
            for (int f = 0; f < resultData.frames.Count; f++)
            {
                // This pass replaces the n3 chosen in FixingPointsLoadsCalculation. That method
                // chose n3 from the zone's configured n_support, while this pass uses the number
                // of fixing points the beam actually holds. The assignment sits inside the fixing
                // point loop, so it runs only for beams with at least one fixing point, and a beam
                // with none keeps whatever n3 it already had.
                for (int b = 0; b < resultData.frames[f].beams.Count; b++)
                {
                    for (int fp = 0; fp < resultData.frames[f].beams[b].support.Count; fp++)
                    {
                        // Example: a beam with 3 fixing points gets n3_3, and one with 4 gets
                        // n3_over.
                        if (resultData.frames[f].beams[b].support.Count <= 3)
                        {
                            resultData.frames[f].beams[b].n3 = projectData.maxDesignTensionValue.n3_3;
                        }
                        else
                        {
                            resultData.frames[f].beams[b].n3 = projectData.maxDesignTensionValue.n3_over;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies n, v, vx and vy of every anchor by 1000, so an n of 3.5 becomes 3500. Fixing
        /// point loads and all positions are left unscaled. Scaling v directly gives the same value
        /// as recomputing its length from the scaled vx and vy.
        /// </summary>
        private static void TransformLoads()
        {
            for (int f = 0; f < resultData.frames.Count; f++)
            {
                for (int b = 0; b < resultData.frames[f].beams.Count; b++)
                {
                    for (int fp = 0; fp < resultData.frames[f].beams[b].support.Count; fp++)
                    {
                        for (int a = 0; a < resultData.frames[f].beams[b].support[fp].anchors.Count; a++)
                        {
                            resultData.frames[f].beams[b].support[fp].anchors[a].n *= 1000;
                            resultData.frames[f].beams[b].support[fp].anchors[a].v *= 1000;
                            resultData.frames[f].beams[b].support[fp].anchors[a].vx *= 1000;
                            resultData.frames[f].beams[b].support[fp].anchors[a].vy *= 1000;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Distributes each fixing point's tension, shear and moment onto the anchors that
        /// EvaluateAnchorsPosition created for it. Anchors are written by index, so their count
        /// must match the support type: NSYM_S uses index 0, NSYM_M uses 0 and 1, and the SYM_M
        /// case for frames other than H1/H2 uses 0 to 3. The SYM_S case and the H1/H2 SYM_M case
        /// loop over however many anchors exist. Any other support type assigns no anchor loads
        /// here.
        /// </summary>
        private static void AnchorsLoadsCalculation()
        {
            for (int f = 0; f < resultData.frames.Count; f++)
            {
                // cxn and cxp take the X of GetLeftBot and GetRightBot, and cyn and cyp the Y of
                // GetLeftBot and GetLeftTop. They are only stored on the frame; the load formulas
                // below do not read them.
                resultData.frames[f].cxn = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].zoneRect.GetLeftBot().X;
                resultData.frames[f].cxp = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].zoneRect.GetRightBot().X;
                resultData.frames[f].cyn = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].zoneRect.GetLeftBot().Y;
                resultData.frames[f].cyp = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].zoneRect.GetLeftTop().Y;

                // Read once per frame, so every fixing point of a frame shares the same frame
                // type, support type and plate data.
                FrameType type = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].frame.type;
                SupportType supportType = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].support.type;
                double plateHeight = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].support.plateHeight;
                double s2 = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].support.s2;
                double et = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].support.et;

                for (int b = 0; b < resultData.frames[f].beams.Count; b++)
                {
                    for (int fp = 0; fp < resultData.frames[f].beams[b].support.Count; fp++)
                    {
                        CalcFixingPoints fixingPoint = resultData.frames[f].beams[b].support[fp];
                        // l1 is the lever arm in n = share × tension + share × moment / (0.9 × l1
                        // / 1000). The /1000 matches how support sizes are divided by 1000 when
                        // the anchor positions are placed.
                        double l1 = 0;
                        // H1 and H2 frames always use half the plate height as l1 and never give
                        // an anchor an X shear.
                        if (type == FrameType.H2 || type == FrameType.H1)
                        {
                            switch (supportType)
                            {
                                case SupportType.NSYM_S:
                                    l1 = 0.5 * plateHeight;
                                    // Example: plateHeight 200 gives l1 100 and a divisor of 0.9 ×
                                    // 100 / 1000 = 0.09. With tension 1.5 and moment 0.18, the
                                    // single anchor gets n = 1.5 + 0.18 / 0.09 = 3.5. A
                                    // plateHeight of 0 makes the divisor 0 and n infinite or NaN,
                                    // because double division does not throw.
                                    resultData.frames[f].beams[b].support[fp].anchors[0].n = fixingPoint.tension + fixingPoint.moment / (0.9 * l1 / 1000);
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vx = 0;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vy = -1 * fixingPoint.shear;
                                    // v is the length of (vx, vy); with vx 0 it equals the
                                    // absolute shear, so vy -2 gives v 2.
                                    resultData.frames[f].beams[b].support[fp].anchors[0].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vy, 2), 0.5);
                                    break;
                                case SupportType.SYM_S:
                                    l1 = 0.5 * plateHeight;
                                    // Each anchor gets half the tension, half the moment term and
                                    // half the shear, which fits the two anchors that SYM_S
                                    // positions create.
                                    for (int i = 0; i < resultData.frames[f].beams[b].support[fp].anchors.Count; i++)
                                    {
                                        resultData.frames[f].beams[b].support[fp].anchors[i].n = 0.5 * fixingPoint.tension + 0.5 * fixingPoint.moment / (0.9 * l1 / 1000);
                                        resultData.frames[f].beams[b].support[fp].anchors[i].vx = 0;
                                        resultData.frames[f].beams[b].support[fp].anchors[i].vy = -0.5 * fixingPoint.shear;
                                        resultData.frames[f].beams[b].support[fp].anchors[i].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[i].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[i].vy, 2), 0.5);
                                    }
                                    break;
                                case SupportType.NSYM_M:
                                    l1 = 0.5 * plateHeight;
                                    // Both anchors take half the tension but the full moment term,
                                    // so the moment is not split between them as the tension is.
                                    resultData.frames[f].beams[b].support[fp].anchors[0].n = 0.5 * fixingPoint.tension + 1 * fixingPoint.moment / (0.9 * l1 / 1000);
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vx = 0;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vy = -0.5 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vy, 2), 0.5);
                                    resultData.frames[f].beams[b].support[fp].anchors[1].n = 0.5 * fixingPoint.tension + 1 * fixingPoint.moment / (0.9 * l1 / 1000);
                                    resultData.frames[f].beams[b].support[fp].anchors[1].vx = 0;
                                    resultData.frames[f].beams[b].support[fp].anchors[1].vy = -0.5 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[1].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[1].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[1].vy, 2), 0.5);
                                    break;
                                case SupportType.SYM_M:
                                    l1 = 0.5 * plateHeight;
                                    for (int i = 0; i < resultData.frames[f].beams[b].support[fp].anchors.Count; i++)
                                    {
                                        // Each of the four SYM_M anchors takes a quarter of the
                                        // tension, the moment term and the shear.
                                        resultData.frames[f].beams[b].support[fp].anchors[i].n = 0.25 * fixingPoint.tension + 0.25 * fixingPoint.moment / (0.9 * l1 / 1000);
                                        resultData.frames[f].beams[b].support[fp].anchors[i].vx = 0;
                                        resultData.frames[f].beams[b].support[fp].anchors[i].vy = -0.25 * fixingPoint.shear;
                                        resultData.frames[f].beams[b].support[fp].anchors[i].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[i].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[i].vy, 2), 0.5);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // For the other frame types, NSYM_S and SYM_S use the same formulas as
                            // H1/H2. The multi-anchor types use a longer lever arm and give the
                            // moment only to some of the anchors.
                            switch (supportType)
                            {
                                case SupportType.NSYM_S:
                                    l1 = 0.5 * plateHeight;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].n = fixingPoint.tension + fixingPoint.moment / (0.9 * l1 / 1000);
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vx = 0;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vy = -1 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vy, 2), 0.5);
                                    break;
                                case SupportType.SYM_S:
                                    l1 = 0.5 * plateHeight;
                                    for (int i = 0; i < resultData.frames[f].beams[b].support[fp].anchors.Count; i++)
                                    {
                                        resultData.frames[f].beams[b].support[fp].anchors[i].n = 0.5 * fixingPoint.tension + 0.5 * fixingPoint.moment / (0.9 * l1 / 1000);
                                        resultData.frames[f].beams[b].support[fp].anchors[i].vx = 0;
                                        resultData.frames[f].beams[b].support[fp].anchors[i].vy = -0.5 * fixingPoint.shear;
                                        resultData.frames[f].beams[b].support[fp].anchors[i].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[i].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[i].vy, 2), 0.5);
                                    }
                                    break;
                                case SupportType.NSYM_M:
                                    // l1 here reaches past the anchor spacing. Example:
                                    // plateHeight 300 and s2 200 give (300 − 200) / 2 + 200 = 250,
                                    // so the divisor is 0.9 × 250 / 1000 = 0.225. An s2 of 0 makes
                                    // the et / s2 shear terms below infinite or NaN.
                                    l1 = (plateHeight - s2) / 2 + s2;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].n = 0.5 * fixingPoint.tension + 1 * fixingPoint.moment / (0.9 * l1 / 1000);
                                    // Both anchors get the same X shear, −shear × et / s2. For
                                    // example, shear 2, et 50 and s2 200 give −0.5, and with vy −1
                                    // the resultant v is about 1.118.
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vx = -1 * fixingPoint.shear * et / s2;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vy = -0.5 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vy, 2), 0.5);
                                    // In the order EvaluateAnchorsPosition uses for these frames,
                                    // anchor 0 sits at +s2/2 and anchor 1 at −s2/2, so only anchor
                                    // 0 carries the moment term.
                                    resultData.frames[f].beams[b].support[fp].anchors[1].n = 0.5 * fixingPoint.tension;
                                    resultData.frames[f].beams[b].support[fp].anchors[1].vx = -1 * fixingPoint.shear * et / s2;
                                    resultData.frames[f].beams[b].support[fp].anchors[1].vy = -0.5 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[1].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[1].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[1].vy, 2), 0.5);
                                    break;
                                case SupportType.SYM_M:
                                    l1 = (plateHeight - s2) / 2 + s2;
                                    // In the SYM_M order for these frames, indices 0 and 2 are the
                                    // left and right anchors at +s2/2 and each takes half the
                                    // moment term. Indices 1 and 3, at −s2/2, carry only a quarter
                                    // of the tension. No anchor gets an X shear in this case.
                                    resultData.frames[f].beams[b].support[fp].anchors[0].n = 0.25 * fixingPoint.tension + 0.5 * fixingPoint.moment / (0.9 * l1 / 1000);
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vx = 0;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].vy = -0.25 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[0].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[0].vy, 2), 0.5);
                                    resultData.frames[f].beams[b].support[fp].anchors[1].n = 0.25 * fixingPoint.tension;
                                    resultData.frames[f].beams[b].support[fp].anchors[1].vx = 0;
                                    resultData.frames[f].beams[b].support[fp].anchors[1].vy = -0.25 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[1].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[1].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[1].vy, 2), 0.5);
                                    resultData.frames[f].beams[b].support[fp].anchors[2].n = 0.25 * fixingPoint.tension + 0.5 * fixingPoint.moment / (0.9 * l1 / 1000);
                                    resultData.frames[f].beams[b].support[fp].anchors[2].vx = 0;
                                    resultData.frames[f].beams[b].support[fp].anchors[2].vy = -0.25 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[2].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[2].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[2].vy, 2), 0.5);
                                    resultData.frames[f].beams[b].support[fp].anchors[3].n = 0.25 * fixingPoint.tension;
                                    resultData.frames[f].beams[b].support[fp].anchors[3].vx = 0;
                                    resultData.frames[f].beams[b].support[fp].anchors[3].vy = -0.25 * fixingPoint.shear;
                                    resultData.frames[f].beams[b].support[fp].anchors[3].v = Math.Pow(Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[3].vx, 2) + Math.Pow(resultData.frames[f].beams[b].support[fp].anchors[3].vy, 2), 0.5);
                                    break;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Derives each fixing point's design loads from its loadsArea and its zone's data. Tension
        /// comes from wind pressure and gammaQ, shear from frame plus panel self weight and gammaG,
        /// and the moment from those weights times their eccentricities. It needs the loadsArea
        /// that EvaluateLoadsArea fills in, so it must run after EvaluationInterestingAreas.
        /// </summary>
        private static void FixingPointsLoadsCalculation()
        {
            for (int f = 0; f < resultData.frames.Count; f++)
            {
                for (int b = 0; b < resultData.frames[f].beams.Count; b++)
                {
                    for (int fp = 0; fp < resultData.frames[f].beams[b].support.Count; fp++)
                    {
                        // Dades rellevants per les fórmules calculades
                        Project.Frame frame = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].frame;
                        // These zone values are the same for every fixing point of a frame, so the
                        // frameWeight stored on the frame is recomputed for each point but always
                        // comes out the same.
                        double zoneWidth = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].zoneRect.GetWidth();
                        double zoneHeight = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].zoneRect.GetHeight();
                        double zoneArea = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].zoneRect.GetArea();
                        double panelWeight = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].panel.weight;
                        double windPressure = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].windPressure;
                        double loadsArea = resultData.frames[f].beams[b].support[fp].loadsArea;
                        double gammaG = projectData.safetyFactors.gammaG;
                        double gammaQ = projectData.safetyFactors.gammaQ;
                        double ef = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].frame.ef;
                        double eccentricity = projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].panel.eccentricity;

                        //frameWeight(kN/m2)
                        double numerator = 1;
                        // frameWeight is total beam weight divided by zone area. Example: H1 with
                        // n2 3, zone width 4, gpm1 0.05 and zone area 8 gives a numerator of 3 × 4
                        // × 0.05 = 0.6 and a frameWeight of 0.075. A frame type other than H1, H2,
                        // V1 or V2 keeps the numerator at 1.
                        if (frame.type == FrameType.H2 || frame.type == FrameType.V2)
                        {
                            numerator = frame.n2 * zoneWidth * frame.gpm1 + frame.n1 * zoneHeight * frame.gpm2;
                        }
                        else if (frame.type == FrameType.H1)
                        {
                            numerator = frame.n2 * zoneWidth * frame.gpm1;
                        }
                        else if (frame.type == FrameType.V1)
                        {
                            numerator = frame.n1 * zoneHeight * frame.gpm2;
                        }
                        // A zero zone area gives an infinite or NaN frameWeight rather than an
                        // exception.
                        resultData.frames[f].frameWeight = numerator / zoneArea;

                        //Tensió (kN)
                        resultData.frames[f].beams[b].support[fp].tension = loadsArea * windPressure * gammaQ;
                        // Example: loadsArea 4, frameWeight 0.075, panelWeight 0.125 and gammaG
                        // 1.35 give a shear of 4 × 0.2 × 1.35 = 1.08.
                        resultData.frames[f].beams[b].support[fp].shear = loadsArea * (resultData.frames[f].frameWeight * gammaG + panelWeight * gammaG);
                        // The moment adds frame weight at lever ef and panel weight at lever
                        // eccentricity, both divided by 1000. Example: loadsArea 4, gammaG 1.35,
                        // frameWeight 0.075 with ef 100, and panelWeight 0.125 with eccentricity
                        // 200 give 0.0405 + 0.135 = 0.1755.
                        resultData.frames[f].beams[b].support[fp].moment = loadsArea * resultData.frames[f].frameWeight * gammaG * (ef / 1000) + loadsArea * panelWeight * gammaG * (eccentricity / 1000);
                        // Unverified anchorage nominal tension
                        if (projectData.projectArea.columnList[resultData.frames[f].GetColumnNumber()].zoneList[resultData.frames[f].GetZoneNumber()].support.n_support > 3)
                        {
                            // StartEvaluation later overwrites this n3 using the beam's actual
                            // fixing point count instead of n_support.
                            resultData.frames[f].beams[b].n3 = projectData.maxDesignTensionValue.n3_over;
                        }
                        else 
                        {
                            resultData.frames[f].beams[b].n3 = projectData.maxDesignTensionValue.n3_3;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calcula les àrees d'interès de l'obra (cada àrea amb les seves bigues i els seus punts de fixació)
        /// </summary>
        private static void EvaluationInterestingAreas()
        {
            // Frames are cleared so that each call rebuilds them. The helpers below always address
            // frames[frames.Count − 1], which is why each runs right after its frame is added and
            // before the next frame is added.
            resultData.frames.Clear();
            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                for (int j = 0; j < projectData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    // Null zones get no frame, so frame indices do not line up with zone indices.
                    // Each CalcFrame is built with i and j for that reason, and the load methods
                    // reach the zone again through GetColumnNumber and GetZoneNumber.
                    if (!projectData.projectArea.columnList[i].zoneList[j].isNull)
                    {
                        // S'han de trobar totes les posicions de les bigues i els punts de fixació d'aquesta frame (Area d'interès) i guardar al resultData
                        resultData.frames.Add(new CalcFrame(i, j, projectData.projectArea.columnList[i].zoneList[j].support.hasLeverArm));

                        // Calcular la posició de les traves
                        EvaluateBeamsPosition(i, j);

                        // The order within each beam is fixed: fixing points come first, because
                        // EvaluateLoadsArea and EvaluateAnchorsPosition read their positions.
                        for (int z = 0; z < resultData.frames[resultData.frames.Count - 1].beams.Count; z++)
                        {
                            // Calcular la posició dels punts de fixació
                            EvaluateFixingPointsPosition(i, j, z, projectData.projectArea.columnList[i].zoneList[j].frame.type, projectData.projectArea.columnList[i].zoneList[j].zoneRect.getCentroid());

                            // Calcular l'àrea de càrrega de cada punt de fixació
                            EvaluateLoadsArea(i, j, z, projectData.projectArea.columnList[i].zoneList[j].frame.type);

                            // Calcular posicions dels ancoratges de cada punt de fixació
                            EvaluateAnchorsPosition(i, j, z, projectData.projectArea.columnList[i].zoneList[j].frame.type, projectData.projectArea.columnList[i].zoneList[j].support.type);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places anchors around each fixing point of beam k in the last frame, offset from its
        /// position by support sizes divided by 1000. The local named plateHeight holds support.et
        /// and dp holds s1. H1/H2 frames shift NSYM anchors up in Y, and other frames shift them
        /// left in X. AnchorsLoadsCalculation writes loads by index, so it depends on the order in
        /// which anchors are added here.
        /// </summary>
        private static void EvaluateAnchorsPosition(int i, int j, int k, FrameType frameType, SupportType supportType)
        {
            double x = 0, y = 0;
            for (int m = 0; m < resultData.frames[resultData.frames.Count - 1].beams[k].support.Count; m++)
            {
                CalcFixingPoints fixingPoints = resultData.frames[resultData.frames.Count - 1].beams[k].support[m];
                double plateHeight = projectData.projectArea.columnList[i].zoneList[j].support.et;
                double dp = projectData.projectArea.columnList[i].zoneList[j].support.s1;
                double s2 = projectData.projectArea.columnList[i].zoneList[j].support.s2;
                if (frameType == FrameType.H2 || frameType == FrameType.H1)
                {
                    switch (supportType)
                    {
                        case SupportType.NSYM_S:
                            x = fixingPoints.position.X;
                            y = fixingPoints.position.Y + plateHeight / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            break;
                        // Two anchors symmetric about the fixing point at ±s2/2 in Y; for example,
                        // s2 120 puts them 0.06 above and 0.06 below.
                        case SupportType.SYM_S:
                            x = fixingPoints.position.X;
                            y = fixingPoints.position.Y + s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X;
                            y = fixingPoints.position.Y - s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            break;
                        // Two anchors side by side at ±s1/2 in X, both raised by et / 1000.
                        case SupportType.NSYM_M:
                            x = fixingPoints.position.X - dp / 2 / 1000;
                            y = fixingPoints.position.Y + plateHeight / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X + dp / 2 / 1000;
                            y = fixingPoints.position.Y + plateHeight / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            break;
                        // Adds upper left, upper right, lower left and lower right, each at ±s1/2
                        // in X and ±s2/2 in Y.
                        case SupportType.SYM_M:
                            x = fixingPoints.position.X - dp / 2 / 1000;
                            y = fixingPoints.position.Y + s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X + dp / 2 / 1000;
                            y = fixingPoints.position.Y + s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X - dp / 2 / 1000;
                            y = fixingPoints.position.Y - s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X + dp / 2 / 1000;
                            y = fixingPoints.position.Y - s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            break;
                        // Other support types add no anchors, so AnchorsLoadsCalculation has
                        // nothing to write for them.
                        default:
                            break;
                    }
                }
                else
                {
                    switch (supportType)
                    {
                        // A single anchor shifted left by et / 1000 at the fixing point's Y.
                        case SupportType.NSYM_S:
                            x = fixingPoints.position.X - plateHeight / 1000;
                            y = fixingPoints.position.Y;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            break;
                        // Two anchors at ±s1/2 in X at the same Y.
                        case SupportType.SYM_S:
                            x = fixingPoints.position.X - dp / 2 / 1000;
                            y = fixingPoints.position.Y;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X + dp / 2 / 1000;
                            y = fixingPoints.position.Y;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            break;
                        // Both anchors sit at X − et/1000, the first at +s2/2 and the second at
                        // −s2/2; AnchorsLoadsCalculation gives the moment term only to the first.
                        case SupportType.NSYM_M:
                            x = fixingPoints.position.X - plateHeight / 1000;
                            y = fixingPoints.position.Y + s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X - plateHeight / 1000;
                            y = fixingPoints.position.Y - s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            break;
                        // The order differs from the H1/H2 case: left upper, left lower, right
                        // upper, right lower. AnchorsLoadsCalculation therefore puts the moment
                        // term on indices 0 and 2.
                        case SupportType.SYM_M:
                            x = fixingPoints.position.X - dp / 2 / 1000;
                            y = fixingPoints.position.Y + s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X - dp / 2 / 1000;
                            y = fixingPoints.position.Y - s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X + dp / 2 / 1000;
                            y = fixingPoints.position.Y + s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            x = fixingPoints.position.X + dp / 2 / 1000;
                            y = fixingPoints.position.Y - s2 / 2 / 1000;
                            resultData.frames[resultData.frames.Count - 1].beams[k].support[m].anchors.Add(new CalcAnchor(new Point(x, y)));
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Computes each fixing point's tributary rectangle on beam k of the last frame and stores
        /// its area times the factor hf. Along the beam, the first and last points reach the zone
        /// edge and inner points reach ss / 2 towards their neighbours. Across beams, the first and
        /// last beams reach the zone edge and inner beams reach half the beam spacing. The loop
        /// indexes support up to n_support − 1, so the beam must hold at least that many fixing
        /// points.
        /// </summary>
        private static void EvaluateLoadsArea(int i, int j, int k, FrameType frameType)
        {
            double cxp, cxn, cyp, cyn;
            double points = projectData.projectArea.columnList[i].zoneList[j].support.n_support;
            CalcBeam beam = resultData.frames[resultData.frames.Count - 1].beams[k];
            for (int index = 0; index < points; index++)
            {
                if (frameType == FrameType.H2 || frameType == FrameType.H1)
                {
                    // For H frames, beam 0 is the topmost because EvaluateBeamsPosition steps
                    // downward, so it reaches the zone top. A single beam is both first and last
                    // and spans the whole zone height.
                    if (k == 0)
                    {
                        cyp = projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().Y + projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetHeight();
                    }
                    else
                    {
                        // Inner beams reach s2 / 2 above and below their Y, halfway to the
                        // neighbouring beams that EvaluateBeamsPosition spaces s2 apart.
                        cyp = resultData.frames[resultData.frames.Count - 1].beams[k].support[index].position.Y + projectData.projectArea.columnList[i].zoneList[j].frame.s2 / 2;
                    }
                    if (k == resultData.frames[resultData.frames.Count - 1].beams.Count - 1)
                    {
                        cyn = projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().Y;
                    }
                    else
                    {
                        cyn = resultData.frames[resultData.frames.Count - 1].beams[k].support[index].position.Y - projectData.projectArea.columnList[i].zoneList[j].frame.s2 / 2;
                    }
                    // Fixing points on H beams run left to right, so index 0 reaches the zone's
                    // left edge and the last index its right edge.
                    if (index == 0)
                    {
                        cxn = projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().X;
                    }
                    else
                    {
                        cxn = resultData.frames[resultData.frames.Count - 1].beams[k].support[index].position.X - projectData.projectArea.columnList[i].zoneList[j].support.ss / 2;
                    }
                    if (index == resultData.frames[resultData.frames.Count - 1].beams[k].support.Count - 1)
                    {
                        cxp = projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().X + projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetWidth();
                    }
                    else
                    {
                        cxp = resultData.frames[resultData.frames.Count - 1].beams[k].support[index].position.X + projectData.projectArea.columnList[i].zoneList[j].support.ss / 2;
                    }
                }
                else
                {
                    // For other frames, fixing points run top to bottom and beams left to right,
                    // so index and k swap roles compared with the H branch.
                    if (index == 0)
                    {
                        cyp = projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().Y + projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetHeight();
                    }
                    else
                    {
                        cyp = resultData.frames[resultData.frames.Count - 1].beams[k].support[index].position.Y + projectData.projectArea.columnList[i].zoneList[j].support.ss / 2;
                    }
                    if (index == resultData.frames[resultData.frames.Count - 1].beams[k].support.Count - 1)
                    {
                        cyn = projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().Y;
                    }
                    else
                    {
                        cyn = resultData.frames[resultData.frames.Count - 1].beams[k].support[index].position.Y - projectData.projectArea.columnList[i].zoneList[j].support.ss / 2;
                    }
                    if (k == 0)
                    {
                        cxn = projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().X;
                    }
                    else
                    {
                        cxn = resultData.frames[resultData.frames.Count - 1].beams[k].support[index].position.X - projectData.projectArea.columnList[i].zoneList[j].frame.s1 / 2;
                    }
                    if (k == resultData.frames[resultData.frames.Count - 1].beams.Count - 1)
                    {
                        cxp = projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().X + projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetWidth();
                    }
                    else
                    {
                        cxp = resultData.frames[resultData.frames.Count - 1].beams[k].support[index].position.X + projectData.projectArea.columnList[i].zoneList[j].frame.s1 / 2;
                    }
                }
                // Factor choice: end points get 1.0; inner points get 1.25 when there are exactly
                // 3 points and 1.2 otherwise. Example with 5 points: indices 0 and 4 get 1.0, and
                // indices 1 to 3 get 1.2.
                hf = 1.2;

                if (index == 0 || index == points - 1)
                {
                    hf = 1.0;
                }
                else if (points == 3)
                {
                    hf = 1.25;
                }

                // Example: an H zone from (0,0), width 6, height 2, with one beam, ss 2 and points
                // at X 1, 3 and 5. Each point is 2 wide and 2 high, giving areas of 4, 5 (2 × 2 ×
                // 1.25) and 4.
                resultData.frames[resultData.frames.Count - 1].beams[k].support[index].loadsArea = (cxp - cxn) * (cyp - cyn) * hf;
            }
        }

        /// <summary>
        /// Rebuilds nullZoneList with the column and zone index pair of every zone marked isNull,
        /// scanning columns and zones in index order.
        /// </summary>
        private static void CheckNullZone()
        {
            resultData.nullZoneList.Clear();
            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                for (int j = 0; j < projectData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    if (projectData.projectArea.columnList[i].zoneList[j].isNull)
                    {
                        resultData.nullZoneList.Add(new NullZone(i, j));
                    }
                }
            }
        }

        /// <summary>
        /// Kept out of EvaluateMacro, so that evaluating a project with its origin at (0,0) never
        /// loads the WPF assembly of the message box (the evaluation runs without a window).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowInvalidReferenceSystem()
        {
            // The message shows the X and Y of the macro rectangle's starting point.
            MessageBox.Show("Invalid reference system: " + projectData.projectArea.macroRect.GetStartingPoint().X + " " + projectData.projectArea.macroRect.GetStartingPoint().Y);
        }

        /// <summary>
        /// Returns true only when the macro rectangle starts exactly at (0,0). The double
        /// comparison is exact, so a start at (0.0001, 0) fails and shows the message.
        /// </summary>
        private static bool EvaluateMacro()
        {
            if (projectData.projectArea.macroRect.GetStartingPoint().X == 0 && projectData.projectArea.macroRect.GetStartingPoint().Y == 0)
            {
                return true;
            }
            else
            {
                ShowInvalidReferenceSystem();
                return false;
            }
        }

        /// <summary>
        /// Esborrar la llista d'objectes Edges de cada zona.
        /// </summary>
        private static void ClearEdgesList()
        {
            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                for (int j = 0; j < projectData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    // Null zones are cleared too, although neither edge method adds edges to them.
                    projectData.projectArea.columnList[i].zoneList[j].edgeList.Clear();
                }
            }
        }

        /// <summary>
        /// Marks the outer sides of the grid as BORDER edges on non-null zones. Column 0 gets LEFT
        /// and the last column gets RIGHT; in every column the last zone gets TOP and zone 0 gets
        /// BOTTOM. With a single column each zone gets both LEFT and RIGHT, and a column with one
        /// zone gives it both TOP and BOTTOM. The method indexes [0] and [Count − 1], so it needs
        /// at least one column and one zone in each column.
        /// </summary>
        private static void EvaluateBorderEdges()
        {
            // Arista esquerre
            for (int j = 0; j < projectData.projectArea.columnList[0].zoneList.Count; j++)
            {
                if (!projectData.projectArea.columnList[0].zoneList[j].isNull)
                {
                    projectData.projectArea.columnList[0].zoneList[j].edgeList.Add(new Edge(BorderSide.LEFT, BorderType.BORDER));
                }
            }
            // Arista dreta
            for (int j = 0; j < projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList.Count; j++)
            {
                if (!projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[j].isNull)
                {
                    projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[j].edgeList.Add(new Edge(BorderSide.RIGHT, BorderType.BORDER));
                }
            }
            // Arista superior i inferior per totes les columnes
            for (int j = 0; j < projectData.projectArea.columnList.Count; j++)
            {
                // Only the outermost zones of each column get TOP or BOTTOM here; sides that face
                // null zones are added by EvaluateZoneEdges.
                if (!projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].isNull)
                {
                    projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].edgeList.Add(new Edge(BorderSide.TOP, BorderType.BORDER));
                }
                if (!projectData.projectArea.columnList[j].zoneList[0].isNull)
                {
                    projectData.projectArea.columnList[j].zoneList[0].edgeList.Add(new Edge(BorderSide.BOTTOM, BorderType.BORDER));
                }
            }
        }

        /// <summary>
        /// For each null zone, gives its non-null neighbours a NULLZONE edge on the side that faces
        /// it. The zone above gets BOTTOM, the zone below gets TOP, and overlapping zones in the
        /// adjacent columns get RIGHT (left column) or LEFT (right column). Neighbours above and
        /// below are found by zone index in the same column, while side neighbours are matched by Y
        /// range through CheckZoneSide.
        /// </summary>
        private static void EvaluateZoneEdges()
        {
            //Per cada zona inactiva:
            for (int i = 0; i < resultData.nullZoneList.Count; i++)
            {
                //Arista superior de la zona activa inferior
                //Arista inferior de la zona activa superior
                //Aristas dreta/esquerra de les zones activas pr'oximes
                int newX = resultData.nullZoneList[i].colNumber;
                int newY = resultData.nullZoneList[i].zoneNumber;
                //Primer cas: zona superior
                if (newY + 1 < projectData.projectArea.columnList[resultData.nullZoneList[i].colNumber].zoneList.Count)
                {
                    // The index bounds keep the top and bottom zones of a column from looking past
                    // the list. Each zone has only one neighbour directly above and one directly
                    // below, so no duplicate check is needed here.
                    if (!projectData.projectArea.columnList[resultData.nullZoneList[i].colNumber].zoneList[newY + 1].isNull)
                    {
                        projectData.projectArea.columnList[resultData.nullZoneList[i].colNumber].zoneList[newY + 1].edgeList.Add(new Edge(BorderSide.BOTTOM, BorderType.NULLZONE));
                    }
                }
                //Segon cas: zona inferior
                if (newY - 1 >= 0)
                {
                    if (!projectData.projectArea.columnList[resultData.nullZoneList[i].colNumber].zoneList[newY - 1].isNull)
                    {
                        projectData.projectArea.columnList[resultData.nullZoneList[i].colNumber].zoneList[newY - 1].edgeList.Add(new Edge(BorderSide.TOP, BorderType.NULLZONE));
                    }

                }
                //Tercer cas: zona a l’esquerra
                if (newX - 1 >= 0)
                {
                    // A zone in the side column can face several null zones, so CheckEdgeList
                    // stops it from being given a second RIGHT edge.
                    for (int j = 0; j < projectData.projectArea.columnList[newX - 1].zoneList.Count; j++)
                    {
                        if (!projectData.projectArea.columnList[newX - 1].zoneList[j].isNull && CheckZoneSide(projectData.projectArea.columnList[newX - 1].zoneList[j], projectData.projectArea.columnList[resultData.nullZoneList[i].colNumber].zoneList[resultData.nullZoneList[i].zoneNumber]) && CheckEdgeList(projectData.projectArea.columnList[newX - 1].zoneList[j], new Edge(BorderSide.RIGHT, BorderType.NULLZONE)))
                        {
                            projectData.projectArea.columnList[newX - 1].zoneList[j].edgeList.Add(new Edge(BorderSide.RIGHT, BorderType.NULLZONE));
                        }
                    }
                }
                //Quart cas: zona a la dreta
                if (newX + 1 < projectData.projectArea.columnList.Count)
                {
                    // Same as the left side, but the zones in the right column receive a LEFT
                    // edge, deduplicated the same way.
                    for (int j = 0; j < projectData.projectArea.columnList[newX + 1].zoneList.Count; j++)
                    {
                        if (!projectData.projectArea.columnList[newX + 1].zoneList[j].isNull && projectData.projectArea.columnList[newX + 1].zoneList.Count > j && CheckZoneSide(projectData.projectArea.columnList[newX + 1].zoneList[j], projectData.projectArea.columnList[resultData.nullZoneList[i].colNumber].zoneList[resultData.nullZoneList[i].zoneNumber]) && CheckEdgeList(projectData.projectArea.columnList[newX + 1].zoneList[j], new Edge(BorderSide.LEFT, BorderType.NULLZONE)))
                        {
                            projectData.projectArea.columnList[newX + 1].zoneList[j].edgeList.Add(new Edge(BorderSide.LEFT, BorderType.NULLZONE));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when no element of the zone's edgeList Equals the given edge, meaning the
        /// edge may be added. Whether a repeat is caught therefore depends on how Edge defines
        /// Equals.
        /// </summary>
        private static bool CheckEdgeList(Zone zone, Edge edge)
        {
            for (int i = 0; i < zone.edgeList.Count; i++)
            {
                if (zone.edgeList[i].Equals(edge))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the Y ranges of zone1 and nullZone overlap. The tests mix strict and inclusive
        /// bounds, so touching ranges are not treated alike. With nullZone 0–2, a zone1 of 2–4
        /// returns true through the first test (2 &gt; 0 and 2 ≤ 2), while a zone1 of −2–0 fails
        /// all three tests.
        /// </summary>
        private static bool CheckZoneSide(Zone zone1, Zone nullZone)
        {
            //Si la y inicial de la zona a comprobar està dins de rang
            if (zone1.zoneRect.GetStartingPoint().Y > nullZone.zoneRect.GetStartingPoint().Y && zone1.zoneRect.GetStartingPoint().Y <= nullZone.zoneRect.GetStartingPoint().Y + nullZone.zoneRect.GetHeight())
            {
                return true;
            }
            //Si la y final de la zona a comprobar està dins de rang
            else if (zone1.zoneRect.GetStartingPoint().Y + zone1.zoneRect.GetHeight() > nullZone.zoneRect.GetStartingPoint().Y && zone1.zoneRect.GetStartingPoint().Y + zone1.zoneRect.GetHeight() <= nullZone.zoneRect.GetStartingPoint().Y + nullZone.zoneRect.GetHeight())
            {
                // Catches zone1's top edge falling inside the null zone; for example, zone1 1–3
                // against nullZone 2–5 passes because 3 > 2 and 3 ≤ 5.
                return true;
            }
            else if (nullZone.zoneRect.GetStartingPoint().Y >= zone1.zoneRect.GetStartingPoint().Y && nullZone.zoneRect.GetStartingPoint().Y < zone1.zoneRect.GetStartingPoint().Y + zone1.zoneRect.GetHeight())
            {
                // Covers zone1 enclosing the null zone, such as zone1 0–6 against nullZone 2–4,
                // where neither end of zone1 lies inside the null range.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears and refills the beams of the last frame, centred on the zone centroid. H1/H2
        /// frames place n2 beams spaced s2 in Y from top to bottom, and other types place n1 beams
        /// spaced s1 in X from left to right. n is a double, so (n − 1) / 2 is not truncated: n 2
        /// with s 0.5 starts 0.25 from the centroid.
        /// </summary>
        private static void EvaluateBeamsPosition(int i, int j)
        {
            resultData.frames[resultData.frames.Count - 1].beams.Clear();

            Point centroid = projectData.projectArea.columnList[i].zoneList[j].zoneRect.getCentroid();

            double s;
            double n;

            if (projectData.projectArea.columnList[i].zoneList[j].frame.type == FrameType.H1 || projectData.projectArea.columnList[i].zoneList[j].frame.type == FrameType.H2)
            {
                s = projectData.projectArea.columnList[i].zoneList[j].frame.s2;
                n = projectData.projectArea.columnList[i].zoneList[j].frame.n2;

                // Example: n 3, s 0.5 and centroid Y 2 give beams at 2.5, 2.0 and 1.5. The first
                // beam is always added, so an n of 0 or 1 still yields one beam; for n 0 in this
                // branch it sits at the centroid minus s/2.
                resultData.frames[resultData.frames.Count - 1].beams.Add(new CalcBeam(centroid.Y + s * ((n - 1) / 2)));
                for (int k = 0; k < n - 1; k++)
                {
                    // Each beam is placed relative to the one before it, so beams[k] must already
                    // exist; k starts at 0 and the new beam becomes index k + 1.
                    resultData.frames[resultData.frames.Count - 1].beams.Add(new CalcBeam(resultData.frames[resultData.frames.Count - 1].beams[k].beamPosition - s));
                }
            }
            else
            {
                s = projectData.projectArea.columnList[i].zoneList[j].frame.s1;
                n = projectData.projectArea.columnList[i].zoneList[j].frame.n1;

                // For other frame types, the first beam is the leftmost; each following one is
                // placed s1 further right.
                resultData.frames[resultData.frames.Count - 1].beams.Add(new CalcBeam(centroid.X - s * ((n - 1) / 2)));
                for (int k = 0; k < n - 1; k++)
                {
                    resultData.frames[resultData.frames.Count - 1].beams.Add(new CalcBeam(resultData.frames[resultData.frames.Count - 1].beams[k].beamPosition + s));
                }
            }
        }
        
        /// <summary>
        /// Adds n_support fixing points to beam z of the last frame, spaced ss apart and centred on
        /// the zone centroid along the beam. For H1/H2 frames they run left to right in X;
        /// otherwise they run top to bottom in Y. The other coordinate is the beam position. Each
        /// point is created with the support's plateWidth and plateHeight, and an n_support of 0
        /// adds none.
        /// </summary>
        private static void EvaluateFixingPointsPosition(int i, int j, int z, FrameType type, Point centroid)
        {
            double ss = projectData.projectArea.columnList[i].zoneList[j].support.ss;
            double n_support = projectData.projectArea.columnList[i].zoneList[j].support.n_support;
            double position = 0;
            double position_z = 0;

            if (type == FrameType.H2 || type == FrameType.H1)
            {
                position = resultData.frames[resultData.frames.Count - 1].beams[z].beamPosition;
                for (int a = 0; a < n_support; a++)
                {
                    if (a == 0)
                    {
                        // Example: n_support 3, ss 2 and centroid X 3 give points at 1, 3 and 5.
                        // n_support is a double, so even counts are centred too: 2 points give X 2
                        // and 4.
                        position_z = centroid.X - ss * ((n_support - 1) / 2);
                    }
                    else
                    {
                        // Each point is offset by ss from the one the previous iteration added.
                        position_z = resultData.frames[resultData.frames.Count - 1].beams[z].support[a - 1].position.X + ss;
                    }
                    resultData.frames[resultData.frames.Count - 1].beams[z].support.Add(new CalcFixingPoints(new Point(position_z, position), projectData.projectArea.columnList[i].zoneList[j].support.plateWidth, projectData.projectArea.columnList[i].zoneList[j].support.plateHeight));
                }
            }
            else
            {
                position_z = resultData.frames[resultData.frames.Count - 1].beams[z].beamPosition;
                for (int a = 0; a < n_support; a++)
                {
                    if (a == 0)
                    {
                        // Starts at the top, centroid Y + ss × (n_support − 1) / 2, and then steps
                        // down by ss.
                        position = centroid.Y + ss * ((n_support - 1) / 2);
                    }
                    else
                    {
                        position = resultData.frames[resultData.frames.Count - 1].beams[z].support[a - 1].position.Y - ss;
                    }
                    resultData.frames[resultData.frames.Count - 1].beams[z].support.Add(new CalcFixingPoints(new Point(position_z, position), projectData.projectArea.columnList[i].zoneList[j].support.plateWidth, projectData.projectArea.columnList[i].zoneList[j].support.plateHeight));
                }
            }


        }




    }
}
