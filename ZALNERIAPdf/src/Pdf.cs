/*
 * Builds the report model for one project by copying project input and calculation results into
 * Pdf* objects. It accepts results from either of two calculation engines, ZALNERIA.Calculate or
 * ZALNERIA.ACP.Calculate. The constructor chosen decides which result field is filled and sets
 * etag001 to record that path. It can also rescale force values inside the result objects by
 * dividing them by 1000 in place. SetTranslationsInPdf runs separately to fill pdfWords with
 * localized labels, and it reads whichever result field is non-null to pick the verdict text.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNERIA.Calculate;
using ZALNERIA.Project;
using ZALNERIA.ACP.Calculate;

namespace ZALNERIA.Pdf
{
    /// <summary>
    /// Holds everything the report needs as public fields. Each constructor assigns only one of
    /// resultData and ACPResultData, so readers must check etag001, or test for null, before using
    /// either.
    /// </summary>
    public class Pdf
    {
        /// <summary>
        /// Anchor properties for the report, built by the PdfAnchor constructor that matches the
        /// calculation engine in use.
        /// </summary>
        public PdfAnchor anchorData;
        public PdfProjectData projectData;
        /// <summary>
        /// Results of the ZALNERIA.Calculate path; assigned only by the first constructor, so it is
        /// null after the ACP constructor.
        /// </summary>
        public ZALNERIA.Calculate.ResultData resultData;
        /// <summary>
        /// The whole ACP calculation object, not just its results; assigned only by the second
        /// constructor.
        /// </summary>
        public ZALNERIA.ACP.Calculate.Calculate ACPResultData;
        /// <summary>
        /// Labels for the report; created empty by both constructors and filled only when
        /// SetTranslationsInPdf is called.
        /// </summary>
        public PdfTranslations pdfWords;
        public PdfInfo pdfInfo;
        /// <summary>
        /// True when built from the ACP calculation, false when built from ZALNERIA.Calculate.
        /// </summary>
        public bool etag001;
        /// <summary>
        /// Which verification methods the report covers; all three flags are false on the
        /// ZALNERIA.Calculate path.
        /// </summary>
        public PdfCalcVariables calcVariables;


        /// <summary>
        /// With polishData true, the frame values inside inputCalcData.resultData are divided by
        /// 1000 in place. The caller's result object therefore changes too, and building a second
        /// Pdf from it with polishData true divides the values again.
        /// </summary>
        public Pdf(Base inputProject, ZALNERIA.Calculate.Calculate inputCalcData, bool isDebug, bool polishData)
        {
            anchorData = new PdfAnchor(inputCalcData);
            resultData = inputCalcData.resultData;
            projectData = new PdfProjectData(inputProject);
            pdfWords = new PdfTranslations();
            pdfInfo = new PdfInfo(inputProject, isDebug);
            // False marks the ZALNERIA.Calculate path. Only ACPResultData is left null here.
            etag001 = false;
            calcVariables = new PdfCalcVariables();
            if (polishData)
            {
                // Only frames are scaled on this path; unlike the ACP constructor, there is no
                // group list to scale.
                PolishFrameData(this.resultData.frames);
            }
        }

        public Pdf(Base inputProject, ZALNERIA.ACP.Calculate.Calculate inputCalcData, bool isDebug, bool polishData)
        {
            anchorData = new PdfAnchor(inputCalcData);
            ACPResultData = inputCalcData;
            projectData = new PdfProjectData(inputProject);
            pdfWords = new PdfTranslations();
            pdfInfo = new PdfInfo(inputProject, isDebug);
            etag001 = true;
            // methodA is always false here, while methodB and methodC are taken from the
            // calculation as they are.
            calcVariables = new PdfCalcVariables(false, inputCalcData.methodB, inputCalcData.methodC);
            if (polishData)
            {
                // Both lists belong to the caller's calculation object. Scaling them twice, for
                // example by building two Pdf objects with polishData true, divides every value by
                // 1,000,000.
                PolishFrameData(this.ACPResultData.framesList);
                PolishGroupData(this.ACPResultData.finalDataList);
            }


        }

        /// <summary>
        /// Divides the group-level values of every CalcData entry by 1000. For each method B
        /// cone-failure group this covers nsdg, f0rd and frd; for method C it covers frd; and it
        /// covers every value of combinedLoadOnAnchor. For example, nsdg 12500 becomes 12.5. Every
        /// entry is expected to carry methodBVerifications.
        /// </summary>
        private void PolishGroupData(List<CalcData> finalDataList)
        {

            foreach (CalcData cData in finalDataList)
            {
                foreach (ConcreteConeFailureGroup item in cData.methodBVerifications.concreteConeFailureGroup)
                {
                    item.nsdg = item.nsdg / 1000.0;
                    item.TensConFailVal.f0rd /= 1000.0;
                    item.TensConFailVal.frd /= 1000.0;
                }
                // Method C results can be absent; in that case only the method B groups and the
                // combined loads are scaled.
                if (cData.methodCVerifications != null) {
                    cData.methodCVerifications.frd /= 1000.0;
                }
                // Builds a new list with each value divided by 1000 and replaces the reference,
                // instead of changing the existing list; an empty list stays empty.
                cData.combinedLoadOnAnchor = cData.combinedLoadOnAnchor.Select(x => x = x / 1000.0).ToList();
            }
        }
        /// <summary>
        /// Walks frames, then beams, then fixing points (support), and divides force values by 1000
        /// in place. This covers nsdg and nrkcc of each cone-failure anchor group, vsdedge and vrkc
        /// of each edge group, and n, vx, vy and v of each anchor. For example, an anchor with n =
        /// 8000 and v = 1500 ends with 8 and 1.5. An empty list at any level is simply skipped.
        /// </summary>
        private void PolishFrameData(List<CalcFrame> frames)
        {

            foreach (CalcFrame cframe in frames)
            {

                foreach (CalcBeam cBeam in cframe.beams)
                {

                    foreach (CalcFixingPoints cFixingPoints in cBeam.support)
                    {
                       

                        foreach (CalcAnchorGroup cAnchorGroup in cFixingPoints.concreteConeFailure.anchorGroups)
                        {

                            cAnchorGroup.nsdg = cAnchorGroup.nsdg / 1000.0;
                            cAnchorGroup.nrkcc = cAnchorGroup.nrkcc / 1000.0;
                        }

                        // Edge failure nests one level deeper than cone failure: each anchor group
                        // holds its own edgeGroup list, and only the values in those inner lists
                        // are scaled.
                        foreach (CalcAnchorGroup cAnchorGroup_edgeFailure in cFixingPoints.concreteEdgeFailure.anchorGroups)
                        {
                            foreach (ShearEdgeGroup item in cAnchorGroup_edgeFailure.edgeGroup)
                            {
                                item.vsdedge /= 1000.0;
                                item.vrkc /= 1000.0;
                            }
                        }

                        // v is scaled on its own rather than recomputed from vx and vy, so all
                        // four values keep their ratios; for example, vx 900, vy 1200 and v 1500
                        // become 0.9, 1.2 and 1.5.
                        foreach (var item in cFixingPoints.anchors)
                        {
                            item.n /= 1000.0;
                            item.vx /= 1000.0;
                            item.vy /= 1000.0;
                            item.v /= 1000.0;
                        }

                    }

                }
            }

        }

        /// <summary>
        /// Fills each pdfWords field it names by looking up Helper.Helper.getWords with a numeric
        /// key string. The keys do not follow field order, so a new label needs its own explicit
        /// line here. Until this method runs, the fields created by the constructors stay unset.
        /// </summary>
        public void SetTranslationsInPdf()
        {
            /*Common words*/

            pdfWords.Project = Helper.Helper.getWords("37");
            pdfWords.Reference_code = Helper.Helper.getWords("38");
            pdfWords.Design_office = Helper.Helper.getWords("39");
            pdfWords.Person_in_charge = Helper.Helper.getWords("40");
            pdfWords.Construction_office = Helper.Helper.getWords("41");

            pdfWords.Selected_product_title = Helper.Helper.getWords("853");
            pdfWords.Anchor_name = Helper.Helper.getWords("854");
            pdfWords.Approval = Helper.Helper.getWords("163");
            pdfWords.Anchor_size = Helper.Helper.getWords("855");
            pdfWords.Anchor_reference_code = Helper.Helper.getWords("161");

            pdfWords.Input_data_title = Helper.Helper.getWords("7");
            pdfWords.Project_area_title = Helper.Helper.getWords("754");
            pdfWords.Number_of_columns = Helper.Helper.getWords("507");
            pdfWords.Depth = Helper.Helper.getWords("867");

            pdfWords.Base_material_title = Helper.Helper.getWords("609");
            pdfWords.Bm_category = Helper.Helper.getWords("664");
            pdfWords.Bm_condition_of_joints = Helper.Helper.getWords("839");
            pdfWords.Bm_ID = Helper.Helper.getWords("665");
            pdfWords.Bm_class_ID = Helper.Helper.getWords("666");
            pdfWords.Bm_thickness = Helper.Helper.getWords("590");
            pdfWords.Long_term_temp = Helper.Helper.getWords("668");
            pdfWords.Short_term_temp = Helper.Helper.getWords("669");

            pdfWords.Name = Helper.Helper.getWords("400");
            pdfWords.Column_title = Helper.Helper.getWords("670");
            pdfWords.Area = Helper.Helper.getWords("671");
            pdfWords.Number_of_zones = Helper.Helper.getWords("672");
            pdfWords.Zone_number = Helper.Helper.getWords("673");

            pdfWords.Frame_title = Helper.Helper.getWords("674");
            pdfWords.Frame_type = Helper.Helper.getWords("675");
            pdfWords.Beams_number = Helper.Helper.getWords("676");
            pdfWords.Spacing_between_beams = Helper.Helper.getWords("677");
            pdfWords.Weight_per_unit_length = Helper.Helper.getWords("678");
            pdfWords.Inertia_momentum = Helper.Helper.getWords("679");
            pdfWords.Elastic_modulus = Helper.Helper.getWords("680");
            pdfWords.Elastic_section_modulus = Helper.Helper.getWords("681");
            pdfWords.Yielding_strength = Helper.Helper.getWords("682");

            pdfWords.Wind_title = Helper.Helper.getWords("683");
            pdfWords.Load_per_unit_area = Helper.Helper.getWords("684");
            pdfWords.Null_zone = Helper.Helper.getWords("863");

            pdfWords.Panel_title = Helper.Helper.getWords("685");
            pdfWords.Panel_type = Helper.Helper.getWords("686");
            pdfWords.Weight_per_unit_area = Helper.Helper.getWords("687");
            pdfWords.Panel_eccentricity = Helper.Helper.getWords("688");

            pdfWords.Support_title = Helper.Helper.getWords("689");
            pdfWords.Support_type = Helper.Helper.getWords("690");
            pdfWords.Number_of_support = Helper.Helper.getWords("691");
            pdfWords.Spacing_between_supports = Helper.Helper.getWords("779");
            pdfWords.Spacing_between_anchors = Helper.Helper.getWords("692");
            pdfWords.Plate_geometry_width = Helper.Helper.getWords("693");
            pdfWords.Plate_geometry_height = Helper.Helper.getWords("694");
            pdfWords.Bending_eccentricity = Helper.Helper.getWords("695");
            pdfWords.Torsion_eccentricity = Helper.Helper.getWords("696");
            pdfWords.Mortar_layer_thickness = Helper.Helper.getWords("697");
            pdfWords.Support_thickness = Helper.Helper.getWords("698");
            pdfWords.Weight = Helper.Helper.getWords("699");

            pdfWords.Beam_title = Helper.Helper.getWords("700");
            pdfWords.Position = Helper.Helper.getWords("701");
            pdfWords.Fixing_point_title = Helper.Helper.getWords("702");
            pdfWords.Loads_area = Helper.Helper.getWords("703");
            pdfWords.Width = Helper.Helper.getWords("704");
            pdfWords.Height = Helper.Helper.getWords("705");

            pdfWords.Anchor_title = Helper.Helper.getWords("576");
            pdfWords.Anchor_data_title = Helper.Helper.getWords("600");
            pdfWords.Anchor_thread_diameter = Helper.Helper.getWords("164");
            pdfWords.Screw_diameter = Helper.Helper.getWords("1215");
            pdfWords.Outside_anchor_diameter = Helper.Helper.getWords("165");
            pdfWords.Drill_hole_diameter = Helper.Helper.getWords("166");
            pdfWords.Drilled_hole_depth = Helper.Helper.getWords("856");
            pdfWords.Setting_depth = Helper.Helper.getWords("168");
            pdfWords.Anchorage_depth = Helper.Helper.getWords("169");
            pdfWords.Clearence_hole_diameter = Helper.Helper.getWords("170");
            pdfWords.Fixture_thickness = Helper.Helper.getWords("858");
            pdfWords.Spanner = Helper.Helper.getWords("172");
            pdfWords.Max_setting_torque = Helper.Helper.getWords("282");
            pdfWords.Use_category = Helper.Helper.getWords("860");
            pdfWords.Minimum_stud_length = Helper.Helper.getWords("612");

            pdfWords.Design_load_title = Helper.Helper.getWords("708");
            pdfWords.Most_stressed_fixing_point = Helper.Helper.getWords("709");
            pdfWords.Anchor_number = Helper.Helper.getWords("710");
            pdfWords.Tension_force = Helper.Helper.getWords("634");
            pdfWords.Shear_force = Helper.Helper.getWords("635");
            pdfWords.Shear_forcex = Helper.Helper.getWords("713");
            pdfWords.Shear_forcey = Helper.Helper.getWords("714");

            pdfWords.Anchor_verification_title = Helper.Helper.getWords("715");
            pdfWords.Most_stressed_anchor = Helper.Helper.getWords("716");
            pdfWords.Tension_expansion_failure = Helper.Helper.getWords("717");
            pdfWords.Tension_cone_failure = Helper.Helper.getWords("61");
            pdfWords.Tension_pullout_failure = Helper.Helper.getWords("58");
            pdfWords.Shear_expansion_failure = Helper.Helper.getWords("720");
            pdfWords.Shear_expansion_failure_with_lever_arm = Helper.Helper.getWords("721");
            pdfWords.Shear_edge_failure = Helper.Helper.getWords("722");
            pdfWords.Other_material_verification = Helper.Helper.getWords("723");
            pdfWords.Anchor_group_number = Helper.Helper.getWords("862");
            pdfWords.Lever_arm_applied = Helper.Helper.getWords("784");
            pdfWords.noLeverArmWarning = Helper.Helper.getWords("888");
            pdfWords.Combined_utilization_factor_title = Helper.Helper.getWords("725");
            pdfWords.Multiple_use_verification_title = Helper.Helper.getWords("726");
            pdfWords.Beta_multiple_use = Helper.Helper.getWords("727");
            pdfWords.Frame_verification_title = Helper.Helper.getWords("728");
            pdfWords.Elastic_deflection_title = Helper.Helper.getWords("729");
            pdfWords.Bending_resistance_title = Helper.Helper.getWords("730");
            pdfWords.Span_verification = Helper.Helper.getWords("731");
            pdfWords.Cantilever_verification = Helper.Helper.getWords("732");
            // Because && binds tighter than ||, this reads as (ACP result present and its
            // finalData.Verdict is 1) or (ZALNERIA.Calculate result present and its Verdict is 1).
            // The null checks skip whichever result field the constructor left empty. A verdict of
            // 1 selects key 175; anything else, including both results missing, selects key 84.
            if (this.ACPResultData != null && this.ACPResultData.finalData.Verdict == 1 ||
                this.resultData != null && this.resultData.Verdict == 1)
            {
                pdfWords.approvedproduct_text = Helper.Helper.getWords("175");
            }
            else
            {
                pdfWords.approvedproduct_text = Helper.Helper.getWords("84");
            }
            // The result title, remarks and notice texts are read the same way whatever the
            // verdict.
            pdfWords.RESULT_title = Helper.Helper.getWords("398");
            pdfWords.remarks = Helper.Helper.getWords("587");
            pdfWords.remarks_text = Helper.Helper.getWords("1217");
            pdfWords.important_notice = Helper.Helper.getWords("395");
            pdfWords.important_notice_text = Helper.Helper.getWords("1218");
        }
    }

   

}
