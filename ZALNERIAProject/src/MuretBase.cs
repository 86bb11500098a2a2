/*
 * Holds a whole project: material, an area of columns and zones, safety factors, tension limits,
 * note text, frame checks and a list filter. It is saved and loaded as JSON through
 * Newtonsoft.Json. Constructors build an empty shell, a default single-column 2000 by 1500 area, a
 * sized area, or a copy of another project. Load parses a file into a temporary Base and copies
 * selected parts onto this instance, while Save writes the whole object. ZoneCount walks the
 * column list to total the zones.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZALNERIA.Project
{
    public class Base
    {
        public BaseMaterial material;
        public MacroRectangle projectArea;
        public SafetyFactors safetyFactors;
        public MaxDesignTensionValue maxDesignTensionValue;
        public ProjectNote projectNote;

        public bool frameBendingResistanceVerification { get; set; }
        public bool frameElasticDeflectionVerification { get; set; }
        public FrameCondition frameCondition { get; set; }

        /// <summary>
        /// Initialized at declaration so every constructor, including the empty one, has a Filter;
        /// the sizing constructors then assign fresh lists again.
        /// </summary>
        public Filter Filter = new Filter();

        /// <summary>
        /// The default and sizing constructors place the area's lower-left corner here.
        /// </summary>
        public readonly Point fixedStartingPoint = new Point(0, 0);
        readonly double defaultWidth = 2000;
        readonly double defaultHeight = 1500;
        readonly int defaultCols = 1;

        /// <summary>
        /// Sets nothing beyond the declared initializers; JsonConvert in Load builds its temporary
        /// Base through this constructor and then fills the public members.
        /// </summary>
        public Base()
        {
            //nothing
        }

        /// <summary>
        /// Builds the default project: one column of 2000 by 1500 at the origin with depth 500,
        /// gammaG 1.3, gammaQ 1.5, tension limits 3 and 4.5, and an empty note.
        /// </summary>
        public Base(bool notLoad)
        {
            Filter.Size = new List<string>();
            Filter.FamilyID = new List<string>();
            Filter.Steel = new List<string>();
            Filter.Type = new List<string>();
            Filter.Approval = new List<string>();

            this.material = new BaseMaterial();
            this.projectArea = new MacroRectangle(new Rectangle(this.fixedStartingPoint, this.defaultWidth, this.defaultHeight), this.defaultCols);
            this.safetyFactors = new SafetyFactors { gammaG = 1.3, gammaQ = 1.5 };
            this.maxDesignTensionValue = new MaxDesignTensionValue { n3_3 = 3, n3_over = 4.5 };
            this.projectNote = new ProjectNote();
        }

        /// <summary>
        /// Same defaults as above but with the caller's size, depth and column count; the width is
        /// split equally as MacroRectangle does.
        /// </summary>
        public Base(int cols, double width, double height, double d)
        {
            Filter.Size = new List<string>();
            Filter.FamilyID = new List<string>();
            Filter.Steel = new List<string>();
            Filter.Type = new List<string>();
            Filter.Approval = new List<string>();

            this.material = new BaseMaterial();
            this.projectArea = new MacroRectangle(new Rectangle(this.fixedStartingPoint, width, height), cols, d);
            this.safetyFactors = new SafetyFactors { gammaG = 1.3, gammaQ = 1.5 };
            this.maxDesignTensionValue = new MaxDesignTensionValue { n3_3 = 3, n3_over = 4.5 };
            this.projectNote = new ProjectNote();
        }

        /// <summary>
        /// Builds an independent copy of SourceData's material basics, area rectangle, note and
        /// zones. The material is rebuilt from category, ID, name, classID and thickness, so joints
        /// are FILLED and visible, the class is empty and the temperatures are 24 and 40. Filter,
        /// safety factors, tension limits and frame checks are not taken from the source and keep
        /// their defaults.
        /// </summary>
        public Base(Base SourceData)
        {
            this.Filter = new Filter();

            this.material = new BaseMaterial(SourceData.material.category, SourceData.material.ID, SourceData.material.name,
                                               SourceData.material.classID, SourceData.material.thickness, 24, 40, true);

            // Starts with one placeholder column; the loop below replaces columnList entirely.
            this.projectArea = new MacroRectangle(SourceData.projectArea.macroRect, 1);

            projectNote = new ProjectNote(SourceData.projectNote);

            //DEEP COPY
            this.projectArea.columnList = new List<Column>();
            // Each column is rebuilt from its rectangle, which adds one default zone. That list is
            // then replaced and refilled with zones rebuilt from their rectangles, carrying copies
            // of frame, panel and support and the same wind pressure.
            for (int i = 0; i < SourceData.projectArea.columnList.Count; i++)
            {
                this.projectArea.columnList.Add(new Column(SourceData.projectArea.columnList[i].columnRect));
                // Count - 1 and i name the same column here, since exactly one column is appended
                // per pass.
                this.projectArea.columnList[this.projectArea.columnList.Count - 1].zoneList = new List<Zone>();
                for (int j = 0; j < SourceData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    this.projectArea.columnList[i].zoneList.Add(new Zone(SourceData.projectArea.columnList[i].zoneList[j].zoneRect));
                    this.projectArea.columnList[i].zoneList[j].frame = new Frame(SourceData.projectArea.columnList[i].zoneList[j].frame);
                    this.projectArea.columnList[i].zoneList[j].panel = new Panel(SourceData.projectArea.columnList[i].zoneList[j].panel);
                    this.projectArea.columnList[i].zoneList[j].support = new Support(SourceData.projectArea.columnList[i].zoneList[j].support);
                    this.projectArea.columnList[i].zoneList[j].windPressure = SourceData.projectArea.columnList[i].zoneList[j].windPressure;
                }
            }
            
        }

        /// <summary>
        /// Serializes the whole Base, including the Rectangle properties marked JsonProperty, as
        /// one JSON line and overwrites filename. Errors while opening or writing propagate, so a
        /// return value is always true.
        /// </summary>
        public bool Save(string filename)
        {

            System.IO.StreamWriter file = new System.IO.StreamWriter(filename);

            string output = JsonConvert.SerializeObject(this);
            file.WriteLine(output);

            file.Close();

            return true;
        }

        /// <summary>
        /// Prints the message and returns false if the file cannot be opened or parsed, or if
        /// copying its parts throws.
        /// </summary>
        public bool Load(string filename)
        {
            try
            {
                System.IO.StreamReader file = new System.IO.StreamReader(filename);

                // No member of this instance changes until the whole text has been parsed.
                Base json = JsonConvert.DeserializeObject<Base>(file.ReadToEnd());
                // Material, area, note, safety factors, tension limits and frame checks are taken
                // from the file; the filter keeps its current value.
                this.material = new BaseMaterial(json.material);
                // MacroRectangle's copy walks every column and zone, so a file missing a
                // columnList, zoneList, edgeList, frame, panel or support throws here and Load
                // returns false.
                this.projectArea = new MacroRectangle(json.projectArea);
                this.projectNote = new ProjectNote(json.projectNote);
                this.safetyFactors = json.safetyFactors;
                this.maxDesignTensionValue = json.maxDesignTensionValue;
                this.frameBendingResistanceVerification = json.frameBendingResistanceVerification;
                this.frameElasticDeflectionVerification = json.frameElasticDeflectionVerification;
                this.frameCondition = json.frameCondition;

                file.Close();
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one per zone across all columns; for example, columns holding 3 and 1 zones give 4.
        /// It throws if projectArea or any zoneList is null, as in a Base from the empty
        /// constructor.
        /// </summary>
        public int ZoneCount()
        {
            int z = 0;
            for (int g = 0; g < this.projectArea.columnList.Count; g++)
            {
                for (int i = 0; i < this.projectArea.columnList[g].zoneList.Count; i++)
                {
                    z = z + 1;
                }
            }
            return z;
        }



    }

    /// <summary>
    /// Five string lists plus an Active flag and a Util number. The constructor gives every list an
    /// empty instance, so callers can Add without null checks; Active starts false and Util starts
    /// at 0.
    /// </summary>
    public class Filter
    {
        public List<string> Size { get; set; }
        public List<string> Steel { get; set; }
        public List<string> FamilyID { get; set; }
        public List<string> Type { get; set; }
        public List<string> Approval { get; set; }
        public bool Active { get; set; }
        public int Util { get; set; }

        public Filter()
        {
            Size = new List<string>();
            Steel = new List<string>();
            FamilyID = new List<string>();
            Type = new List<string>();
            Approval = new List<string>();
        }

    }
}
