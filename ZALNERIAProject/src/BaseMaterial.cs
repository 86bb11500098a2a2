/*
 * Holds a material's settings: category, joint type and visibility, identifiers, name, class,
 * thickness and two temperatures. It can be built three ways: with fixed defaults, from explicit
 * arguments, or as a field-by-field copy of another instance. Base uses the copy form when loading
 * and the argument form when cloning a project.
 */
using System;

namespace ZALNERIA.Project
{
    public class BaseMaterial
    {
        public Category category { get; set; }
        public Joints joints_type { get; set; }
        public bool jointsVisibility { get; set; }
        public int ID { get; set; }
        public string name { get; set; }
        public int classID { get; set; }
        public string concreteClass { get; set; }
        public double thickness { get; set; }
        public double longTermTemp { get; set; }
        public double shortTermTemp { get; set; }

        /// <summary>
        /// Defaults are 24 and 40 for the temperatures, 250 for thickness, an empty class text and
        /// ID -1; category, joints_type, name and jointsVisibility keep their type defaults.
        /// </summary>
        public BaseMaterial()
        {
            this.longTermTemp = 24;
            this.shortTermTemp = 40;
            this.thickness = 250;
            this.concreteClass = "";
            this.ID = -1;
        }

        /// <summary>
        /// joints_type is not a parameter, so it stays at its enum default, FILLED.
        /// </summary>
        public BaseMaterial(Category c, int i, String n, int csi, double th, double lt = 24, double ls = 40, bool v = true)
        {
            this.category = c;
            this.ID = i;
            this.name = n;
            this.classID = csi;
            this.thickness = th;
            this.jointsVisibility = v;
            this.longTermTemp = lt;
            this.shortTermTemp = ls;
            this.concreteClass = "";
        }

        public BaseMaterial(BaseMaterial sourceMaterial)
        {
            this.category = sourceMaterial.category;
            this.ID = sourceMaterial.ID;
            this.name = sourceMaterial.name;
            this.classID = sourceMaterial.classID;
            this.thickness = sourceMaterial.thickness;
            this.joints_type = sourceMaterial.joints_type;
            this.jointsVisibility = sourceMaterial.jointsVisibility;
            this.longTermTemp = sourceMaterial.longTermTemp;
            this.shortTermTemp = sourceMaterial.shortTermTemp;
            this.concreteClass = sourceMaterial.concreteClass;
        }
    }
}
