/*
 * Copies project data into PDF-side objects and defines a holder for the report's label texts.
 * Each of the three copy classes takes its project object in its constructor and copies it field
 * by field, so the PDF object keeps the values present at construction time. PdfSupport also turns
 * the support's type into display text through Helper.Helper.getWords. PdfTranslations has no
 * constructor and no logic; it only declares one string field per label.
 */
using ZALDETIX.Project;

namespace ZALDETIX.Pdf
{
    /// <summary>
    /// Holds the project note's identifying and contact texts for the PDF, taken from a ProjectNote
    /// when constructed.
    /// </summary>
    public class PdfProjectNote
    {
        public string projectName { get; set; }
        public string referenceCode { get; set; }
        public string designOffice { get; set; }
        public string designPersonInCharge { get; set; }
        public string constructionOffice { get; set; }
        public string constructionPersonInCharge { get; set; }
        public string projectNoteText { get; set; }

        /// <summary>
        /// Passing null throws a NullReferenceException at the first read. Strings are immutable,
        /// so assigning a new value to a ProjectNote property later does not change what this
        /// object holds.
        /// </summary>
        public PdfProjectNote(ProjectNote projectNote)
        {
            //make copy
            this.projectName = projectNote.projectName;
            this.referenceCode = projectNote.referenceCode;
            this.designOffice = projectNote.designOffice;
            this.designPersonInCharge = projectNote.designPersonInCharge;
            this.constructionOffice = projectNote.constructionOffice;
            this.constructionPersonInCharge = projectNote.constructionPersonInCharge;
            this.projectNoteText = projectNote.projectNoteText;
        }
    }

    /// <summary>
    /// Keeps the two factors as plain doubles, read from a SafetyFactors instance once when
    /// constructed.
    /// </summary>
    public class PdfSafetyFactors
    {
        public double gammaG { get; set; }
        public double gammaQ { get; set; }

        /// <summary>
        /// Both values are copied by value, so later changes to the SafetyFactors object are not
        /// seen here. A null argument throws on the first read.
        /// </summary>
        public PdfSafetyFactors(SafetyFactors safetyFactors)
        {
            //make copy
            this.gammaG = safetyFactors.gammaG;
            this.gammaQ = safetyFactors.gammaQ;
        }
    }
    /// <summary>
    /// Unlike the source Support, type here is a display string rather than a SupportType, so the
    /// PDF side cannot branch on the enum.
    /// </summary>
    public class PdfSupport
    {
        public string type { get; set; }
        /// <summary>
        /// s1 and s2 are copied unchanged from the Support values of the same names.
        /// </summary>
        public double s1 { get; set; }
        public double s2 { get; set; }
        public double plateWidth { get; set; }
        public double plateHeight { get; set; }
        public bool hasLeverArm { get; set; }
        /// <summary>
        /// dmortar and tfix are copied as plain doubles with no range check or unit conversion.
        /// </summary>
        public double dmortar { get; set; }
        public double tfix { get; set; }
        /// <summary>
        /// The type text is looked up with getWords while the constructor runs, so it is whatever
        /// that call returns at that moment. It is not refreshed if the lookup would later give
        /// another result.
        /// </summary>
        public PdfSupport(Support support)
        {
            // Only SINGLE and DOUBLE are matched. Every other SupportType value, including
            // any added to the enum later, gets the text of word "838". A new support type
            // therefore needs its own branch here, or it will be labelled with that fallback text.
            if (support.type == SupportType.SINGLE)
                this.type = Helper.Helper.getWords("836");
            else if (support.type == SupportType.DOUBLE)
                this.type = Helper.Helper.getWords("837");
            else
                this.type = Helper.Helper.getWords("838");
            // The remaining values are copied one to one. The order of these assignments has no
            // effect, because each target is independent.
            this.s1 = support.s1;
            this.s2 = support.s2;
            this.plateHeight = support.plateHeight;
            this.plateWidth = support.plateWidth;
            this.hasLeverArm = support.hasLeverArm;
            this.dmortar = support.dmortar;
            this.tfix = support.tfix;

        }
    }
    /// <summary>
    /// Every member is a public string field, not a property, and none has an initializer, so each
    /// stays null until something assigns it.
    /// </summary>
    public class PdfTranslations
    {
        /// <summary>
        /// The three design titles are separate fields, so a report picks one of them rather than
        /// holding a single shared title.
        /// </summary>
        public string ceiling_design;
        public string rib_ceiling_design;
        public string plumbing_design;

        public string Project;

        public string Reference_code;

        public string Design_office;

        /// <summary>
        /// One Person_in_charge label serves both designPersonInCharge and
        /// constructionPersonInCharge in PdfProjectNote, since no second field exists for it.
        /// </summary>
        public string Person_in_charge;

        public string Construction_office;

        public string Selected_product_title;

        public string Anchor_name;

        public string Approval;

        public string Anchor_size;

        public string Anchor_reference_code;

        public string Input_data_title;

        public string Base_material_title;

        public string Bm_category;

        public string Bm_condition_of_joints;

        public string Bm_ID;

        public string Bm_class_ID;

        public string Bm_thickness;

        public string Long_term_temp;

        public string Short_term_temp;

        public string Name;

        public string Strength_class;

        /// <summary>
        /// Joints_visibility_text and Joints_visibility are separate fields, as are remarks and
        /// remarks_text and important_notice and important_notice_text; each pair is assigned
        /// separately.
        /// </summary>
        public string Joints_visibility_text;

        public string Joints_visibility;

        public string Joints_condition;

        public string Normal_weight_concrete;

        public string Prestressed_slabs;

        public string Fire_design;

        public string Fire_duration;

        public string Fire_exposure;

        public string One_side;

        public string More_than_one_side;

        public string Zone_number;

        public string Panel_title;

        public string Pipe_title;

        public string Weight_per_unit_area;

        public string Weight_per_unit_length;

        public string Support_title;

        public string Support_type;

        public string Number_of_support;

        public string Plate_geometry_width;

        public string Plate_geometry_height;

        public string Mortar_layer_thickness;

        public string Support_thickness;

        public string Geometric_assignments_title;

        public string Design_case;

        public string Edge_distances;

        public string Number_of_anchorage_points;

        public string Geometry_title;

        public string Spacing_supports_1;

        public string Spacing_supports_2;

        public string Spacing_between_anchors;

        public string Spacing_between_supports;

        public string Weight;

        public string Beam_title;

        public string Position;

        public string Fixing_point_title;

        public string Loads_area;

        public string Width;

        public string Height;

        public string Anchor_title;

        public string Anchor_data_title;

        public string Anchor_thread_diameter;

        public string Screw_diameter;

        public string Outside_anchor_diameter;

        public string Drill_hole_diameter;

        public string Drilled_hole_depth;

        public string Setting_depth;

        public string Anchorage_depth;

        public string Clearence_hole_diameter;

        public string Fixture_thickness;

        public string Spanner;

        public string Max_setting_torque;

        public string Use_category;

        public string Minimum_stud_length;

        public string Design_load_title;

        public string Most_stressed_fixing_point;

        public string Anchor_number;

        public string Tension_force;

        public string Shear_force;

        /// <summary>
        /// Shear_forcex and Shear_forcey sit beside the plain Shear_force field, so a report can
        /// label each shear value separately.
        /// </summary>
        public string Shear_forcex;

        public string Shear_forcey;

        public string Anchor_verification_title;

        public string Most_stressed_anchor;

        public string Tension_expansion_failure;

        public string Tension_cone_failure;

        public string Tension_pullout_failure;

        public string Shear_expansion_failure;

        public string Shear_expansion_failure_with_lever_arm;

        public string Shear_edge_failure;

        public string Other_material_verification;

        public string Anchor_group_number;

        public string Lever_arm_applied;

        /// <summary>
        /// noLeverArmWarning uses camelCase, unlike the fields above it. Field names must match
        /// exactly wherever they are read, so renaming one here means changing every use.
        /// </summary>
        public string noLeverArmWarning;

        public string Combined_utilization_factor_title;

        public string Concrete_combined_utilization_factor;

        public string Multiple_use_verification_title;

        public string Beta_multiple_use;

        public string Redundant_verification_title;

        public string Frame_verification_title;

        public string Elastic_deflection_title;

        public string Bending_resistance_title;

        public string Span_verification;

        public string Cantilever_verification;

        public string remarks;

        public string remarks_text;

        public string important_notice;

        public string important_notice_text;

        /// <summary>
        /// The fields from here on use mixed naming styles; their names are their only identity.
        /// </summary>
        public string calcofUtilTensionLoads;
        public string tensionSteelFailure;
        public string noTensionApplied_text;
        public string tension;
        public string combined_failure;
        public string bonded_setting_depth;
        public string effective_anchorage_depth;
        public string the_anchors_are_divided_into;
        /// <summary>
        /// group, groups and group_No are three distinct fields, so singular and plural wording is
        /// held separately rather than derived from a count.
        /// </summary>
        public string group;
        public string groups;
        public string group_No;
        public string concreteConeFailure;
        public string verificationPerformed_text;
        public string tensionSplittingFailure;
        public string thickness_of_base_material;
        public string required_minimum_thickness;
        public string noSplitting_text;
        public string splittingGroupsOmitted;
        public string calcofUtilShearLoads;
        public string shearSteelFailureWithoutLeverArm;
        public string noShearApplied_text;
        public string shearSteelFailureWithLeverArm;
        public string noLeverArmHHasBeenApplied;
        public string concretePryoutFailure;
        public string shear;
        public string pryout_failure;
        public string approvedproduct_text;
        /// <summary>
        /// RESULT_title is the last declared label; any new label needs its own field added to this
        /// class.
        /// </summary>
        public string RESULT_title;


    }
}
