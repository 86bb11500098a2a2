/*
 * Runs anchor checks on the frames, beams, supports and anchors held in resultData, reading zone
 * and material data from projectData and resistances from anchorData, and records per-support and
 * overall worst ratios. StartCalc picks the concrete path when the material id is negative:
 * single-anchor tension, grouped cone checks, shear for "zalneria", multiple-use, then Combined.
 * Otherwise it takes the non-concrete path: grouping, alphaRed, group ratios, multiple-use, then
 * NoConcreteCombined. Both paths group anchors whose per-anchor rectangles overlap, using
 * CreateAnchorAreas and CreateAnchorGroups. Frame bending and deflection checks share public
 * scalar fields that must be filled in a fixed order for each zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERIA.Project;

namespace ZALNERIA.Calculate
{
    /// <summary>
    /// Every step writes its ratios into resultData and later steps read them, so the order of
    /// calls inside each path matters.
    /// </summary>
    public class Calculate
    {
        #region constructor

        /// <summary>
        /// Only projectData and resultData are created here; anchorData stays unset until a caller
        /// assigns it, and every check reads it.
        /// </summary>
        public Calculate()
        {
            projectData = new CalcProjectData();
            resultData = new ResultData();
        }

        #endregion

        #region calculationLevel

        /// <summary>
        /// Returns 1 when the worst ratios pass, 0 when they exceed the limits, and 2 when the
        /// non-concrete grouping rejects a group. lengthScale is set before either path runs
        /// because CreateAnchorAreas divides its reference distances by it; for "zalneria" a ccrn
        /// of 150 becomes 0.15.
        /// </summary>
        public int StartCalc(string prog)
        {
            int res = 0;
            lengthScale = prog.Equals("zalneria") ? 1000 : 1;

            // A negative material id selects the concrete checks; zero or above selects the
            // non-concrete checks with alphaRed and joint types.
            if (projectData.material.materialID < 0)
            {
                res = StartConcreteCalc(prog);

            }
            else
            {
                res = StartNoConcreteCalc(prog);
            }

            // Frame checks and the per-zone worst fixing point are only produced for "zalneria".
            if(prog.Equals("zalneria"))
            {
                // FrameVerification runs when at least one of the two flags is on, and then
                // decides for itself which records to build.
                if (projectData.frameBendingResistanceVerification || projectData.frameElasticDeflectionVerification)
                {
                    this.FrameVerification();
                }

                // This runs after the path's combined step because it reads each support's
                // maxCombined.
                SetMostStressedFixingPointForEachZone();
                
            }


            return res;
        }

        /// <summary>
        /// For each frame, scans every support of every beam and keeps the beam and fixing point
        /// with the largest maxCombined. The comparison is strict and starts at 0, so ties keep the
        /// first support found. A frame whose values are all zero or below keeps whatever winning
        /// indices it already had. E.g. supports at 0.4, 0.7 and 0.7 pick the first 0.7.
        /// </summary>
        private void SetMostStressedFixingPointForEachZone()
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                double maxCombined = 0.0;
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        if (resultData.frames[i].beams[j].support[k].maxCombined > maxCombined)
                        {
                            maxCombined = resultData.frames[i].beams[j].support[k].maxCombined;
                            resultData.frames[i].winningBeamIndex = j;
                            resultData.frames[i].winnigFixingPointIndex = k;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Combined reads the ratios that ConcreteCalc has just stored, so these two calls cannot
        /// swap.
        /// </summary>
        public int StartConcreteCalc(string prog)
        {
            ConcreteCalc(prog);
            return Combined();
        }
        
        /// <summary>
        /// Returns 2 when NoConcreteCalc rejects a group, before any combined ratio is taken;
        /// otherwise returns the 0 or 1 from NoConcreteCombined.
        /// </summary>
        public int StartNoConcreteCalc(string prog)
        {
            if(!NoConcreteCalc(prog)) { return 2; }
            else
            {
                return NoConcreteCombined();
            }
        }

        #endregion

        #region reusable

        // This function converts cm data to m data
        private ZALNERIA.Project.Base CmToM(ZALNERIA.Project.Base projectData)
        {
            // Scales the starting point, width and height of each rectangle in place and returns
            // the same object. The parameter hides the projectData field, so only the object
            // passed in changes.
            projectData.projectArea.macroRect.UpdateRectangle(new ZALNERIA.Project.Point(projectData.projectArea.macroRect.GetStartingPoint().X / 100, projectData.projectArea.macroRect.GetStartingPoint().Y / 100), (projectData.projectArea.macroRect.GetWidth()) / 100, (projectData.projectArea.macroRect.GetHeight()) / 100);

            // Each column rectangle is scaled, and then the zone rectangles inside that column, in
            // the same way as the macro rectangle.
            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                projectData.projectArea.columnList[i].columnRect.UpdateRectangle(new ZALNERIA.Project.Point(projectData.projectArea.columnList[i].columnRect.GetStartingPoint().X / 100, projectData.projectArea.columnList[i].columnRect.GetStartingPoint().Y / 100), (projectData.projectArea.columnList[i].columnRect.GetWidth()) / 100, (projectData.projectArea.columnList[i].columnRect.GetHeight()) / 100);

                for (int j = 0; j < projectData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    projectData.projectArea.columnList[i].zoneList[j].zoneRect.UpdateRectangle(new ZALNERIA.Project.Point((projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().X) / 100, (projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().Y) / 100), (projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetWidth()) / 100, (projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetHeight()) / 100);


                }
            }

            return projectData;
        }

        /// <summary>
        /// Works in two passes. The first pass fills, for each support, its worst tension ratio
        /// maxN (cone, steel or pullout) and its worst shear ratio maxV (edge or steel). It also
        /// sets their sum maxCombined and the index that produced each maximum. The second pass
        /// finds the single worst support across all frames. The maxBeta fields and maxCombined
        /// change only when a larger value appears, so they start from whatever the support already
        /// held.
        /// </summary>
        private int Combined()
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        // Cone groups come from GroupAnchorTensionVerifications; a strictly larger
                        // betanccone moves maxCconeIndex to that group's index z.
                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups.Count; z++)
                        {
                            if (resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].betanccone > resultData.frames[i].beams[j].support[k].maxBetaccone)
                            {
                                resultData.frames[i].beams[j].support[k].maxBetaccone = resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].betanccone;
                                resultData.frames[i].beams[j].support[k].maxCconeIndex = z;
                            }
                        }

                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups.Count; z++)
                        {
                            // Each edge group can hold up to three border results (bottom, left,
                            // right). The worst one records both its group z and its position a.
                            for (int a = 0; a < resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].edgeGroup.Count; a++)
                            {
                                if (resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].edgeGroup[a].betasedge > resultData.frames[i].beams[j].support[k].maxBetaccedge)
                                {
                                    resultData.frames[i].beams[j].support[k].maxBetaccedge = resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].edgeGroup[a].betasedge;
                                    resultData.frames[i].beams[j].support[k].maxCcEdgeIndex = z;
                                    resultData.frames[i].beams[j].support[k].maxEdgeGroupIndex = a;
                                }
                            }
                        }

                        // Tension steel, pullout and shear steel ratios are per anchor, so these
                        // indices are anchor indices, unlike the group indices above.
                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].anchors.Count; z++)
                        {
                            if (resultData.frames[i].beams[j].support[k].anchors[z].betansteel > resultData.frames[i].beams[j].support[k].maxBetaNSteel)
                            {
                                resultData.frames[i].beams[j].support[k].maxBetaNSteel = resultData.frames[i].beams[j].support[k].anchors[z].betansteel;
                                resultData.frames[i].beams[j].support[k].maxNSteelIndex = z;
                            }
                            if (resultData.frames[i].beams[j].support[k].anchors[z].betanpullout > resultData.frames[i].beams[j].support[k].maxBetaPullout)
                            {
                                resultData.frames[i].beams[j].support[k].maxBetaPullout = resultData.frames[i].beams[j].support[k].anchors[z].betanpullout;
                                resultData.frames[i].beams[j].support[k].maxPulloutIndex = z;
                            }
                            if (resultData.frames[i].beams[j].support[k].anchors[z].betassteel > resultData.frames[i].beams[j].support[k].maxBetaSSteel)
                            {
                                resultData.frames[i].beams[j].support[k].maxBetaSSteel = resultData.frames[i].beams[j].support[k].anchors[z].betassteel;
                                resultData.frames[i].beams[j].support[k].maxSSteelIndex = z;
                            }
                        }

                        double tempMaxN;
                        double tempMaxV;
                        int tempMaxNIndex = 0;
                        int tempMaxVIndex = 0;

                        // maxN becomes the largest of cone, tension steel and pullout. A tie
                        // between cone and steel goes to steel, and pullout wins only when
                        // strictly larger. E.g. cone 0.4, steel 0.6 and pullout 0.5 take the else
                        // branch and give 0.6 with maxNSteelIndex.
                        if (resultData.frames[i].beams[j].support[k].maxBetaccone > resultData.frames[i].beams[j].support[k].maxBetaNSteel)
                        {
                            tempMaxN = resultData.frames[i].beams[j].support[k].maxBetaccone;
                            tempMaxNIndex = resultData.frames[i].beams[j].support[k].maxCconeIndex;
                            if (resultData.frames[i].beams[j].support[k].maxBetaPullout > tempMaxN)
                            {
                                tempMaxN = resultData.frames[i].beams[j].support[k].maxBetaPullout;
                                tempMaxNIndex = resultData.frames[i].beams[j].support[k].maxPulloutIndex;
                            }
                        }
                        else
                        {
                            tempMaxN = resultData.frames[i].beams[j].support[k].maxBetaNSteel;
                            tempMaxNIndex = resultData.frames[i].beams[j].support[k].maxNSteelIndex;
                            if (resultData.frames[i].beams[j].support[k].maxBetaPullout > tempMaxN)
                            {
                                tempMaxN = resultData.frames[i].beams[j].support[k].maxBetaPullout;
                                tempMaxNIndex = resultData.frames[i].beams[j].support[k].maxPulloutIndex;
                            }
                        }

                        resultData.frames[i].beams[j].support[k].maxN = tempMaxN;

                        // maxV is the larger of edge and shear steel, with ties going to steel.
                        // E.g. edge 0.3 and steel 0.3 give steel's 0.3 with maxSSteelIndex.
                        if (resultData.frames[i].beams[j].support[k].maxBetaccedge > resultData.frames[i].beams[j].support[k].maxBetaSSteel)
                        {
                            tempMaxV = resultData.frames[i].beams[j].support[k].maxBetaccedge;
                            tempMaxVIndex = resultData.frames[i].beams[j].support[k].maxCcEdgeIndex;
                        }
                        else
                        {
                            tempMaxV = resultData.frames[i].beams[j].support[k].maxBetaSSteel;
                            tempMaxVIndex = resultData.frames[i].beams[j].support[k].maxSSteelIndex;
                        }

                        resultData.frames[i].beams[j].support[k].maxV = tempMaxV;

                        // The interaction adds the two worst ratios linearly: maxN 0.6 and maxV
                        // 0.3 give 0.9.
                        double tempMaxNV = resultData.frames[i].beams[j].support[k].maxN + resultData.frames[i].beams[j].support[k].maxV;

                        if (resultData.frames[i].beams[j].support[k].maxCombined < tempMaxNV)
                        {
                            resultData.frames[i].beams[j].support[k].maxCombined = tempMaxNV;
                        }

                        // The support's winning anchor follows whichever of N and V is larger,
                        // with ties going to shear. The stored number is the index that came with
                        // that maximum, so a cone or edge win stores a group index.
                        if (resultData.frames[i].beams[j].support[k].maxN > resultData.frames[i].beams[j].support[k].maxV)
                        {
                            resultData.frames[i].beams[j].support[k].winningAnchor = tempMaxNIndex;
                        }
                        else
                        {
                            resultData.frames[i].beams[j].support[k].winningAnchor = tempMaxVIndex;
                        }
                    }
                }
            }

            // The comparison is strict, so the first support met in frame, beam and fixing point
            // order wins when several share the worst maxCombined. If no support beats the current
            // maxTotalBeta, the winning fields stay as they were.
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        if (resultData.frames[i].beams[j].support[k].maxCombined > resultData.maxTotalBeta)
                        {
                            resultData.maxTotalBeta = resultData.frames[i].beams[j].support[k].maxCombined;
                            resultData.maxTotalN = resultData.frames[i].beams[j].support[k].maxN;
                            resultData.maxTotalV = resultData.frames[i].beams[j].support[k].maxV;
                            resultData.winningColumn = resultData.frames[i].GetColumnNumber();
                            resultData.winningZone = resultData.frames[i].GetZoneNumber();
                            resultData.winningFrame = i;
                            resultData.winningBeam = j;
                            resultData.winningFixingPoint = k;
                            resultData.winningAnchor = resultData.frames[i].beams[j].support[k].winningAnchor;
                        }
                    }
                }
            }

            // Returns 0 when the worst combined ratio exceeds 1 or that support's N plus V exceeds
            // 1.2. E.g. maxTotalBeta 0.95 with N 0.6 and V 0.35 gives a sum of 0.95 and returns 1.
            if (resultData.maxTotalBeta > 1 || (resultData.maxTotalN + resultData.maxTotalV) > 1.2)
            {
                return 0; // Combinazioni> 1, Strutture da cambiare perchè insufficienti
            }
            else
            {
                return 1;
            }
        }

        #endregion

        #region concrete

        #region loadDistribution

        /// <summary>
        /// Tension must run first because multiple-use and the combined check read its results;
        /// shear runs only for "zalneria".
        /// </summary>
        private void ConcreteCalc(string prog)
        {
         
             ConcreteTension(prog);
            if (prog.Equals("zalneria"))
            {
                ConcreteShear();
            }
            
            // MultipleUseVerification sums the raw anchor tensions, so its result does not depend
            // on whether shear ran.
            MultipleUseVerification();

        }

        #endregion

        #region shearVerification

        /// <summary>
        /// The three steps keep this order for a reason. The first fills loadedInShearAnchorsId,
        /// the second builds groups from that list, and the third runs edge checks on those groups.
        /// </summary>
        private void ConcreteShear()
        {
            SingleAnchorShearVerifications();
            SetShearAnchorGroups();
            GroupAnchorShearVerifications();
            
        }
        
        /// <summary>
        /// Marks each anchor as shear-loaded when v is positive and computes its steel shear ratio.
        /// vrks is stored on the support and rewritten for each anchor from the same zone data, so
        /// all anchors of a support share one value.
        /// </summary>
        private void SingleAnchorShearVerifications()
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        //SingleAnchorShearVerifications
                        for (int l = 0; l < resultData.frames[i].beams[j].support[k].anchors.Count; l++)
                        {
                            if (resultData.frames[i].beams[j].support[k].anchors[l].v > 0.0)
                            {
                                resultData.frames[i].beams[j].support[k].loadedInShearAnchorsId.Add(l);
                            }

                            // With a lever arm and a mortar gap above 3.0, the resistance is the
                            // moment mrks over the arm l = dmortar + tfix/2 + dnom/2. E.g. dmortar
                            // 5, tfix 8 and dnom 10 give l 14 and vrks = mrks / 14. Otherwise
                            // anchorData.vrks is used directly.
                            if (projectData.columnList[resultData.frames[i].GetColumnNumber()].zoneList[resultData.frames[i].GetZoneNumber()].supportLeverArm && projectData.columnList[resultData.frames[i].GetColumnNumber()].zoneList[resultData.frames[i].GetZoneNumber()].supportDmortar > 3.0)
                            {
                                resultData.frames[i].beams[j].support[k].l = projectData.columnList[resultData.frames[i].GetColumnNumber()].zoneList[resultData.frames[i].GetZoneNumber()].supportDmortar + 0.5 * projectData.columnList[resultData.frames[i].GetColumnNumber()].zoneList[resultData.frames[i].GetZoneNumber()].supportTfix + 0.5 * anchorData.dnom;
                                resultData.frames[i].beams[j].support[k].vrks = anchorData.mrks / resultData.frames[i].beams[j].support[k].l;
                            }
                            else
                            {
                                resultData.frames[i].beams[j].support[k].vrks = anchorData.vrks;
                            }
                            
                            // v is scaled by 0.001 and multiplied by shearGammaMs before dividing.
                            // E.g. v 2000, gamma 1.25 and vrks 5 give 0.5. Anchors with zero or
                            // negative v still get a ratio, of zero or less.
                            resultData.frames[i].beams[j].support[k].anchors[l].betassteel = (resultData.frames[i].beams[j].support[k].anchors[l].v * 0.001 * anchorData.shearGammaMs) / resultData.frames[i].beams[j].support[k].vrks;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each support, builds one rectangle per anchor with half-size ccrn in both
        /// directions. It then groups the shear-loaded anchors whose rectangles overlap and runs
        /// the group set-up calls with the frame bounds. GroupAnchorShearVerifications reads these
        /// groups, so this must run first.
        /// </summary>
        private void SetShearAnchorGroups()
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        resultData.frames[i].beams[j].support[k].shearRectanglesList = CreateAnchorAreas(resultData.frames[i], resultData.frames[i].beams[j].support[k], anchorData.ccrn, anchorData.ccrn);

                        // The rectangle list is indexed by anchor number and the id list holds
                        // anchor numbers, which is how CreateAnchorGroups maps each id to its
                        // rectangle.
                        CreateAnchorGroups(ref resultData.frames[i].beams[j].support[k].shearRectanglesList, ref resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups, resultData.frames[i].beams[j].support[k].loadedInShearAnchorsId);

                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups.Count; z++)
                        {
                            resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].CalcMaxAnchors(resultData.frames[i].beams[j].support[k].anchors);
                            resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].CalcEdgeDistances(resultData.frames[i].cxp, resultData.frames[i].cxn, resultData.frames[i].cyp, resultData.frames[i].cyn);
                            resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].SetGroupTotalShear(resultData.frames[i].beams[j].support[k].anchors);
                        }
                    }
                }
            }
        }

        private void GroupAnchorShearVerifications()
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                // The frame's column and zone numbers locate the zone, and its edgeList gives the
                // borders to check. Only RIGHT, LEFT and BOTTOM set a flag; any other border value
                // is ignored.
                CalcZone tmpZone = projectData.columnList[resultData.frames[i].GetColumnNumber()].zoneList[resultData.frames[i].GetZoneNumber()];
                bool borderDown = false, borderLeft = false, borderRight = false;

                for(int x = 0; x < tmpZone.edgeList.Count; x++)
                {
                    switch (tmpZone.edgeList[x].border)
                    {
                        case BorderSide.RIGHT:
                            borderRight = true;
                            break;
                        case BorderSide.LEFT:
                            borderLeft = true;
                            break;
                        case BorderSide.BOTTOM:
                            borderDown = true;
                            break;
                    }
                }
                
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups.Count; z++)
                        {
                            // Each border checked gets its own edgeGroup, and ok is reset before
                            // each of the left and right checks.
                            ShearEdgeGroup edgeGroup = new ShearEdgeGroup();
                            bool ok = false;

                            // A negative group y shear checks the bottom border. c1 is the group's
                            // gcdyn and c2 the smaller of the x distances, both multiplied by 1000
                            // (metres to millimetres). Unlike the left and right checks, there is
                            // no per-anchor sign test here.
                            if (resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].vsdgy < 0.0)
                            {
                                if (borderDown)
                                {
                                    edgeGroup.c1 = resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdyn * 1000;
                                    edgeGroup.c2 = Math.Min(resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdxn, resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdxp) * 1000;
                                    resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].edgeGroup.Add(EdgeFailureVerification(edgeGroup, resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z]));
                                }
                            }
                            
                            // Positive x shear checks the left and right borders; each adds a
                            // result only if some anchor in the group has x shear of the matching
                            // sign.
                            if (resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].vsdgx > 0.0)
                            {
                                if (borderLeft)
                                {
                                    edgeGroup = new ShearEdgeGroup();
                                    // For the left border, c1 is gcdxn and c2 the nearer y
                                    // distance. E.g. gcdxn 0.08, gcdyn 0.2 and gcdyp 0.15 give c1
                                    // 80 and c2 150.
                                    edgeGroup.c1 = resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdxn * 1000;
                                    edgeGroup.c2 = Math.Min(resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdyn, resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdyp) * 1000;

                                    for (int y = 0; y < resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].anchorsInvolved.Count; y++)
                                    {
                                        if (resultData.frames[i].beams[j].support[k].anchors[resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].anchorsInvolved[y]].vx < 0.0)
                                        {
                                            ok = true;
                                        }
                                    }

                                    if (ok)
                                    {
                                        resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].edgeGroup.Add(EdgeFailureVerification(edgeGroup, resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z]));
                                    }
                                }
                                if (borderRight)
                                {
                                    edgeGroup = new ShearEdgeGroup();
                                    ok = false;
                                    // The right border mirrors the left one, using gcdxp as c1 and
                                    // the same c2.
                                    edgeGroup.c1 = resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdxp * 1000;
                                    edgeGroup.c2 = Math.Min(resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdyn, resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].gcdyp) * 1000;
                                    
                                    for (int y = 0; y < resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].anchorsInvolved.Count; y++)
                                    {
                                        if (resultData.frames[i].beams[j].support[k].anchors[resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].anchorsInvolved[y]].vx > 0.0)
                                        {
                                            ok = true;
                                        }
                                    }

                                    if (ok)
                                    {
                                        resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z].edgeGroup.Add(EdgeFailureVerification(edgeGroup, resultData.frames[i].beams[j].support[k].concreteEdgeFailure.anchorGroups[z]));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region shearVerificationFunctions

        /// <summary>
        /// Fills one border result from its c1 and c2 (mm) and the group. The group's whole vsdg is
        /// taken as the acting shear, each psi factor is a square-root reduction capped at 1, and
        /// betasedge divides the factored shear by vrkc. The same ShearEdgeGroup that was passed in
        /// is returned.
        /// </summary>
        private ShearEdgeGroup EdgeFailureVerification(ShearEdgeGroup edgeGroup, CalcAnchorGroup anchorGroup)
        {
            edgeGroup.vsdedge = anchorGroup.vsdg;

            // psiedge reduces the resistance for a near side edge: c1 100 and c2 75 give
            // sqrt(75/150) ≈ 0.71, and c2 of 150 or more gives 1. A NaN root fails the < test, so
            // it also yields 1.
            if (Math.Sqrt(edgeGroup.c2 / (edgeGroup.c1 * 1.5)) < 1.0)
            {
                edgeGroup.psiedge = Math.Sqrt(edgeGroup.c2 / (edgeGroup.c1 * 1.5));
            }
            else
            {
                edgeGroup.psiedge = 1;
            }

            // psih reduces the resistance for thin members: thickness 120 with c1 100 gives
            // sqrt(120/150) ≈ 0.89, while thickness 200 gives 1.
            if (Math.Sqrt(projectData.material.Thickness / (edgeGroup.c1 * 1.5)) < 1.0)
            {
                edgeGroup.psih = Math.Sqrt(projectData.material.Thickness / (edgeGroup.c1 * 1.5));
            }
            else
            {
                edgeGroup.psih = 1;
            }
            // vrkc grows with c1 to the power 1.5, so halving c1 cuts it to about 35% before the
            // psi factors. A c1 of zero makes vrkc zero and betasedge infinite or NaN.
            edgeGroup.vrkc = 0.45 * Math.Sqrt(anchorData.dnom) * Math.Pow(anchorData.hnom / anchorData.dnom, 0.2) * Math.Sqrt(anchorData.fckcube) * Math.Pow(edgeGroup.c1, 1.5) * edgeGroup.psiedge * edgeGroup.psih;

            // Example: vsdedge 2000, gammaMc 1.5 and vrkc 6000 give betasedge 0.5.
            edgeGroup.betasedge = (edgeGroup.vsdedge * anchorData.gammaMc) / edgeGroup.vrkc;
            
            return edgeGroup;
        }

        #endregion

        #region tensionVerification

        /// <summary>
        /// Follows the same three-step order as shear: the tension-loaded ids found first are
        /// grouped second, and the cone check reads those groups third.
        /// </summary>
        private void ConcreteTension(string prog)
        {
            SingleAnchorTensionVerifications();
            SetTensionAnchorGroups();
            
            GroupAnchorTensionVerifications(prog);
            
        }

        /// <summary>
        /// Every anchor gets steel and pullout ratios from its n scaled by 0.001, whatever the sign
        /// of n, so compressed anchors get ratios of zero or less. Only anchors with n above zero
        /// join the tension groups. E.g. n 3000, tensGammaMs 1.4 and nrks 14 give betansteel 0.3.
        /// </summary>
        private void SingleAnchorTensionVerifications()
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        for (int l = 0; l < resultData.frames[i].beams[j].support[k].anchors.Count; l++)
                        {
                            // Ricerca Ancoranti soggetti a trazione
                            if (resultData.frames[i].beams[j].support[k].anchors[l].n > 0.0)
                            {
                                resultData.frames[i].beams[j].support[k].loadedInTensionAnchorsId.Add(l);
                            }

                            // Trazione, verifica singolo ancoraggio
                            resultData.frames[i].beams[j].support[k].anchors[l].betansteel = (resultData.frames[i].beams[j].support[k].anchors[l].n * 0.001 * anchorData.tensGammaMs) / anchorData.nrks;
                            resultData.frames[i].beams[j].support[k].anchors[l].betanpullout = (resultData.frames[i].beams[j].support[k].anchors[l].n * 0.001 * anchorData.tensGammaMc) / anchorData.nrkp;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Uses the same grouping as SetShearAnchorGroups, but over tension-loaded anchors, and
        /// writes the cone groups and their total tension.
        /// </summary>
        private void SetTensionAnchorGroups()
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        resultData.frames[i].beams[j].support[k].tensionRectanglesList = CreateAnchorAreas(resultData.frames[i], resultData.frames[i].beams[j].support[k], anchorData.ccrn, anchorData.ccrn);

                        CreateAnchorGroups(ref resultData.frames[i].beams[j].support[k].tensionRectanglesList, ref resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups, resultData.frames[i].beams[j].support[k].loadedInTensionAnchorsId);

                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups.Count; z++)
                        {
                            resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].CalcMaxAnchors(resultData.frames[i].beams[j].support[k].anchors);
                            resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].CalcEdgeDistances(resultData.frames[i].cxp, resultData.frames[i].cxn, resultData.frames[i].cyp, resultData.frames[i].cyn);
                            resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].SetGroupTotalTension(resultData.frames[i].beams[j].support[k].anchors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each cone group, takes the smallest edge distance, reduces the resistance by c /
        /// ccrn capped at 1, and divides the factored group tension by that resistance.
        /// </summary>
        private void GroupAnchorTensionVerifications(string prog)
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups.Count; z++)
                        {
                            // For "zalneria" edge distances are in metres and become millimetres; other
                            // programs pass them unchanged.
                            double tempC = 0;
                            if (prog.Equals("zalneria"))
                            {
                                tempC = resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].GetMinEdge() * 1000;
                            }
                            else
                            {
                                tempC = resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].GetMinEdge();
                            }
                            // Example: c 90 mm with ccrn 150 gives psiedge 0.6; c 200 gives 1.33,
                            // which is capped to 1.
                            double psiedge = tempC / anchorData.ccrn;
                            if (psiedge > 1)
                            {
                                psiedge = 1;
                            }
                            // The 7.2·sqrt(fckcube) factors cancel, leaving nrkp × 1000 × psiedge:
                            // nrkp 5 and psiedge 0.6 give 3000.
                            double nrkcc = 7.2 * Math.Sqrt(anchorData.fckcube) * (((anchorData.nrkp * 1000) / (7.2 * (Math.Sqrt(anchorData.fckcube))))) * psiedge;

                            resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].psiedge = psiedge;
                            resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].c = tempC;
                            resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].nrkcc = nrkcc;
                            resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].gammaMc = anchorData.tensGammaMc;
                            // Example: nsdg 1500 with tensGammaMc 1.5 and nrkcc 3000 gives
                            // betanccone 0.75.
                            resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].betanccone = (resultData.frames[i].beams[j].support[k].concreteConeFailure.anchorGroups[z].nsdg * anchorData.tensGammaMc) / nrkcc;
                        }
                    }
                }
            }
        }

        #endregion
        #endregion

        #region frameVerification


        /// <summary>
        /// Rebuilds both result lists from scratch. For each zone the helpers fill the shared
        /// fields in a fixed chain: span and cantilever lengths and widths, then tributary areas
        /// from them, then line loads from those. The deflection and bending steps read these
        /// fields. Each record copies the field values at that moment, so a bending record carries
        /// the deflection fields left by the latest deflection evaluation.
        /// </summary>
        private void FrameVerification()
        {
            resultData.frameDeflections.Clear();
            resultData.frameBending.Clear();
            for (int i = 0; i < projectData.columnList.Count; i++)
            {
                for (int j = 0; j < projectData.columnList[i].zoneList.Count; j++)
                {
                    // Zones flagged isNull get no record, so list positions need not match zone
                    // positions; the i and j stored in each record identify the zone.
                    if (!projectData.columnList[i].zoneList[j].isNull)
                    {
                        CalcZone tempZone = projectData.columnList[i].zoneList[j];
                        
                        CalcSpanDimensions(tempZone);

                        CalcCantileverDimensions(tempZone);

                        CalcTributaryArea();

                        CalcDistrubutedLoads(tempZone);

                        if (projectData.frameElasticDeflectionVerification)
                        {
                            DeflectionSpanEvaluation(tempZone);

                            DeflectionCantileverEvaluation(tempZone);

                            resultData.frameDeflections.Add(new FrameVerification(i, j, tribareas, tribareac, qs, qc, ls, lc, defls, deflc, ratios, ratioc));

                        }

                        if (projectData.frameBendingResistanceVerification)
                        {
                            CalcMaxBendigMoment();

                            bool ok = EvaluateResistance(tempZone);
                             
                            resultData.frameBending.Add(new FrameVerification(i, j, tribareas, tribareac, qs, qc, ls, lc, defls, deflc, ratios, ratioc, msds, msdc, mrdc, ok));
                            
                        }
                    }
                }

            }

        }

        /// <summary>
        /// The resistance moment is frameStress × elasticSectionModulus × 1000. The zone passes
        /// only when this is strictly above both the span and the cantilever moment, so equality
        /// fails.
        /// </summary>
        private bool EvaluateResistance(CalcZone zone)
        {
            mrdc = zone.frameStress * zone.elasticSectionModulus * 1000 ;
            
            if (mrdc > msds && mrdc > msdc)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The span moment is qL²/8 and the cantilever moment qL²/2. E.g. qs 0.5 over ls 1200 gives
        /// 90000, and qc 0.5 over lc 300 gives 22500.
        /// </summary>
        private void CalcMaxBendigMoment()
        {
            msds = qs * Math.Pow(ls, 2) / 8;
            msdc = qc * Math.Pow(lc, 2) / 2;
        }

        private void DeflectionCantileverEvaluation(CalcZone zone)
        {
            deflc = 0 * qc * Math.Pow(lc, 4) / (zone.elasticModulus * zone.inertiaMomentum * 10000);
            ratioc = lc / deflc;
           
        }

        private void DeflectionSpanEvaluation(CalcZone zone)
        {
            switch (projectData.frameCond)
            {

                case FrameCondition.HH:
                    defls = 0 * qs * Math.Pow(ls, 4) / (zone.elasticModulus * zone.inertiaMomentum * 10000);
                    break;
                case FrameCondition.CH:
                    defls = 0 * qs * Math.Pow(ls, 4) / (zone.elasticModulus * zone.inertiaMomentum * 10000);
                    break;
                case FrameCondition.CC:
                    defls = 0 * qs * Math.Pow(ls, 4) / (zone.elasticModulus * zone.inertiaMomentum * 10000);
                    break;
            }
            ratios = ls / defls;
        }

        /// <summary>
        /// Each line load is tributary area × windPressure × gammaQ × 0.001. E.g. an area of
        /// 1200000, pressure 0.8 and gammaQ 1.5 give 1440.
        /// </summary>
        private void CalcDistrubutedLoads(CalcZone zone)
        {
            qs = tribareas * zone.windPressure * projectData.safetyFactors.gammaQ * 0.001;
            qc = tribareac * zone.windPressure * projectData.safetyFactors.gammaQ * 0.001;
        }

        private void CalcTributaryArea()
        {
            // Both areas need the lengths and widths set by CalcSpanDimensions and
            // CalcCantileverDimensions, which FrameVerification calls first.
            tribareas = ls * bs;
            tribareac = lc * bc;
        }

        private void CalcCantileverDimensions(CalcZone zone)
        {
            // H1 and H2 frames overhang along the zone width and take frameSpacing2; any other
            // frame type uses height and frameSpacing1. The overhang at each end is the length the
            // supports don't cover: width 3, spacing 1.2 and 2 supports give (3 - 1.2) × 1000 / 2
            // = 900.
            if (zone.frameType.Equals("H1") || zone.frameType.Equals("H2"))
            {
                lc = (zone.width - zone.supportSpacing * (zone.supportNumber - 1)) * 1000 / 2;
                bc = zone.frameSpacing2 * 1000;
            }
            else
            {
                lc = (zone.height - zone.supportSpacing * (zone.supportNumber - 1)) * 1000 / 2;
                bc = zone.frameSpacing1 * 1000;
            }
        }

        private void CalcSpanDimensions(CalcZone zone)
        {
            // The span is the support spacing times 1000. The tributary width picks frameSpacing2
            // or frameSpacing1 by the same frame-type rule as the cantilever.
            ls = zone.supportSpacing * 1000; 
            if (zone.frameType.Equals("H1") || zone.frameType.Equals("H2"))
            {

                bs = zone.frameSpacing2 * 1000;
            }
            else
            {

                bs = zone.frameSpacing1 * 1000;
            }
        }


        #endregion

        #region MultipleVerification

        /// <summary>
        /// For each support, sums n over all its anchors, negative ones included, then divides by
        /// 1000 and by the beam's n3. It keeps the largest value per beam, per frame and overall.
        /// E.g. n of 1500, 500 and -200 gives 1.8, and with n3 3.6 the ratio is 0.5. All maxima
        /// start at 0, so all-negative ratios report 0.
        /// </summary>
        private void MultipleUseVerification()
        {
            double maxBetaMultipleUse = 0.0;
            double maxBeamBetaMultipleUse = 0.0;
            double maxFrameBetaMultipleUse = 0.0;

            

            for(int i = 0; i < resultData.frames.Count; i ++)
            {

                // This is reset per frame so each frame reports only its own beams;
                // maxBetaMultipleUse is reset per beam in the same way.
                maxBeamBetaMultipleUse = 0.0;
                
                for(int j = 0; j < resultData.frames[i].beams.Count; j ++)
                {

                   
                    maxBetaMultipleUse = 0.0;
                    
                    for(int k = 0; k < resultData.frames[i].beams[j].support.Count; k ++)
                    {
                        
                        // sum of resultData.frames[i].beams[j].support[k].anchors.tensions / n3
                        double totalTension = resultData.frames[i].beams[j].support[k].anchors.Aggregate(0.0, (sum, anchor) => sum = sum + anchor.n) / 1000;
                        resultData.frames[i].beams[j].support[k].totalTensionOnAnchors = totalTension;
                        // An n3 of zero makes this ratio infinite, or NaN when the total tension
                        // is also zero.
                        resultData.frames[i].beams[j].support[k].betamultipleuse = totalTension / resultData.frames[i].beams[j].n3;
                        
                        if (resultData.frames[i].beams[j].support[k].betamultipleuse > maxBetaMultipleUse)
                        {
                            maxBetaMultipleUse = resultData.frames[i].beams[j].support[k].betamultipleuse;
                        }
                    }
                    // Stored on each beam before being folded into the frame maximum.
                    resultData.frames[i].beams[j].maxBeamBetaMultipleUse = maxBetaMultipleUse;
                    if (resultData.frames[i].beams[j].maxBeamBetaMultipleUse > maxBeamBetaMultipleUse)
                    {
                        maxBeamBetaMultipleUse = resultData.frames[i].beams[j].maxBeamBetaMultipleUse;
                    }

                }
                resultData.frames[i].maxFrameBetaMultipleuse = maxBeamBetaMultipleUse;
                if (resultData.frames[i].maxFrameBetaMultipleuse > maxFrameBetaMultipleUse)
                {
                    maxFrameBetaMultipleUse = resultData.frames[i].maxFrameBetaMultipleuse;
                }

            }

            resultData.maxTotalBetaMultipleUse = maxFrameBetaMultipleUse;
        }
#endregion

        # region NoConcrete

        /// <summary>
        /// Returns false as soon as the grouping rejects a group, so no alphaRed, ratios or
        /// multiple-use values are computed in that case.
        /// </summary>
        private bool NoConcreteCalc(string prog)
        {
            if (!NoConcreteEval()) { return false; }
            NoConcreteVerification(prog);
            MultipleUseVerification();
            return true;
        }

        /// <summary>
        /// The first pass keeps, per support, the worst group ratio betanoconcrete and its group
        /// index; the second copies the worst support into the overall result. The winning anchor
        /// is set to 0 because the ratio belongs to a group, and maxTotalN and maxTotalV are left
        /// unchanged. Returns 0 when the worst ratio exceeds 1, otherwise 1.
        /// </summary>
        private int NoConcreteCombined()
        {

            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups.Count; z++)
                        {
                            if (resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].betanoconcrete > resultData.frames[i].beams[j].support[k].maxBetaNoConcreteCone)
                            {
                                resultData.frames[i].beams[j].support[k].maxBetaNoConcreteCone = resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].betanoconcrete;
                                resultData.frames[i].beams[j].support[k].maxNoConcreteIndex = z;
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        // The comparison is strict, so ties keep the first support, and supports
                        // at or below the current maxTotalBeta never win.
                        if (resultData.frames[i].beams[j].support[k].maxBetaNoConcreteCone > resultData.maxTotalBeta)
                        {
                            resultData.maxTotalBeta = resultData.frames[i].beams[j].support[k].maxBetaNoConcreteCone;

                            resultData.winningColumn = resultData.frames[i].GetColumnNumber();
                            resultData.winningZone = resultData.frames[i].GetZoneNumber();
                            resultData.winningFrame = i;
                            resultData.winningBeam = j;
                            resultData.winningFixingPoint = k;
                            resultData.winningAnchor = 0;
                        }
                    }
                }
            }

            if (resultData.maxTotalBeta > 1)
            {
                return 0; // Combinazioni> 1, Strutture da cambiare perchè insufficienti
            }
            else
            {
                return 1;
            }
        }

        #region NoConcreteCalcFn

        /// <summary>
        /// Loaded anchors are found first because the grouping step reads the two id lists this
        /// fills; the method returns the grouping's verdict.
        /// </summary>
        private bool NoConcreteEval()
        {
        
            SetLoadedAnchorsId();
            return SetTensionAndShearAnchorGroups();
        }
        
        /// <summary>
        /// An anchor with both positive n and positive v lands in both lists, and one with neither
        /// is left out of every group.
        /// </summary>
        private void SetLoadedAnchorsId()
        {
                for (int i = 0; i < resultData.frames.Count; i++)
                {
                    for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                    {
                        for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                        {
                            for (int l = 0; l < resultData.frames[i].beams[j].support[k].anchors.Count; l++)
                            {
                                // Ricerca Ancoranti soggetti a trazione
                                if (resultData.frames[i].beams[j].support[k].anchors[l].n > 0.0)
                                {
                                    resultData.frames[i].beams[j].support[k].loadedInTensionAnchorsId.Add(l);
                                }

                                // Ricerca Ancoranti soggetti a taglio
                                if (resultData.frames[i].beams[j].support[k].anchors[l].v > 0.0)
                                {
                                    resultData.frames[i].beams[j].support[k].loadedInShearAnchorsId.Add(l);
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Builds rectangles with scrn1 in x and scrn2 in y, groups every anchor loaded in tension
        /// or shear, and sets each group's tension, shear and total load. Returns true only when no
        /// group was rejected.
        /// </summary>
        private bool SetTensionAndShearAnchorGroups()
        {
            for (int i = 0; i < resultData.frames.Count; i++)
            {
                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        resultData.frames[i].beams[j].support[k].tensionRectanglesList = CreateAnchorAreas(resultData.frames[i], resultData.frames[i].beams[j].support[k], anchorData.scrn1, anchorData.scrn2);
                        
                        // Union keeps each anchor once, with the tension ids first in their order
                        // and then the shear-only ids. E.g. tension [0, 2] and shear [2, 3] give
                        // [0, 2, 3].
                        List<int> tot = resultData.frames[i].beams[j].support[k].loadedInTensionAnchorsId.Union(resultData.frames[i].beams[j].support[k].loadedInShearAnchorsId).ToList();

                        CreateAnchorGroups(ref resultData.frames[i].beams[j].support[k].tensionRectanglesList, ref resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups, tot);

                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups.Count; z++)
                        {
                            resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].SetGroupTotalTension(resultData.frames[i].beams[j].support[k].anchors);
                            resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].SetGroupTotalShear(resultData.frames[i].beams[j].support[k].anchors);
                            resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].SetGroupTotalLoad();

                            // With unfilled joints any group tension above 2 kN (nsdg is in N)
                            // rejects the design and stops the whole loop.
                            if (projectData.material.jointsType == "NOT_FILLED" && resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].nsdg > 2000.0)
                            {
                                // Groups handled before the rejection keep the totals already set
                                // on them.
                                resultData.unsuitableReasonList.Add("Anchor has been discarded during NoConcreteEvaluation of alphaRed");
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        #region NoConcreteVerification

        /// <summary>
        /// alphaRed is set before the ratio step because frd multiplies by it.
        /// </summary>
        private void NoConcreteVerification(string prog)
        {
            CalcAlphaRed();
            NoConcreteTensionShearVerification(prog);
        }

        /// <summary>
        /// For every group, computes the support's design resistance frd and the group ratio fsd /
        /// frd. frd and the lever-arm values are stored on the support, so all groups of one
        /// support share them. The loop over anchorsInvolved writes the same ratio once per anchor.
        /// </summary>
        private void NoConcreteTensionShearVerification(string prog)
        {
            for(int i = 0; i < resultData.frames.Count; i ++)
            {
                CalcZone tmpZone = projectData.columnList[resultData.frames[i].GetColumnNumber()].zoneList[resultData.frames[i].GetZoneNumber()];

                for (int j = 0; j < resultData.frames[i].beams.Count; j++)
                {
                    for (int k = 0; k < resultData.frames[i].beams[j].support.Count; k++)
                    {
                        for (int z = 0; z < resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups.Count; z++)
                        {
                            for (int x = 0; x < resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].anchorsInvolved.Count; x++)
                            {
                                // The lever-arm resistance is used only for "zalneria"; frd is then the
                                // smaller of steel and masonry resistance.
                                if (tmpZone.supportLeverArm && tmpZone.supportDmortar > 3.0 && prog.Equals("zalneria"))
                                {
                                    // Example: vrks 2 with gammaMs 1.25 gives 1600, and frk 3 with
                                    // alphaRed 0.5 and gammamaterial 2.5 gives 600, so frd is 600.
                                    resultData.frames[i].beams[j].support[k].l = tmpZone.supportDmortar + 0.5 * tmpZone.supportTfix + 0.5 * anchorData.dnom;
                                    resultData.frames[i].beams[j].support[k].vrks = anchorData.mrks / resultData.frames[i].beams[j].support[k].l;

                                    resultData.frames[i].beams[j].support[k].frd = Math.Min((resultData.frames[i].beams[j].support[k].vrks*1000) / anchorData.gammaMs, (anchorData.anchorBulk_Strenght.frk * 1000 * resultData.alphaRed)/anchorData.gammamaterial);
                                }
                                else
                                {
                                    // Without the lever arm only the base material counts:
                                    // alphaRed 1, frk 3 and gammamaterial 2.5 give frd 1200.
                                    resultData.frames[i].beams[j].support[k].frd = resultData.alphaRed * anchorData.anchorBulk_Strenght.frk * 1000 / anchorData.gammamaterial;
                                }
                                 // Example: fsd 900 over frd 1200 gives betanoconcrete 0.75.
                                 resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].betanoconcrete = resultData.frames[i].beams[j].support[k].noConcreteBaseMaterial.anchorGroups[z].fsd / resultData.frames[i].beams[j].support[k].frd;
                            }
        
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Filled, interlocking and glued joints give 1 when the joints are visible and 0.5
        /// otherwise; unfilled joints give 0.5. Any other jointsType leaves alphaRed at its
        /// previous value. The method returns true in every case.
        /// </summary>
        private bool CalcAlphaRed()
        {
            switch (projectData.material.jointsType)
            {
                case "FILLED":
                    if (projectData.material.jointsVisibility)
                    {
                        resultData.alphaRed = 1;
                    }
                    else
                    {
                        resultData.alphaRed = 0.5;
                    }
                    break;
                case "NOT_FILLED":
                    resultData.alphaRed = 0.5;
                    break;
                case "INTERLOCKING":
                    if (projectData.material.jointsVisibility)
                    {
                        resultData.alphaRed = 1;
                    }
                    else
                    {
                        resultData.alphaRed = 0.5;
                    }
                    break;
                case "GLUED":
                    if (projectData.material.jointsVisibility)
                    {
                        resultData.alphaRed = 1;
                    }
                    else
                    {
                        resultData.alphaRed = 0.5;
                    }
                    break;
            }
            return true;
        }

        #endregion

        #endregion

        #region   AnchorGroup
      
        /// <summary>
        /// Each anchor gets a rectangle of half-size refVariableX by refVariableY around its
        /// position, clipped to the frame's zone bounds cxn..cxp and cyn..cyp. E.g. X 0.1, ref
        /// 0.15, cxn 0 gives x 0 and, with cxp 1, width 0.25.
        /// </summary>
        public List<CalcRectangle> CreateAnchorAreas(CalcFrame frame, CalcFixingPoints fixingPoint, double refVariableX, double refVariableY)
        {
            double x;
            double y;
            double width;
            double height;

            CalcRectangle auxRectangle;

            List<CalcRectangle> tempList = new List<CalcRectangle>();

            double cxn, cxp, cyn, cyp;

            cxn = frame.cxn;
            cxp = frame.cxp;
            cyn = frame.cyn;
            cyp = frame.cyp;
            // For "zalneria" the positions are in m and the distances in mm.
            refVariableX /= lengthScale;
            refVariableY /= lengthScale;

            // One rectangle is added per anchor, in anchor order, so list position equals anchor
            // index; CreateAnchorGroups depends on that.
            for (int g = 0; g < fixingPoint.anchors.Count; g++)
            {
                if ((fixingPoint.anchors[g].position.X - refVariableX) > cxn)
                {
                    x = fixingPoint.anchors[g].position.X - refVariableX;
                }
                else
                {
                    x = cxn; // condizione -cx
                }
                // The right side is clamped separately from the left. E.g. X 0.95, ref 0.15 and
                // cxp 1 give x 0.8 and width 1 - 0.8 = 0.2.
                if ((fixingPoint.anchors[g].position.X + refVariableX) < cxp)
                {
                    width = (fixingPoint.anchors[g].position.X + refVariableX) - x;
                }
                else
                {
                    width = cxp - x;
                }
                if ((fixingPoint.anchors[g].position.Y - refVariableY) > cyn)
                {
                    y = fixingPoint.anchors[g].position.Y - refVariableY;
                }
                else
                {
                    y = cyn; // condizione -cy
                }
                if ((fixingPoint.anchors[g].position.Y + refVariableY) < cyp)
                {
                    height = (fixingPoint.anchors[g].position.Y + refVariableY) - y;
                }
                else
                {
                    height = cyp - y;
                }

                auxRectangle = new CalcRectangle(x, y, width, height);

                tempList.Add(auxRectangle);

            }
            return tempList;
        }

        /// <summary>
        /// Builds groups of anchors whose rectangles overlap, directly or through a chain. Each
        /// overlapping pair starts a group, joins the group one of them is already in, or merges
        /// their two groups; afterwards every id still ungrouped becomes a group of one. E.g. ids
        /// 0, 1 and 2 with overlaps 0–1 and 1–2: the pair (0,1) creates {0,1} and the pair (1,2)
        /// adds 2.
        /// </summary>
        public void CreateAnchorGroups(ref List<CalcRectangle> rectanglesList, ref List<CalcAnchorGroup> anchorGroups, List<int> refId)
        {
            // The passed list is replaced, so any groups it held before are dropped.
            anchorGroups = new List<CalcAnchorGroup>();

            // The bound refId.Count - 1 is -1 for an empty list and 0 for one id, so no pairs are
            // tested in either case.
            for (int i = 0; i < refId.Count - 1; i++)
            {
                for(int j = i+1; j < refId.Count; j ++)
                {
                    if (rectanglesList[refId[i]].FindOverlap(rectanglesList[refId[j]]) != null)
                    {
                        int first = -1;
                        int second = -1;
                        // Each id sits in at most one group, so this scan finds at most one match
                        // for each member of the pair.
                        for (int w = 0; w < anchorGroups.Count; w++)
                        {
                            if (anchorGroups[w].anchorsInvolved.Contains(refId[i]))
                            {
                                first = w;
                            }
                            if (anchorGroups[w].anchorsInvolved.Contains(refId[j]))
                            {
                                second = w;
                            }
                        }

                        // Both ids are already grouped but in different groups, so the groups
                        // merge; when both are in the same group nothing changes.
                        if (first != -1 && second != -1 && first != second)
                        {
                            // The lower index is passed as the destination because
                            // MergeAnchorGroups removes the source, and removing the higher index
                            // leaves the lower one valid.
                            if (first < second)
                            {
                                MergeAnchorGroups(ref anchorGroups, first, second);
                            }
                            else
                            {
                                MergeAnchorGroups(ref anchorGroups, second, first);
                            }

                        }
                        else if (first == -1 && second != -1)
                        {
                            anchorGroups[second].anchorsInvolved.Add(refId[i]);
                        }
                        else if (first != -1 && second == -1)
                        {
                            anchorGroups[first].anchorsInvolved.Add(refId[j]);
                        }
                        else if(first == -1 && second == -1)
                        {
                            CalcAnchorGroup tempGroup = new CalcAnchorGroup();
                            tempGroup.anchorsInvolved.Add(refId[i]);
                            tempGroup.anchorsInvolved.Add(refId[j]);
                            anchorGroups.Add(tempGroup);
                        }
                    }

                }
            }

            // Ids with no overlapping partner still get their own group, so every id ends up in a
            // group and an empty refId leaves an empty list.
            for (int i = 0; i < refId.Count; i++)
            {
                int index = -1;
                for (int w = 0; w < anchorGroups.Count; w++)
                {
                    if (anchorGroups[w].anchorsInvolved.Contains(refId[i]))
                    {
                        index = w;
                    }
                }

                if (index == -1)
                {
                    CalcAnchorGroup tempGroup = new CalcAnchorGroup();
                    tempGroup.anchorsInvolved.Add(refId[i]);
                    anchorGroups.Add(tempGroup);
                }
            }
        }
		
        /// <summary>
        /// Appends the source ids to the destination, removes the source, then sorts the
        /// destination in ascending order. Callers pass destid &lt; sourceid; RemoveAt shifts only
        /// later items, so destid still points at the merged group.
        /// </summary>
        private void MergeAnchorGroups(ref List<CalcAnchorGroup> anchorGroups, int destid, int sourceid)
        {
            for (int i = 0; i < anchorGroups[sourceid].anchorsInvolved.Count; i++)
            {
                anchorGroups[destid].anchorsInvolved.Add(anchorGroups[sourceid].anchorsInvolved[i]);
            }
            anchorGroups.RemoveAt(sourceid);
            anchorGroups[destid].anchorsInvolved.Sort();
        }
        #endregion

        #region variables

        /// <summary>
        /// Column, zone, material and frame-check settings read by every check; the constructor
        /// creates it empty.
        /// </summary>
        public CalcProjectData projectData;

        /// <summary>
        /// Holds the frames, beams, supports and anchors as input and receives every ratio and
        /// winning index. Maximum fields such as maxTotalBeta change only when beaten, so they keep
        /// earlier values.
        /// </summary>
        public ResultData resultData;
        /// <summary>
        /// Anchor resistances and safety factors; this class never assigns it, so it must be set
        /// before StartCalc.
        /// </summary>
        public AnchorData anchorData;

        private List<double> betasNoConcreteTensionShearVerification = new List<double>();

        #region newFrData
        /// <summary>
        /// Scratch values for the zone being handled in FrameVerification, overwritten zone by
        /// zone; ls and lc are support dimensions times 1000.
        /// </summary>
        public double ls, bs, lc, bc, tribareas, tribareac, qs, qc, defls, deflc, ratios, ratioc, msds, msdc, mrdc;
        private double hf = 1.25;
        /// <summary>
        /// Divisor for the anchor reference distances, which StartCalc sets to 1000 for "zalneria"
        /// and 1 otherwise.
        /// </summary>
        private double lengthScale = 1;

        #endregion

        #endregion

    }
}
