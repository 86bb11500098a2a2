using System.Collections.Generic;
using ZALNERIA.Calculate;
using ZALNERIA.Project;

namespace ZALNERIA
{
    /// <summary>
    /// Checks an evaluated project before any anchor is calculated: DoCalc stops when the list is
    /// not empty, and the main window shows it as live warnings. Each item is the word key of one
    /// unfit input, listed once however many zones share it. Lengths are compared in whatever
    /// unit the geometry holds (centimetres live, metres in the calculation); support plates and
    /// anchor spacings are in millimetres.
    /// </summary>
    public static class PreCheck
    {
        public const string NoZone = "1300";
        public const string NoConcreteClass = "1301";
        public const string NoBaseMaterial = "1302";
        public const string NoThickness = "1303";
        public const string SafetyFactors = "1304";
        public const string MaxDesignTension = "1305";
        public const string NoFrameType = "1306";
        public const string NoBeams = "1307";
        public const string BeamsOutside = "1308";
        public const string NoSupportType = "1309";
        public const string NoFixingPoints = "1310";
        public const string FixingPointsOutside = "1311";
        public const string NoPlate = "1312";
        public const string NoAnchorSpacing = "1313";
        public const string NoPanel = "1314";

        public static List<string> StartPreChecks(Base project, ResultData result)
        {
            List<string> errors = new List<string>();

            // Category A is concrete: by class (negative ID) it needs the class, which DoCalc
            // parses as "Cxx/yy"; every other category needs a catalogued material.
            if (project.material.category == Category.A && project.material.ID < 0 && string.IsNullOrEmpty(project.material.concreteClass))
            {
                Add(errors, NoConcreteClass);
            }
            if (project.material.category != Category.A && project.material.ID < 0)
            {
                Add(errors, NoBaseMaterial);
            }
            // The window asks for a member thickness only for concrete by class.
            if (project.material.category == Category.A && project.material.ID < 0 && project.material.thickness <= 0)
            {
                Add(errors, NoThickness);
            }
            if (project.safetyFactors.gammaG <= 0 || project.safetyFactors.gammaQ <= 0)
            {
                Add(errors, SafetyFactors);
            }
            // The multiple use check divides the fixing point tension by n3.
            if (project.maxDesignTensionValue.n3_3 <= 0 || project.maxDesignTensionValue.n3_over <= 0)
            {
                Add(errors, MaxDesignTension);
            }
            // Evaluation builds one frame per zone that is not null.
            if (result.frames.Count == 0)
            {
                Add(errors, NoZone);
            }

            foreach (Column column in project.projectArea.columnList)
            {
                foreach (Zone zone in column.zoneList)
                {
                    if (!zone.isNull)
                    {
                        CheckZone(zone, errors);
                    }
                }
            }
            return errors;
        }

        private static void CheckZone(Zone zone, List<string> errors)
        {
            Project.Frame frame = zone.frame;
            Support support = zone.support;
            double width = zone.zoneRect.GetWidth();
            double height = zone.zoneRect.GetHeight();

            // A type of -1 means not chosen yet (Frame and Support constructors).
            if ((int)frame.type < 0)
            {
                Add(errors, NoFrameType);
                return;
            }
            // Horizontal frames (H1, H2) stack their beams over the height, n2 apart by s2, with
            // the fixing points along the width; vertical frames (V1, V2) the other way round.
            bool horizontal = frame.type == FrameType.H1 || frame.type == FrameType.H2;
            int beams = horizontal ? frame.n2 : frame.n1;
            double beamSpacing = horizontal ? frame.s2 : frame.s1;
            double beamsSpan = horizontal ? height : width;
            double pointsSpan = horizontal ? width : height;

            if (beams < 1)
            {
                Add(errors, NoBeams);
            }
            else if (beams > 1 && (beamSpacing <= 0 || (beams - 1) * beamSpacing > beamsSpan))
            {
                Add(errors, BeamsOutside);
            }

            if ((int)support.type < 0)
            {
                Add(errors, NoSupportType);
            }
            if (support.n_support < 1)
            {
                Add(errors, NoFixingPoints);
            }
            else if (support.n_support > 1 && (support.ss <= 0 || (support.n_support - 1) * support.ss > pointsSpan))
            {
                Add(errors, FixingPointsOutside);
            }
            // The anchor loads divide the moment by a lever arm taken from the plate height.
            if (support.plateWidth <= 0 || support.plateHeight <= 0)
            {
                Add(errors, NoPlate);
            }
            if ((UsesS1(support.type, horizontal) && support.s1 <= 0) || (UsesS2(support.type, horizontal) && support.s2 <= 0))
            {
                Add(errors, NoAnchorSpacing);
            }
            // A panel that is not in the panel list is stored with weight -1.
            if (zone.panel == null || zone.panel.weight < 0)
            {
                Add(errors, NoPanel);
            }
        }

        /// <summary>
        /// Whether the support's anchor pattern spaces its anchors by s1 (Evaluation's dp):
        /// SYM_M (four anchors) always, SYM_S (two anchors in line) on vertical frames, NSYM_M
        /// (two anchors shifted by et) on horizontal frames; NSYM_S (one anchor) uses neither.
        /// UsesS2 is the same with the frame directions swapped.
        /// </summary>
        public static bool UsesS1(SupportType type, bool horizontal)
        {
            return type == SupportType.SYM_M || (horizontal ? type == SupportType.NSYM_M : type == SupportType.SYM_S);
        }

        public static bool UsesS2(SupportType type, bool horizontal)
        {
            return type == SupportType.SYM_M || (horizontal ? type == SupportType.SYM_S : type == SupportType.NSYM_M);
        }

        private static void Add(List<string> errors, string key)
        {
            if (!errors.Contains(key))
            {
                errors.Add(key);
            }
        }
    }
}
