/*
 * Describes a group of anchors by their indexes into a caller's CalcAnchor list. It derives the
 * group's bounding box, summed tension and shear, resultant load and distances to four edges.
 * CalcMaxAnchors must run before CalcEdgeDistances, which reads the box. Both load totals must be
 * set before SetGroupTotalLoad. The tension and y-shear sums add onto existing values, so calling
 * them twice counts the loads twice.
 */
using System;
using System.Collections.Generic;

namespace ZALNERIA.Calculate
{
    public class CalcAnchorGroup
    {
        public List<int> anchorsInvolved;
        /// <summary>
        /// Bounding box of the group's anchor positions; zero until CalcMaxAnchors fills it.
        /// </summary>
        double minX, maxX, minY, maxY;

        public double gcdxn, gcdxp, gcdyn, gcdyp;        
        public List<ShearEdgeGroup> edgeGroup;

        public double nsdg;
        public double vsdg, vsdgx, vsdgy;
        public double fsd;

        public double betanccone;
        public double betanoconcrete;
        public double gammaMc;
        public double nrkcc;
        public double vrkc;
        public double psiedge;

        public double c;

        public CalcAnchorGroup()
        {
            anchorsInvolved = new List<int>();
            edgeGroup = new List<ShearEdgeGroup>();
            nsdg = 0;
            vsdg = 0;
            vsdgx = 0;
            vsdgy = 0;
            fsd = 0;
            betanccone = 0;
            betanoconcrete = 0;
            gammaMc = 0;
            nrkcc = 0;
            vrkc = 0;
            psiedge = 0;
            c = 0;
        }

        /// <summary>
        /// The index list is copied into a new list. edgeGroup starts empty, and fsd, the bounding
        /// box and the edge distances are left at zero rather than copied.
        /// </summary>
        public CalcAnchorGroup(CalcAnchorGroup sourceAnchorGroup)
        {
            anchorsInvolved = new List<int>();
            edgeGroup = new List<ShearEdgeGroup>();
            foreach (int i in sourceAnchorGroup.anchorsInvolved)
            {
                anchorsInvolved.Add(i);
            }
            nsdg = sourceAnchorGroup.nsdg;
            vsdg = sourceAnchorGroup.vsdg;
            vsdgx = sourceAnchorGroup.vsdgx;
            vsdgy = sourceAnchorGroup.vsdgy;
            betanccone = sourceAnchorGroup.betanccone;
            betanoconcrete = sourceAnchorGroup.betanoconcrete;
            gammaMc = sourceAnchorGroup.gammaMc;
            nrkcc = sourceAnchorGroup.nrkcc;
            vrkc = sourceAnchorGroup.vrkc;
            psiedge = sourceAnchorGroup.psiedge;
            c = sourceAnchorGroup.c;
        }

        /// <summary>
        /// Every entry in anchorsInvolved must be a valid index into anchors. The box is seeded
        /// from the first anchor, so a single-anchor group gets a zero-size box at its position.
        /// </summary>
        public void CalcMaxAnchors(List<CalcAnchor> anchors)
        {
            if (anchorsInvolved.Count == 0)
            {
                throw new Exception("Trying to calc anchors' coordinates in an empty group");
            }

            minX = maxX = anchors[anchorsInvolved[0]].position.X;
            minY = maxY = anchors[anchorsInvolved[0]].position.Y;

            if (anchorsInvolved.Count > 1)
            {
                for (int i = 0; i < anchorsInvolved.Count; i++)
                {
                    if (minX > anchors[anchorsInvolved[i]].position.X)
                    {
                        minX = anchors[anchorsInvolved[i]].position.X;
                    }
                    if (maxX < anchors[anchorsInvolved[i]].position.X)
                    {
                        maxX = anchors[anchorsInvolved[i]].position.X;
                    }
                    if (minY > anchors[anchorsInvolved[i]].position.Y)
                    {
                        minY = anchors[anchorsInvolved[i]].position.Y;
                    }
                    if (maxY < anchors[anchorsInvolved[i]].position.Y)
                    {
                        maxY = anchors[anchorsInvolved[i]].position.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Adds onto nsdg without zeroing it first.
        /// </summary>
        public void SetGroupTotalTension(List<CalcAnchor> anchors)
        {
            for(int i = 0; i<anchorsInvolved.Count; i++)
            {
                nsdg += anchors[anchorsInvolved[i]].n;
            }
        }        

        /// <summary>
        /// x shears are summed locally but vsdgy accumulates onto its current value. An empty group
        /// throws at anchorsInvolved[0].
        /// </summary>
        public void SetGroupTotalShear(List<CalcAnchor> anchors)
        {
            double localVsdgx = 0;
            for (int i = 0; i < anchorsInvolved.Count; i++)
            {
                localVsdgx += anchors[anchorsInvolved[i]].vx;                
                vsdgy += anchors[anchorsInvolved[i]].vy;                
            }
            // If the x sum is below the first anchor's magnitude, that magnitude is used, so vx of
            // 3 and −3 gives vsdgx = 3, not 0; vsdgx is never negative.
            if (localVsdgx < Math.Abs(anchors[anchorsInvolved[0]].vx))
            {
                vsdgx = Math.Abs(anchors[anchorsInvolved[0]].vx);
            }
            else
            {
                vsdgx = localVsdgx;
            }
            // Resultant of the two components, e.g. vsdgx 3 and vsdgy 4 give vsdg 5.
            vsdg = Math.Sqrt(Math.Pow(vsdgx, 2) + Math.Pow(vsdgy, 2));
        }

        public void SetGroupTotalLoad()
        {
            // Combined load from tension and resultant shear, e.g. nsdg 6 and vsdg 8 give fsd 10.
            fsd = Math.Sqrt(Math.Pow(nsdg, 2) + Math.Pow(vsdg, 2));
        }

        /// <summary>
        /// Each distance is from an edge coordinate to the nearest box side; the absolute value
        /// makes the edge's side irrelevant, e.g. cxp 100 and maxX 40 give 60.
        /// </summary>
        public void CalcEdgeDistances(double cxp, double cxn, double cyp, double cyn)
        {
            gcdxp = Math.Abs(cxp - maxX);
            gcdxn = Math.Abs(cxn - minX);
            gcdyp = Math.Abs(cyp - maxY);
            gcdyn = Math.Abs(cyn - minY);
        }

        /// <summary>
        /// Returns the smallest of the four edge distances, with ties keeping the earlier one.
        /// </summary>
        public double GetMinEdge()
        {
            double ret = gcdxp;
            if (gcdxn<ret)
            {
                ret = gcdxn;
            }
            if (gcdyp<ret)
            {
                ret = gcdyp;
            }
            if (gcdyn<ret)
            {
                ret = gcdyn;
            }
            return ret;
        }
    }

    /// <summary>
    /// Per-edge shear values, all zero on construction.
    /// </summary>
    public class ShearEdgeGroup
    {
        public double c1;
        public double c2;
        public double psiedge;
        public double psih;
        public double vrkc;
        public double vsdedge;
        public double betasedge;

        public ShearEdgeGroup()
        {
            c1 = 0;
            c2 = 0;
            psiedge = 0;
            psih = 0;
            vrkc = 0;
            vsdedge = 0;
            betasedge = 0;
        }
    }
}
