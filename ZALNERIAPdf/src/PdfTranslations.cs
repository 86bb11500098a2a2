/*
 * Holds the localized labels of the report as public string fields. Pdf.SetTranslationsInPdf fills
 * them by looking up Helper.Helper.getWords with a numeric key for each field.
 * approvedproduct_text takes one of two keys depending on the calculation verdict. Fields that
 * method does not assign are left untouched by it.
 */
namespace ZALNERIA.Pdf
{
    public class PdfTranslations
    {
        /// <summary>
        /// SetTranslationsInPdf assigns these fields block by block in the same grouping as they
        /// are declared here, starting with Project.
        /// </summary>
        public string Project;
        public string Reference_code;
        public string Design_office;
        public string Person_in_charge;
        public string Construction_office;
        public string Selected_product_title;
        public string Anchor_name;
        public string Approval;
        public string Anchor_size;
        public string Anchor_reference_code;

        public string Input_data_title;
        public string Project_area_title;
        public string Number_of_columns;
        public string Depth;

        /// <summary>
        /// Labels for the PdfBaseMaterial values; Bm_ID and Bm_class_ID sit beside its ID and
        /// classID integers.
        /// </summary>
        public string Base_material_title;
        public string Bm_category;
        public string Bm_condition_of_joints;
        public string Bm_ID;
        public string Bm_class_ID;
        public string Bm_thickness;
        public string Long_term_temp;
        public string Short_term_temp;

        public string Name;
        public string Column_title;
        public string Area;
        public string Number_of_zones;
        public string Zone_number;

        public string Frame_title;
        public string Frame_type;
        public string Beams_number;
        public string Spacing_between_beams;
        public string Weight_per_unit_length;
        public string Inertia_momentum;
        public string Elastic_modulus;
        public string Elastic_section_modulus;
        public string Yielding_strength;

        public string Wind_title;
        public string Load_per_unit_area;
        public string Null_zone;

        public string Panel_title;
        public string Panel_type;
        public string Weight_per_unit_area;
        public string Panel_eccentricity;

        public string Support_title;
        public string Support_type;
        public string Number_of_support;
        public string Spacing_between_supports;
        public string Spacing_between_anchors;
        /// <summary>
        /// No_spacing_between_anchors is the one field in this block that SetTranslationsInPdf does
        /// not assign.
        /// </summary>
        public string No_spacing_between_anchors;
        public string Plate_geometry_width;
        public string Plate_geometry_height;
        public string Bending_eccentricity;
        public string Torsion_eccentricity;
        public string Mortar_layer_thickness;
        public string Support_thickness;
        public string Weight;

        public string Beam_title;
        public string Position;
        public string Fixing_point_title;
        public string Loads_area;
        public string Width;
        public string Height;

        /// <summary>
        /// The keys in this block do not run in sequence: Screw_diameter reads key 1215, while its
        /// neighbours read keys in the 160s and 850s.
        /// </summary>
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
        public string Shear_forcex;
        public string Shear_forcey;

        /// <summary>
        /// Tension_cone_failure reads key 61 and Tension_pullout_failure reads key 58, so key order
        /// does not follow field order here either.
        /// </summary>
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
        /*ETAG001 VERSION*/
        public string Failure_line;
        /// <summary>
        /// Edge, like Failure_line above it, belongs to the run of fields through Beta_text that
        /// SetTranslationsInPdf does not assign.
        /// </summary>
        public string Edge;
        public string CalcofUtilTensionloads;
        public string Notensionapplied_text;
        public string TensionSteelFailure;
        public string Combined_failure;
        public string Tension_noPullout;
        public string Nosplitting_text;
        public string TensionSplittingFailure;
        public string CalcofUtilShearloads;
        public string ShearSteelFailureWithLeverArm;
        public string ShearSteelFailureWithoutLeverArm;
        public string Noleverarmhasbeenapplied;
        public string Noshearapplied_text;
        public string The_anchors_are_divided_into;
        public string Pryout_failure;
        public string Group;
        public string Groups;
        public string Calculationofutilaccordingto;
        public string Beta_text;
        /// <summary>
        /// From here on, SetTranslationsInPdf assigns every field again.
        /// </summary>
        public string noLeverArmWarning;
        public string Combined_utilization_factor_title;
        public string Multiple_use_verification_title;
        public string Beta_multiple_use;
        public string Frame_verification_title;
        public string Elastic_deflection_title;
        public string Bending_resistance_title;
        public string Span_verification;
        public string Cantilever_verification;

        /// <summary>
        /// Takes key 175 when the active result's Verdict is 1 and key 84 otherwise; the fields
        /// below it are read with no condition.
        /// </summary>
        public string approvedproduct_text;
        public string RESULT_title;
        public string remarks;
        public string remarks_text;
        public string important_notice;
        public string important_notice_text;
    }
}
