/*
 * Holds project settings as a tree of classes, structs and enums rooted at Base, and stores them
 * as a JSON text file through Newtonsoft.Json. Base(bool) builds a new project with default
 * values, Base(Base) builds a copy through each part's copy constructor, Save writes the whole
 * object and Load parses a file into a temporary Base and takes its parts over. On Load the class
 * parts are adopted as parsed, and the struct parts are copied by value on every assignment. Save
 * writes Filter, but Load does not read it back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALDETIX.Project
{
    public class Base
    {
        public BaseMaterial material;
        public DesignData designData;
        public Support support;
        public SafetyFactors safetyFactors;
        public MaxDesignTensionValue maxDesignTensionValue;
        public ProjectNote projectNote;
        public Fire Fire;
        /// <summary>
        /// This initializer runs before every constructor body, so Filter starts with four empty
        /// lists in all three constructors.
        /// </summary>
        public Filter Filter = new Filter();

        /// <summary>
        /// Leaves material, designData, support and projectNote null and the struct fields zeroed.
        /// Newtonsoft.Json builds objects through this constructor in Load, so a class part missing
        /// from a file stays null.
        /// </summary>
        public Base()
        {

        }

        public Base(bool load)
        {
            Filter.Size = new List<string>();
            Filter.FamilyID = new List<string>();
            Filter.Steel = new List<string>();
            Filter.Type = new List<string>();

            this.material = new BaseMaterial();
            this.designData = new DesignData();
            this.support = new Support();
            this.safetyFactors = new SafetyFactors { gammaG = 1.35, gammaQ = 1.5 };
            this.maxDesignTensionValue = new MaxDesignTensionValue { n3_3 = 3, n3_over = 4.5 };
            this.projectNote = new ProjectNote();
            this.Fire = new Fire { enabled = false, duration = 30, nSideExposed = 1 };
        }

        public Base(Base SourceData)
        {
            // The copy gets a new, empty Filter and does not take the source's lists.
            Filter = new Filter();

            // Each class part is rebuilt through its copy constructor, so later edits to the copy
            // don't reach the source. BaseMaterial's copy constructor sets concreteClass to "" and
            // bulkStrength to 0 instead of copying them.
            material = new BaseMaterial(SourceData.material);
            designData = new DesignData(SourceData.designData);
            support = new Support(SourceData.support);
            // safetyFactors and Fire are struct fields, so setting their properties here changes
            // only this object's own value, as assigning the whole struct would.
            this.safetyFactors.gammaG = SourceData.safetyFactors.gammaG;
            this.safetyFactors.gammaQ = SourceData.safetyFactors.gammaQ;
            this.maxDesignTensionValue = SourceData.maxDesignTensionValue;
            this.projectNote = new ProjectNote(SourceData.projectNote);
            this.Fire.enabled = SourceData.Fire.enabled;
            this.Fire.duration = SourceData.Fire.duration;
            this.Fire.nSideExposed = SourceData.Fire.nSideExposed;
        }

        public bool Save(string filename)
        {
            // StreamWriter creates the file or overwrites it, and the JSON goes out as one line
            // with a newline. Exceptions from opening, serializing or writing reach the caller, so
            // true is returned only when every step completed.
            var file = new StreamWriter(filename);

            // Every public field and property is serialized, Filter included. Under default
            // settings, enums are written as their numeric values.
            string json = JsonConvert.SerializeObject(this);
            file.WriteLine(json);

            file.Close();

            return true;
        }


        public bool Load(string filename)
        {
            try
            {
                var file = new StreamReader(filename);
                // The file is parsed into a separate Base first, so no field of this object
                // changes unless the whole text parses.
                var ncbFile = JsonConvert.DeserializeObject<Base>(file.ReadToEnd());

                // Material, designData, support, projectNote, Fire, safety factors and tension
                // limits are taken from the file. The filter keeps its current value.
                this.material = ncbFile.material;
                // Parsed objects are adopted as they are. A class part absent from the file
                // becomes null here, and an absent struct part becomes zeroed.
                this.designData = ncbFile.designData;
                this.support = ncbFile.support;
                this.projectNote = ncbFile.projectNote;
                this.safetyFactors = ncbFile.safetyFactors;
                this.maxDesignTensionValue = ncbFile.maxDesignTensionValue;
                this.Fire = ncbFile.Fire;

                file.Close();

                return true;
            }
            catch (Exception e)
            {
                // Every exception ends here, including the NullReferenceException thrown when the
                // content parses to null. The message goes to the console and the caller only sees
                // false.
                Console.WriteLine(e.Message);
                return false;
            }
        }
    }

    public class Filter
    {
        /// <summary>
        /// Size : Area / Diameter / Width
        /// </summary>
        public List<string> Size { get; set; }

        public List<string> Steel { get; set; }
        public List<string> FamilyID { get; set; }
        public List<string> Type { get; set; }


        public bool Active { get; set; }
        public int Util { get; set; }

        /// <summary>
        /// The lists are created here so callers can add items without null checks. Base(bool)
        /// later replaces them with new empty lists.
        /// </summary>
        public Filter()
        {
            Size = new List<string>();
            Steel = new List<string>();
            FamilyID = new List<string>();
            Type = new List<string>();
        }

    }

    /// <summary>
    /// As a struct it is copied on assignment, so Base(Base) and Load each end up with an
    /// independent value.
    /// </summary>
    public struct SafetyFactors
    {
        public double gammaG { get; set; }
        public double gammaQ { get; set; }
    }

    public struct MaxDesignTensionValue
    {
        public double n3_3 { get; set; }
        public double n3_over { get; set; }
    }


    /// <summary>
    /// Various info on concrete
    /// </summary>
    public class BaseMaterial
    {
        public Category category { get; set; }
        public Joints joints_type { get; set; }
        public bool jointsVisibility { get; set; }
        public int ID { get; set; }
        public string name { get; set; }
        public int classID { get; set; }
        public double bulkStrength { get; set; }

        public string concreteClass { get; set; }

        public double longTermTemp { get; set; }
        public double shortTermTemp { get; set; }

        /// <summary>
        /// category, joints_type, ID, name and classID keep their zero values, which means
        /// Category.A, Joints.FILLED, 0, null and 0.
        /// </summary>
        public BaseMaterial()
        {
            concreteClass = "";
            longTermTemp = 24;
            shortTermTemp = 40;
        }

        /// <summary>
        /// The optional parameters give temperatures of 24 and 40, visible joints and FILLED
        /// joints. concreteClass and bulkStrength start at "" and 0 whatever is passed.
        /// </summary>
        public BaseMaterial(Category c, int i, string n, int csi, double lt = 24, double ls = 40, bool v = true, Joints jt = Joints.FILLED)
        {
            category = c;
            ID = i;
            name = n;
            classID = csi;
            this.jointsVisibility = v;
            this.joints_type = jt;

            concreteClass = "";
            bulkStrength = 0;

            longTermTemp = lt;
            shortTermTemp = ls;
        }

        /// <summary>
        /// Copies identity, joints and temperature fields but not concreteClass or bulkStrength.
        /// </summary>
        public BaseMaterial(BaseMaterial SourceBaseMaterial)
        {
            category = SourceBaseMaterial.category;
            ID = SourceBaseMaterial.ID;
            name = SourceBaseMaterial.name;
            classID = SourceBaseMaterial.classID;
            this.jointsVisibility = SourceBaseMaterial.jointsVisibility;
            this.joints_type = SourceBaseMaterial.joints_type;
            concreteClass = "";
            bulkStrength = 0;
            longTermTemp = SourceBaseMaterial.longTermTemp;
            shortTermTemp = SourceBaseMaterial.shortTermTemp;
        }
    }

    public class DesignData
    {
        public DesignCase designCase { get; set; }
        public AnchoragePoints anchoragePoints { get; set; }


        public double s1 { get; set; }
        public double s2 { get; set; }


        public double edgeXn
        {
            get;
            set;
        }
        public double edgeXp
        {
            get;
            set;
        }
        public double edgeYn
        {
            get;
            set;
        }
        public double edgeYp
        {
            get;
            set;
        }

        public double H { get; set; }
        public double weight { get; set; }

        public DesignData()
        {
            // Each edge defaults to 6000. s1, s2, H and weight stay 0, and designCase and
            // anchoragePoints keep their first members, CEILING and N3.
            edgeXn = 6000;
            edgeXp = 6000;
            edgeYn = 6000;
            edgeYp = 6000;
        }

        public DesignData(DesignCase dc)
        {
            designCase = dc;
            edgeXn = 6000;
            edgeXp = 6000;
            edgeYn = 6000;
            edgeYp = 6000;
        }

        /// <summary>
        /// Every field is an enum or a double, so the copy shares nothing with the source.
        /// </summary>
        public DesignData(DesignData SourceData)
        {
            designCase = SourceData.designCase;
            anchoragePoints = SourceData.anchoragePoints;

            s1 = SourceData.s1;
            s2 = SourceData.s2;

            edgeXn = SourceData.edgeXn;
            edgeXp = SourceData.edgeXp;
            edgeYn = SourceData.edgeYn;
            edgeYp = SourceData.edgeYp;

            H = SourceData.H;
            weight = SourceData.weight;
        }
    }

    public class Support
    {

        public SupportType type { get; set; }

        public Double s1 { get; set; }
        public Double s2 { get; set; }
        public Double plateWidth { get; set; }
        public Double plateHeight { get; set; }

        public bool hasLeverArm { get; set; }


        public Double dmortar { get; set; }

        public Double tfix { get; set; }



        /// <summary>
        /// Leaves every double at 0, type at SINGLE and hasLeverArm false.
        /// </summary>
        public Support() { }

        public Support(Support SourceSupport)
        {
            type = SourceSupport.type;
            s1 = SourceSupport.s1;
            s2 = SourceSupport.s2;
            plateWidth = SourceSupport.plateWidth;
            plateHeight = SourceSupport.plateHeight;
            hasLeverArm = SourceSupport.hasLeverArm;
            dmortar = SourceSupport.dmortar;
            tfix = SourceSupport.tfix;
        }

    }

    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point() { }

        public Point(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }
    public class ProjectNote
    {
        public String projectName { get; set; }
        public String referenceCode { get; set; }
        public String designOffice { get; set; }
        public String designPersonInCharge { get; set; }
        public String constructionOffice { get; set; }
        public String constructionPersonInCharge { get; set; }
        public String projectNoteText { get; set; }

        /// <summary>
        /// Every string starts empty rather than null.
        /// </summary>
        public ProjectNote()
        {
            projectName = "";
            referenceCode = "";
            designOffice = "";
            designPersonInCharge = "";
            constructionOffice = "";
            constructionPersonInCharge = "";
            projectNoteText = "";
        }

        public ProjectNote(ProjectNote sourceData)
        {
            // Strings are immutable, so copying the references still gives the copy an independent
            // note.
            projectName = sourceData.projectName;
            referenceCode = sourceData.referenceCode;
            designOffice = sourceData.designOffice;
            designPersonInCharge = sourceData.designPersonInCharge;
            constructionOffice = sourceData.constructionOffice;
            constructionPersonInCharge = sourceData.constructionPersonInCharge;
            projectNoteText = sourceData.projectNoteText;
        }
    }

    /// <summary>
    /// The default value has enabled false, duration 0 and nSideExposed 0, unlike the values
    /// Base(bool) sets.
    /// </summary>
    public struct Fire
    {
        public bool enabled { get; set; }
        public double duration { get; set; }
        public int nSideExposed { get; set; }
    }

    /// <summary>
    /// Saved files hold enum numbers, so renumbering or reordering members changes what existing
    /// files load as.
    /// </summary>
    public enum AnchoragePoints
    {
        N3 = 0,
        N_OVER3 = 1,
    }

    public enum Category
    {
        /// <summary>
        /// B, C and D take 1, 2 and 3 implicitly, so inserting a member before D shifts the number
        /// stored for D.
        /// </summary>
        A = 0,
        B,
        C,
        D
    }

    public enum DesignCase
    {
        CEILING = 0,
        RIB_CEILING,
        PLUMBING
    }

    public enum Joints
    {
        FILLED = 0,
        NOT_FILLED = 1,
        INTERLOCKING = 2,
        GLUED = 3
    }

    public enum SupportType
    {
        SINGLE = 0,
        DOUBLE = 1,
        QUADRUPLE = 2
    }

}
