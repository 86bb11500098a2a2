/*
 * Gathers what a calculation report needs into one object: project inputs, anchor values, engine
 * results and translated labels. Each constructor takes the result of one calculation engine and
 * fills that engine's fields, leaving the other engine's result null. It sets etag001 to false for
 * ZALNERIA and true for ACP. Both constructors build anchorData first, optionally shift anchor
 * numbers, then build project data, an empty translation set and report info. SetTranslationsInPdf
 * depends on construction having run: it reads projectData and, when etag001 is set, the ACP
 * result's splitting groups.
 */
using System.Linq;
using ZALDETIX.Project;
using ZALNERIA.Calculate;

namespace ZALDETIX.Pdf
{
	public class Pdf
	{
		/// <summary>
		/// Built from the engine result in either constructor; only the fields that engine provides
		/// get values, and the rest keep their defaults.
		/// </summary>
		public PdfAnchor anchorData;
		public PdfProjectData projectData;
		/// <summary>
		/// Set only by the ZALNERIA constructor; the ACP path leaves it null, which the verdict
		/// check in SetTranslationsInPdf tests for.
		/// </summary>
		public ResultData resultData = null;
		/// <summary>
		/// Set only by the ACP constructor and null otherwise; the verdict check in
		/// SetTranslationsInPdf also tests it for null.
		/// </summary>
		public ZALNERIA.ACP.Calculate.Calculate ACPResultData = null;
		public PdfTranslations pdfWords;
		public PdfInfo pdfInfo;

		/// <summary>
		/// Marks which engine is behind this report. SetTranslationsInPdf reads ACPResultData's
		/// splitting groups only when this is true, so a ZALNERIA report never dereferences the
		/// null field there.
		/// </summary>
		public bool etag001;
		/// <summary>
		/// Holds method flags and concrete values from the ACP result; the ZALNERIA path gets the
		/// parameterless instance, with every method flag false and the numbers at zero.
		/// </summary>
		public PdfCalcVariables calcVariables;

		/// <summary>
		/// Constructor for the ZALNERIA engine; with polishData it rewrites anchor numbers in place
		/// inside inputCalcData, so the caller's result object is changed too.
		/// </summary>
		public Pdf(ZALDETIX.Project.Base inputProject, ZALNERIA.Calculate.Calculate inputCalcData, bool isDebug, bool polishData)
		{
			this.anchorData = new PdfAnchor(inputCalcData);
			// Must be assigned before the polish step, which walks frames, beams and supports
			// through this field.
			this.resultData = inputCalcData.resultData;

			// Anchor numbers arrive zero-based and the report shows them one-based, e.g. a group
			// holding anchors 0 and 2 prints as 1 and 3. Only the first report of a calculation
			// polishes them, so a second one does not shift them again to 2 and 4.
			if (polishData)
			{
				this.resultData.frames.ForEach(frame =>
				{
					frame.beams.ForEach(beam =>
					{
						beam.support.ForEach(support =>
						{
							support.concreteConeFailure.anchorGroups.ForEach(group =>
							{
								// Select builds a new list that replaces the old one on the group,
								// so the group object changes but any other reference to the old
								// list still sees zero-based numbers. The same step repeats for
								// edge failure and for the case with no concrete base material.
								group.anchorsInvolved = group.anchorsInvolved.Select(anchor => anchor + 1).ToList();
							});

							support.concreteEdgeFailure.anchorGroups.ForEach(group =>
							{
								group.anchorsInvolved = group.anchorsInvolved.Select(anchor => anchor + 1).ToList();
							});

							support.noConcreteBaseMaterial.anchorGroups.ForEach(group =>
							{
								group.anchorsInvolved = group.anchorsInvolved.Select(anchor => anchor + 1).ToList();
							});
						});
					});
				});
			}

			// Built after polishing from the project inputs alone, independent of the engine
			// result.
			this.projectData = new PdfProjectData(inputProject);
			// Translations in the Pdf itself...
			this.pdfWords = new PdfTranslations();

			// With etag001 false, SetTranslationsInPdf skips the ACP splitting groups and leaves
			// splittingGroupsOmitted empty.
			this.etag001 = false;
			this.calcVariables = new PdfCalcVariables();

			// Report info starts with empty names and versions and with both paths at the unpack
			// directory; isDebug is the only value taken from the caller.
			this.pdfInfo = new PdfInfo(isDebug);

			PolishData();
		}

		/// <summary>
		/// Constructor for the ACP engine; like the other one, with polishData it shifts anchor
		/// numbers to one-based inside the caller's calculation object.
		/// </summary>
		public Pdf(ZALDETIX.Project.Base inputProject, ZALNERIA.ACP.Calculate.Calculate inputCalcData, bool isDebug, bool polishData)
		{
			this.anchorData = new PdfAnchor(inputCalcData);
			// The shift steps below reach the groups through this field, so it has to be set
			// first.
			this.ACPResultData = inputCalcData;

			if (polishData)
			{
				// Seven group lists under finalData get the same one-based shift, each in its own
				// ForEach; a group holding anchors 0 and 1 ends up with 1 and 2.
				this.ACPResultData.finalData.tensionConcreteConeFailure.concreteConeFailureGroup.ForEach(group =>
				{
					group.anchorId = group.anchorId.Select(anchor => anchor + 1).ToList();
				});

				this.ACPResultData.finalData.dev5ConcreteConeFailure.concreteConeFailureGroup.ForEach(group =>
				{
					group.anchorId = group.anchorId.Select(anchor => anchor + 1).ToList();
				});

				this.ACPResultData.finalData.tensionsplittingFailure.splittingFailureGroup.ForEach(group =>
				{
					group.anchorId = group.anchorId.Select(anchor => anchor + 1).ToList();
				});

				this.ACPResultData.finalData.tensionCombinedFailure.combinedFailureGroup.ForEach(group =>
				{
					group.anchorId = group.anchorId.Select(anchor => anchor + 1).ToList();
				});

				this.ACPResultData.finalData.shearConcreteConeFailure.concreteConeFailureGroup.ForEach(group =>
				{
					group.anchorId = group.anchorId.Select(anchor => anchor + 1).ToList();
				});

				this.ACPResultData.finalData.shearCombinedFailure.combinedFailureGroup.ForEach(group =>
				{
					group.anchorId = group.anchorId.Select(anchor => anchor + 1).ToList();
				});

				this.ACPResultData.finalData.methodBVerifications.concreteConeFailureGroup.ForEach(group =>
				{
					group.anchorId = group.anchorId.Select(anchor => anchor + 1).ToList();
				});

				// Edge cases go one level deeper: each edge case holds a list of shear failure
				// bodies, and each body's anchorId list is shifted on its own.
				this.ACPResultData.finalData.edgeCaseList.ForEach(edge =>
				{
					edge.shearFailBodyList.ForEach(shear =>
					{
						shear.anchorId = shear.anchorId.Select(anchor => anchor + 1).ToList();
					});
				});
			}

			this.projectData = new PdfProjectData(inputProject);
			// Translations in the Pdf itself...
			this.pdfWords = new PdfTranslations();
			
			this.pdfInfo = new PdfInfo(isDebug);
			// From here on, SetTranslationsInPdf reads ACPResultData's splitting groups, so
			// finalData and its splitting group list must be present.
			this.etag001 = true;
			// Unlike the ZALNERIA path, the calculation variables are read from the ACP result,
			// including the derived methodA flag.
			this.calcVariables = new PdfCalcVariables(inputCalcData);

			PolishData();
		}

		private void PolishData()
		{
		}

		/// <summary>
		/// Fills each label in pdfWords by passing a numeric text key to Helper.Helper.getWords.
		/// Most labels are plain lookups; a few depend on the project's material, its fire settings
		/// or the engine result. Some keys feed two labels: 168 for both Setting_depth and
		/// bonded_setting_depth, and 49 for both tension and the start of concreteConeFailure.
		/// </summary>
		public void SetTranslationsInPdf()
		{
			#region translations

			pdfWords.ceiling_design = Helper.Helper.getWords("830");
			pdfWords.rib_ceiling_design = Helper.Helper.getWords("831");
			pdfWords.plumbing_design = Helper.Helper.getWords("833");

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
			pdfWords.Base_material_title = Helper.Helper.getWords("609");
			pdfWords.Bm_category = Helper.Helper.getWords("664");
			pdfWords.Bm_condition_of_joints = Helper.Helper.getWords("839");
			pdfWords.Bm_ID = Helper.Helper.getWords("665");
			pdfWords.Bm_class_ID = Helper.Helper.getWords("666");
			pdfWords.Bm_thickness = Helper.Helper.getWords("590");
			pdfWords.Long_term_temp = Helper.Helper.getWords("668");
			pdfWords.Short_term_temp = Helper.Helper.getWords("669");
			pdfWords.Name = Helper.Helper.getWords("400");
			pdfWords.Normal_weight_concrete = Helper.Helper.getWords("763");
			pdfWords.Prestressed_slabs = Helper.Helper.getWords("765");
			pdfWords.Zone_number = Helper.Helper.getWords("673");

			pdfWords.Panel_title = Helper.Helper.getWords("685");
			pdfWords.Pipe_title = Helper.Helper.getWords("1223");
			pdfWords.Weight_per_unit_area = Helper.Helper.getWords("687");
			pdfWords.Weight_per_unit_length = Helper.Helper.getWords("678");

			pdfWords.Support_title = Helper.Helper.getWords("689");
			pdfWords.Support_type = Helper.Helper.getWords("690");
			pdfWords.Number_of_support = Helper.Helper.getWords("691");
			pdfWords.Plate_geometry_width = Helper.Helper.getWords("693");
			pdfWords.Plate_geometry_height = Helper.Helper.getWords("694");
			pdfWords.Mortar_layer_thickness = Helper.Helper.getWords("697");
			pdfWords.Support_thickness = Helper.Helper.getWords("698");

			pdfWords.Geometric_assignments_title = Helper.Helper.getWords("800");
			pdfWords.Design_case = Helper.Helper.getWords("788");
			pdfWords.Edge_distances = Helper.Helper.getWords("801");
			pdfWords.Number_of_anchorage_points = Helper.Helper.getWords("802");

			pdfWords.Geometry_title = Helper.Helper.getWords("748");
			pdfWords.Spacing_supports_1 = Helper.Helper.getWords("803");
			pdfWords.Spacing_supports_2 = Helper.Helper.getWords("804");
			pdfWords.Spacing_between_supports = Helper.Helper.getWords("779");
			pdfWords.Spacing_between_anchors = Helper.Helper.getWords("692");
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
			// The material-specific line is built only for an ID above zero; an ID of zero or
			// below gives an empty label rather than a bare suffix.
			if (projectData.material.ID > 0)
				pdfWords.Other_material_verification = projectData.material.name + " " + Helper.Helper.getWords("974");
			else
				pdfWords.Other_material_verification = "";
			pdfWords.Anchor_group_number = Helper.Helper.getWords("862");
			pdfWords.Lever_arm_applied = Helper.Helper.getWords("784");
			pdfWords.noLeverArmWarning = Helper.Helper.getWords("888");

			pdfWords.Combined_utilization_factor_title = Helper.Helper.getWords("1028");
			pdfWords.Concrete_combined_utilization_factor = Helper.Helper.getWords("725");
			pdfWords.Multiple_use_verification_title = Helper.Helper.getWords("726");
			pdfWords.Beta_multiple_use = Helper.Helper.getWords("727");
			pdfWords.Redundant_verification_title = Helper.Helper.getWords("1230");

			pdfWords.Frame_verification_title = Helper.Helper.getWords("728");
			pdfWords.Elastic_deflection_title = Helper.Helper.getWords("729");
			pdfWords.Bending_resistance_title = Helper.Helper.getWords("730");
			pdfWords.Span_verification = Helper.Helper.getWords("731");
			pdfWords.Cantilever_verification = Helper.Helper.getWords("732");

			pdfWords.remarks = Helper.Helper.getWords("587");
			pdfWords.remarks_text = Helper.Helper.getWords("1217");
			pdfWords.important_notice = Helper.Helper.getWords("395");
			pdfWords.important_notice_text = Helper.Helper.getWords("1218");

			pdfWords.Fire_design = Helper.Helper.getWords("539");
			pdfWords.Fire_duration = Helper.Helper.getWords("540");
			pdfWords.Fire_exposure = Helper.Helper.getWords("541");
			pdfWords.One_side = Helper.Helper.getWords("542");
			pdfWords.More_than_one_side = Helper.Helper.getWords("543");

			pdfWords.calcofUtilTensionLoads = Helper.Helper.getWords("55");
			pdfWords.tensionSteelFailure = Helper.Helper.getWords("56");
			pdfWords.noTensionApplied_text = Helper.Helper.getWords("85");
			pdfWords.tension = Helper.Helper.getWords("49");
			pdfWords.combined_failure = Helper.Helper.getWords("326");

			pdfWords.bonded_setting_depth = Helper.Helper.getWords("168");
			pdfWords.effective_anchorage_depth = Helper.Helper.getWords("169");

			pdfWords.the_anchors_are_divided_into = Helper.Helper.getWords("597");
			pdfWords.group = Helper.Helper.getWords("595");
			pdfWords.groups = Helper.Helper.getWords("596");
			pdfWords.group_No = Helper.Helper.getWords("636");
			// Two lookups joined by a spaced dash: the text of key 49, then " - ", then the text
			// of key 62.
			pdfWords.concreteConeFailure = Helper.Helper.getWords("49") + " - " + Helper.Helper.getWords("62");
			pdfWords.verificationPerformed_text = Helper.Helper.getWords("599");
			pdfWords.tensionSplittingFailure = Helper.Helper.getWords("63");
			pdfWords.thickness_of_base_material = Helper.Helper.getWords("608");
			pdfWords.required_minimum_thickness = Helper.Helper.getWords("598");
			// With fire design on, the no-splitting text is two lookups joined by a dash; without
			// it, a single key is used.
			if (projectData.fire.enabled)
				pdfWords.noSplitting_text = Helper.Helper.getWords("64") + " - " + Helper.Helper.getWords("65");
			else
				pdfWords.noSplitting_text = Helper.Helper.getWords("66");

			// Only ACP reports carry splitting groups; the ZALNERIA path goes straight to the
			// empty label.
			if (etag001)
			{
				int counter = 0;
				pdfWords.splittingGroupsOmitted = "";
				// Counts the groups whose splitting value was not calculated and sets the notice
				// when any is found. With three groups and one uncalculated, counter ends at 1 and
				// the notice stays. With all three uncalculated, counter equals the count and the
				// notice is cleared. With no groups, 0 equals 0 and the label stays empty.
				for (int i = 0; i < ACPResultData.finalData.tensionsplittingFailure.splittingFailureGroup.Count; i++)
				{
					if (!ACPResultData.finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal.calculated)
					{
						counter++;
						pdfWords.splittingGroupsOmitted = Helper.Helper.getWords("1172");
					}
				}
				if (ACPResultData.finalData.tensionsplittingFailure.splittingFailureGroup.Count == counter)
					pdfWords.splittingGroupsOmitted = "";
			}
			else
				pdfWords.splittingGroupsOmitted = "";

			pdfWords.calcofUtilShearLoads = Helper.Helper.getWords("67");
			pdfWords.shearSteelFailureWithoutLeverArm = Helper.Helper.getWords("70");
			pdfWords.noShearApplied_text = Helper.Helper.getWords("86");
			pdfWords.shearSteelFailureWithLeverArm = Helper.Helper.getWords("71");
			pdfWords.noLeverArmHHasBeenApplied = Helper.Helper.getWords("106");
			pdfWords.concretePryoutFailure = Helper.Helper.getWords("74");
			pdfWords.shear = Helper.Helper.getWords("50");
			pdfWords.pryout_failure = Helper.Helper.getWords("611");

			// Verdict
			pdfWords.Strength_class = Helper.Helper.getWords("594");
			pdfWords.Joints_visibility_text = Helper.Helper.getWords("840");
			// Joints visibility picks one of two keys from a boolean, so it always gets a label,
			// unlike the joints condition below.
			pdfWords.Joints_visibility = projectData.material.jointsVisibility ? Helper.Helper.getWords("845") : Helper.Helper.getWords("846");

			// A passing verdict is the value 1 on whichever engine result is present; any other
			// value, or neither result present, gives the other text.
			if ((ACPResultData != null && ACPResultData.finalData.Verdict == 1) || (resultData != null && resultData.Verdict == 1))
			{
				pdfWords.approvedproduct_text = Helper.Helper.getWords("175");
			}
			else
			{
				pdfWords.approvedproduct_text = Helper.Helper.getWords("84");
			}

			pdfWords.RESULT_title = Helper.Helper.getWords("398");

			// Each of the four joint types maps to its own key; any other value leaves
			// Joints_condition as an empty string.
			switch (projectData.material.joints_type)
			{
				case Joints.FILLED:
					pdfWords.Joints_condition = Helper.Helper.getWords("841");
					break;
				case Joints.NOT_FILLED:
					pdfWords.Joints_condition = Helper.Helper.getWords("842");
					break;
				case Joints.INTERLOCKING:
					pdfWords.Joints_condition = Helper.Helper.getWords("843");
					break;
				case Joints.GLUED:
					pdfWords.Joints_condition = Helper.Helper.getWords("844");
					break;
				default:
					pdfWords.Joints_condition = string.Empty;
					break;
			}

			#endregion
		}
	}
}
