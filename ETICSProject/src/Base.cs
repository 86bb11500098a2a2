/*
 * Holds the input data of an anchoring project for an ETICS or profiles application as a tree of
 * plain classes rooted at Base, and saves or loads that tree as JSON. Base owns one BaseMaterial,
 * ProjectArea, Loads and ProjectNote, and ProjectArea in turn owns EticsLayers and Layout. Each
 * class has a default constructor that sets starting values and a copy constructor that copies
 * field by field, building new nested objects instead of sharing them. Save writes the whole tree
 * with Newtonsoft.Json. Load parses into a temporary Base and copies it into the existing
 * instance, so references to this Base stay valid.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace ETICS.Project
{
    public enum ApplicationType
    {
        ETICS,
        PROFILES
    }
    public enum Category
    {
        A, B, C, D, E
    }
    public enum DrillMode
    {
        ROTATORY,
        HAMMER,
        ROTATORY_HAMMER
    }

    public class Base
    {
        public ApplicationType applicationType;
        public BaseMaterial baseMaterial;
        public ProjectArea projectArea;
        public Loads loads;
        public ProjectNote projectNote;

        /// <summary>
        /// Json.NET fills the fields after calling this constructor. If it is called directly,
        /// every sub-object stays null until assigned.
        /// </summary>
        public Base() { }
        /// <summary>
        /// Starts a new project of the given type, with each section at its default values.
        /// </summary>
        public Base(ApplicationType a)
        {
            applicationType = a;
            baseMaterial = new BaseMaterial();
            projectArea = new ProjectArea();
            loads = new Loads();
            projectNote = new ProjectNote();
        }

        //Copy constructor
        public Base(Base sourceData)
        {
            // This is a deep copy, so sourceData and each of its sections must be non-null,
            // because every nested copy constructor reads fields from its argument.
            applicationType = sourceData.applicationType;
            baseMaterial = new BaseMaterial(sourceData.baseMaterial);
            projectArea = new ProjectArea(sourceData.projectArea);
            loads = new Loads(sourceData.loads);
            projectNote = new ProjectNote(sourceData.projectNote);
        }

        public bool Save(string filename)
        {
            // The StreamWriter replaces any existing file at this path. I/O errors are not caught
            // here and reach the caller, so whenever the method returns, it returns true.
            StreamWriter data_out = new StreamWriter(filename);
            // Only public fields and properties are written.
            var json_out = JsonConvert.SerializeObject(this);
            data_out.WriteLine(json_out);
            data_out.Close();
            return true;
        }
        public bool Load(string filename)
        {
            try {
                StreamReader data_inn = new StreamReader(filename);
                // Parsing into a separate instance means nothing on this object changes if the
                // text cannot be read or parsed. A section missing from the JSON makes its copy
                // constructor throw, and any fields assigned before that point keep their new
                // values.
                Base copy = JsonConvert.DeserializeObject<Base>(data_inn.ReadToEnd());
                this.applicationType = copy.applicationType;
                this.baseMaterial = new BaseMaterial(copy.baseMaterial);
                this.loads = new Loads(copy.loads);
                this.projectArea = new ProjectArea(copy.projectArea);
                // When the JSON has no projectNote, the current note is kept instead of being
                // replaced or set to null.
                if (copy.projectNote != null)
                    this.projectNote = new ProjectNote(copy.projectNote);
                data_inn.Close();

                return true;
            }
            catch (Exception x) {
                // Every failure, such as a missing file, invalid JSON or a missing section, is
                // reported only by printing its message and returning false.
                Console.WriteLine(x.Message);
                return false;
            }

        }
    }

    public class ProjectArea
    {
        public EticsLayers eticsLayers;
        public Layout layout;

        public ProjectArea()
        {
            eticsLayers = new EticsLayers();
            layout = new Layout();
        }
        //Copy constructor
        public ProjectArea(ProjectArea sourceData)
        {
            eticsLayers = new EticsLayers(sourceData.eticsLayers);
            layout = new Layout(sourceData.layout);
        }
    }
    public class BaseMaterial
    {
        public int ID;
        public int bulkStrengthID;
        public string name;
        public string concreteClass;                    // Ibk a ENV 1992-1-1:1995 - tabuľka 3.1N
        public Category category;                       // Category of concrete (A - E)
        public double bulkDensity;                      // g [kN/m^3]
        public double compressiveStrengthFb;            // fb [MPa]
        public double thickness;                        // hw [mm]
        public bool specialCase = false;                // Different case: 0.06 fbm or 0.04 fbm (ETAG014: 7.5.3)
        public DrillMode drillMode;                     // Drilling method
        public double fccyl;
        public double fccube;
        public double expansion;                        // Expansion allowed
        public double hefreal;                          // hefreal is the given value for the anchors effective embedment depth, accordingly, the hefnom is the nominal value
        /// <summary>
        /// Sets the material to default values. Both IDs start at -1 and thickness starts at 200
        /// mm. Fields set nowhere here, such as fccyl, fccube, expansion and hefreal, stay at 0,
        /// and specialCase stays false.
        /// </summary>
        public BaseMaterial()
        {
            ID = -1;
            bulkStrengthID = -1;
            name = "";
            concreteClass = "";
            category = Category.A;
            bulkDensity = 0;
            compressiveStrengthFb = 0;
            thickness = 200;
            drillMode = DrillMode.ROTATORY;
        }
        //Copy constructor
        public BaseMaterial(BaseMaterial sourceData)
        {
            // Copies every field, including those the default constructor leaves at zero.
            ID = sourceData.ID;
            name = sourceData.name;
            concreteClass = sourceData.concreteClass;
            category = sourceData.category;
            bulkStrengthID = sourceData.bulkStrengthID;
            bulkDensity = sourceData.bulkDensity;
            compressiveStrengthFb = sourceData.compressiveStrengthFb;
            thickness = sourceData.thickness;
            specialCase = sourceData.specialCase;
            drillMode = sourceData.drillMode;
            fccyl = sourceData.fccyl;
            fccube = sourceData.fccube;
            expansion = sourceData.expansion;
            hefreal = sourceData.hefreal;
        }
    }
    public class Loads
    {
        public double N;        // Reference wind force [kN]
        public double yq;       // Reliability level for wind loads

        /// <summary>
        /// A new Loads object starts with no wind force and with yq at 1.5.
        /// </summary>
        public Loads() 
        { 
            N = 0;
            yq = 1.5;
        }
        //Copy constructor
        public Loads(Loads sourceData)
        {
            N = sourceData.N;
            yq = sourceData.yq;
        }

    }
    public class Layout
    {
        public double s1;        //  < 750 mm
        public double s2;        //  < 750 mm
        public double cMin;      //  > 50 mm

        /// <summary>
        /// The default values fall inside the ranges noted on the fields. Spacings of 150 mm are
        /// below the 750 mm limit, and a cMin of 200 mm is above the 50 mm minimum. These ranges
        /// are not checked anywhere in this class.
        /// </summary>
        public Layout() 
        {
            s1 = 150;
            s2 = 150;
            cMin = 200;
        }
        /// <summary>
        /// Copies both spacings and the minimum edge distance.
        /// </summary>
        public Layout(Layout sourceData)
        {
            s1 = sourceData.s1;
            s2 = sourceData.s2;
            cMin = sourceData.cMin;
        }
    }
    public class EticsLayers
    {
        public double tTol;      //  Tolerance of Elasticity
        public double hd;        //  hd - insulating layer height
        public double tProfile;  //  Profile thickness
      
        /// <summary>
        /// The default layer values are tTol 2, hd 50 and tProfile 5.
        /// </summary>
        public EticsLayers() 
        {
            tTol = 2;
            hd = 50;
            tProfile = 5;
        }
        //Copy constructor
        public EticsLayers(EticsLayers sourceData)
        {
            tTol = sourceData.tTol;
            hd = sourceData.hd;
            tProfile = sourceData.tProfile;
        }
    }

    public class ProjectNote
    {
        /// <summary>
        /// Unlike the other sections, ProjectNote uses auto-properties. Json.NET writes and reads
        /// public properties as well as public fields, so these values are kept on save and load.
        /// </summary>
        public string projectName { get; set; }
        public string referenceCode { get; set; }
        public string designOffice { get; set; }
        public string designPersonInCharge { get; set; }
        public string constructionOffice { get; set; }
        public string constructionPersonInCharge { get; set; }
        public string projectNoteText { get; set; }

        /// <summary>
        /// Every text starts as an empty string rather than null.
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

        //Copy constructor
        public ProjectNote(ProjectNote sourceData)
        {
            // Strings are immutable, so copying the references gives an independent note.
            projectName = sourceData.projectName;
            referenceCode = sourceData.referenceCode;
            designOffice = sourceData.designOffice;
            designPersonInCharge = sourceData.designPersonInCharge;
            constructionOffice = sourceData.constructionOffice;
            constructionPersonInCharge = sourceData.constructionPersonInCharge;
            projectNoteText = sourceData.projectNoteText;
        }
    }
}
