/*
 * A zone is one rectangular cell of a column, carrying its own edges, frame, panel, support, wind
 * pressure and null/selected flags. Building from a rectangle gives default parts, while the copy
 * constructor clones every part, including each edge. The two calc methods shrink the zone's
 * height or width by fixed margins that are divided by 1000 before subtracting.
 */
using System.Collections.Generic;

namespace ZALNERIA.Project
{
    public class Zone
    {
        public bool isNull { get; set; }
        public Rectangle zoneRect { get; set; }
        public List<Edge> edgeList { get; set; }
        public Frame frame { get; set; }
        public Panel panel { get; set; }
        public Support support { get; set; }
        public double windPressure { get; set; }
        public bool isSelected { get; set; }

        /// <summary>
        /// Leaves every part null; the copy constructor and the calc methods throw on such a zone
        /// until its parts are set.
        /// </summary>
        public Zone() { }

        public Zone(Zone sourceZone)
        {
            this.isNull = sourceZone.isNull;
            this.zoneRect = new Rectangle(sourceZone.zoneRect);
            this.frame = new Frame(sourceZone.frame);
            this.panel = new Panel(sourceZone.panel);
            this.support = new Support(sourceZone.support);
            this.windPressure = sourceZone.windPressure;
            this.isSelected = sourceZone.isSelected;

            this.edgeList = new List<Edge>();
            foreach(Edge e in sourceZone.edgeList)
            {
                this.edgeList.Add(new Edge(e)); 
            }
        }

        public Zone(Rectangle rect)
        {
            this.zoneRect = new Rectangle(rect.GetStartingPoint(), rect.GetWidth(), rect.GetHeight());
            this.edgeList = new List<Edge>();
            this.frame = new Frame();
            this.panel = new Panel();
            this.support = new Support();
        }

        /// <summary>
        /// Subtracts 2*(45 + plateHeight/2)/1000 from the height. With the default 400 that is
        /// 0.49, so a height of 3 gives 2.51. With supportCalc, the support's plateHeight replaces
        /// 400.
        /// </summary>
        public double calcReducedHeight(bool supportCalc = false)
        {
            double plateHeight = 400;

            if (supportCalc)
                plateHeight = this.support.plateHeight;

            double reducedHeight = this.zoneRect.GetHeight() - (2 * (45 + (plateHeight / 2)) / 1000);
            return reducedHeight;
        }

        /// <summary>
        /// Without supportCalc, a further 100 offset is added: 2*(45+100+100)/1000 = 0.49 comes off
        /// the width. With supportCalc, the support's plateWidth is used with no 100 offset, so a
        /// plateWidth of 200 removes 0.29.
        /// </summary>
        public double calcReducedBase(bool supportCalc = false)
        {
            double plateWidth = 200;
            double distanceFromSupport = 100;
            double reducedBase;

            if (supportCalc)
            {
                plateWidth = this.support.plateWidth;
                reducedBase = this.zoneRect.GetWidth() - ((2 * (45 + (plateWidth / 2))) / 1000);
                return reducedBase;
            }

            reducedBase = this.zoneRect.GetWidth() - ((2 * (45 + (distanceFromSupport + (plateWidth / 2)))) / 1000);
            return reducedBase;
        }
    }
}
