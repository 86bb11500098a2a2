/*
 * Runs the anchor calculations for a project over every catalogued assortment and collects one
 * result row per calculated assortment. DoCalculation evaluates the loads, runs the pre-checks and
 * may filter the catalogue. It then sends each assortment to the ETAG 020 or the ETAG 001
 * calculation type, according to its family's assessment text. For each one, the Populate methods
 * copy project and anchor data into a calculation object, ValidateAnchor may mark it unsuitable,
 * and otherwise StartCalc runs. State lives in static fields: the helpers read projectData and
 * mdbData and address the calculation lists by the index cont, so that list entry must exist
 * first. In debug mode, the Print methods write values to a text file through tw.
 */
using System;
using ZALNERIA.Project;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using MU.Data;
using System.IO;
using ZALNERIA.ACP.Calculate;
using System.Linq;
using Settings;

namespace ZALNERIA
{
    /// <summary>
    /// Every field is static and DoCalculation reassigns them at the start of each run. Each call
    /// therefore replaces the previous run's calculations and result rows, and only one run's data
    /// can be held at a time.
    /// </summary>
    public static class DoCalc
    {
        /// <summary>
        /// Result rows in the order of allAssortments, one per assortment whose family passes the
        /// filter and names ETAG 020 or ETAG 001. This covers both unsuitable and calculated
        /// anchors. DoCalculation creates a new list at each run.
        /// </summary>
        public static List<ResultDataView> resDataView;

        /// <summary>
        /// One ETAG 020 calculation per ETAG 020 assortment, in loop order. Entry n is addressed by
        /// indexCalc020 == n while that assortment is processed, and the Populate helpers receive
        /// that value as cont.
        /// </summary>
        public static List<ZALNERIA.Calculate.Calculate> E020calculateList = new List<ZALNERIA.Calculate.Calculate>();
        /// <summary>
        /// The ETAG 001 counterpart of E020calculateList. It is indexed by indexCalc001 in
        /// DoCalculation and by cont in the ACP helpers.
        /// </summary>
        public static List<ZALNERIA.ACP.Calculate.Calculate> E001calculateList = new List<ZALNERIA.ACP.Calculate.Calculate>();

        /// <summary>
        /// First holds the evaluated frames of the run and becomes list entry 0. Each later ETAG
        /// 020 assortment points it at a new object, so after a run it refers to the last one
        /// added.
        /// </summary>
        public static ZALNERIA.Calculate.Calculate E020calculate;
        /// <summary>
        /// The ETAG 001 object currently being filled. Its first instance receives frame copies
        /// before the loop, and later instances are created inside the loop.
        /// </summary>
        public static ZALNERIA.ACP.Calculate.Calculate E001calculate;
        /// <summary>
        /// Catalogue tables read by the loop and the helpers: families, anchors, assortments, base
        /// materials, bulk strengths and temperature rows.
        /// </summary>
        public static ZALNERIAData mdbData;
        public static ZALNERIA.Project.Base projectData;
        /// <summary>
        /// Opened only in debug mode. Every Print method writes through it, so they must not run
        /// unless DoCalculation has opened it.
        /// </summary>
        public static TextWriter tw;

        public static bool isDebug;

        /// <summary>
        /// These initial lists are replaced in DoCalculation by the catalogue lists. The filter may
        /// replace them again with narrowed lists.
        /// </summary>
        public static List<MU.Data.Family> allFamilies = new List<MU.Data.Family>();
        public static List<MU.Data.Anchor> allAnchors = new List<MU.Data.Anchor>();
        public static List<MU.Data.Assortment> allAssortments = new List<MU.Data.Assortment>();
        /// <summary>
        /// Desktop folder plus a fixed file name, joined with a backslash. For example, a desktop
        /// of C:\Users\x\Desktop gives C:\Users\x\Desktop\ZALNERIA_CalcResult.txt.
        /// </summary>
        public static string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\ZALNERIA_CalcResult.txt";
        /// <summary>
        /// Recomputed at each DoCalculation run from the project material and passed to every ETAG
        /// 001 StartCalc call of that run.
        /// </summary>
        public static bool prestressed = false;

        /// <summary>
        /// The caller's WPF progress bar. It is stored here so that setupProgressBar and the loop
        /// can reach it without a parameter.
        /// </summary>
        public static ProgressBar progressBar;

        /// <summary>
        /// The ETAG 020 calculation that the Print methods read. PrintProjectAndEvalData and
        /// PrintTextOutput set it before writing, so each block of output describes the object
        /// handed to those two methods.
        /// </summary>
        public static Calculate.Calculate calculate;

        /// <summary>
        /// Returns false only when the pre-checks report errors, after they have been shown.
        /// Otherwise it returns true once every assortment has been visited. Exceptions from any
        /// step reach the caller.
        /// </summary>
        public static bool DoCalculation(ZALNERIA.Project.Base project, ZALNERIAData dbdata, ProgressBar progress, bool debug)
        {


            // Fresh objects and lists drop every calculation from a previous run. E020calculate
            // must exist before evaluation, because evaluation writes into its resultData.
            E020calculate = new ZALNERIA.Calculate.Calculate();
            E001calculate = new ZALNERIA.ACP.Calculate.Calculate();
            E020calculateList = new List<ZALNERIA.Calculate.Calculate>();
            E001calculateList = new List<ZALNERIA.ACP.Calculate.Calculate>();

            // The helpers read these statics instead of taking parameters, so they must be set
            // before evaluation and the loop.
            mdbData = dbdata;
            projectData = project;
            progressBar = progress;

            // The assortment list is the catalogue's own list reference. Families and anchors are
            // replaced below by sorted copies.
            allFamilies = mdbData.families;
            allAnchors = mdbData.anchors;
            allAssortments = mdbData.assortments;

            // OrderBy with ToList builds new lists, so mdbData's lists keep their order.
            // Assortments are not sorted: without a filter the loop follows their catalogue order.
            allFamilies = allFamilies.OrderBy(x => x.Sort).ToList();
            allAnchors = allAnchors.OrderBy(x => x.Sort).ToList();

            // Chooses between writing the debug text file and running without output.
            isDebug = debug;

            // Both start empty. errorList is replaced by the pre-check result, and validate is
            // replaced at each validated assortment.
            List<string> errorList = new List<string>();
            List<int> validate = new List<int>();

            // Reset before any early return, so a failed pre-check leaves an empty result list
            // rather than the previous run's rows.
            resDataView = new List<ResultDataView>();

            // Evaluation fills E020calculate.resultData, including the frames, before the
            // pre-checks and the frame copies below rely on it.
            Evaluation.StartEvaluation(projectData, E020calculate.resultData);

            // The pre-checks read the evaluated resultData, so they must follow StartEvaluation.
            // An empty list means the project may be calculated.
            errorList = PreCheck.StartPreChecks(projectData, E020calculate.resultData);

            // If pre-checks fail, the messages are shown and the run stops before any file is
            // opened or any progress is set.
            if (errorList.Count != 0)
            {
                // Each error key becomes one bullet line in a single message box.
                DisplayErrorMessage(errorList);
                // After a failed pre-check the field is left null, and no calculation list has any
                // entry.
                E020calculate = null;
                // Returning false tells the caller that nothing was calculated and resDataView is
                // empty.
                return false;
            }
            // Concrete with a catalogued material ID (zero or more) counts as prestressed.
            // Concrete given only by class has a negative ID. The flag is passed to every ETAG 001
            // calculation.
            if (project.material.category == Project.Category.A && project.material.ID >= 0)
            {
                prestressed = true;
            }
            else
            {
                prestressed = false;
            }

            // Holds the value returned by the current StartCalc call. For ETAG 020 it also chooses
            // which ResultDataView constructor builds the row.
            int externalTest = 0;
            // Frame copies that no calculation holds. Each later assortment builds its own copies
            // from these.
            List<Calculate.CalcFrame> auxFrame = new List<Calculate.CalcFrame>();

            // Every calculation needs its own frames. auxFrame keeps untouched copies of the
            // evaluated frames for later assortments, because each calculation changes the frames
            // it holds.
            foreach (Calculate.CalcFrame item in E020calculate.resultData.frames)
            {
                // The first ETAG 001 object receives its frames here. E020calculate keeps the
                // evaluated frames themselves.
                E001calculate.framesList.Add(new Calculate.CalcFrame(item));
                auxFrame.Add(new Calculate.CalcFrame(item));
            }

            #region Filtering
            // The report file on the desktop is overwritten on each debug run. It is closed only
            // when the loop finishes normally.
            if (isDebug)
            {
                // A new StreamWriter on an existing path replaces that file's contents.
                tw = new StreamWriter(path);
                // Writes the evaluation while E020calculate still holds the frames exactly as
                // evaluated, before any StartCalc has run.
                PrintProjectAndEvalData(E020calculate);
            }

            // Filtering replaces the family, anchor and assortment lists, so it must run before
            // setupProgressBar sizes the bar from allAssortments.
            if (projectData.Filter.Active)
            {
                // Replaces allFamilies, allAnchors and allAssortments with the filtered lists.
                filterManager();
            }
            #endregion

            // The bar maximum is the number of assortments, and the loop adds 1 per assortment,
            // including skipped families.
            setupProgressBar();
            // The next free position in E020calculateList. It is passed as cont to every ETAG 020
            // helper.
            int indexCalc020 = 0;
            // The next free position in E001calculateList. It is passed as cont to every ETAG 001
            // helper.
            int indexCalc001 = 0;
            // Each assortment is one anchor-and-length combination and gets one calculation
            // object. indexCalc020 and indexCalc001 always point at the entry just added to their
            // own list. They only advance once that entry's result has been recorded, so list
            // position and counter stay in step.
            foreach (Assortment tempAss in allAssortments)
            {
                // If the assortment's anchor or the anchor's family is missing from the lists,
                // Find returns null and the next line throws.
                Anchor anchor = allAnchors.Find(x => x.ID.Equals(tempAss.AnchorID));
                // Families are matched by the anchor's FamilyID, and anchors by the assortment's
                // AnchorID. With the filter on, these lookups search the narrowed lists.
                Family family = allFamilies.Find(x => x.ID.Equals(anchor.FamilyID));

                // With the filter on, only the ticked families (when any are ticked) are calculated.
                if (!projectData.Filter.Active || projectData.Filter.FamilyID.Count == 0 || projectData.Filter.FamilyID.Contains(anchor.FamilyID.ToString()))
                {
                    // The check is a substring search, so any assessment text containing "ETAG
                    // 020", such as a longer guideline title, selects this branch.
                    if (family.Assessment.Contains("ETAG 020"))
                    {
                        // The first ETAG 020 assortment reuses E020calculate, which already holds
                        // the evaluated frames. Later ones start from a fresh object filled with
                        // copies from auxFrame.
                        if (indexCalc020 > 0)
                        {
                            // A new calculation gets new frame copies from auxFrame. This way,
                            // changes a previous StartCalc made to its frames do not carry over to
                            // this one.
                            E020calculate = new ZALNERIA.Calculate.Calculate();
                            for (int i = 0; i < auxFrame.Count; i++)
                            {
                                E020calculate.resultData.frames.Add(new Calculate.CalcFrame(auxFrame[i]));
                            }
                            // Added at position indexCalc020, because the counter equals the list
                            // count before the add.
                            E020calculateList.Add(E020calculate);
                        }
                        else
                            E020calculateList.Add(E020calculate);
                    }
                    else if (family.Assessment.Contains("ETAG 001"))
                    {
                        // As for ETAG 020, the first ETAG 001 assortment reuses E001calculate,
                        // whose frames were copied before the loop.
                        if (indexCalc001 > 0)
                        {
                            // Same construction as the ETAG 020 branch: a new object with its own
                            // copies of the evaluated frames.
                            E001calculate = new ZALNERIA.ACP.Calculate.Calculate();
                            for (int i = 0; i < auxFrame.Count; i++)
                            {
                                E001calculate.framesList.Add(new Calculate.CalcFrame(auxFrame[i]));
                            }
                            // Added at position indexCalc001, which is the current list count.
                            E001calculateList.Add(E001calculate);
                        }
                        else
                            E001calculateList.Add(E001calculate);
                    }

                    // A family that names neither guideline adds no calculation and produces no
                    // result row. It only advances the progress bar.
                    if (family.Assessment.Contains("ETAG 020"))
                    {
                        // Must follow the Add above, because it indexes
                        // E020calculateList[indexCalc020].
                        PopulateCalculationProjectData(indexCalc020);
                    }
                    else if (family.Assessment.Contains("ETAG 001"))
                    {
                        // Must follow the Add above. It writes into the projectData that the new
                        // ETAG 001 object already carries.
                        PopulateACPCalculationProjectData(indexCalc001);
                    }

                    // Moves the bar one step per visited assortment. With the maximum set to
                    // allAssortments.Count, the bar is full only if every assortment passes the
                    // family filter.
                    progressBar.Value = progressBar.Value + 1;
                    // The loop runs on the UI thread. Invoking an empty delegate at Background
                    // priority lets the dispatcher render the updated progress bar before the next
                    // assortment.
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

                    // Rows for this anchor only. FindAll returns an empty list when the catalogue
                    // has none, and the material helpers then set null data.
                    List<AnchorBaseMaterial> anchorBaseMaterials = mdbData.anchorBaseMaterials.FindAll(x => x.AnchorID.Equals(anchor.ID));
                    // The bulk-strength rows for this anchor across all base materials.
                    // IsChosenStrength later narrows them to the project's material and strength
                    // class.
                    List<AnchorBulk_Strenght> anchorBulk_Strength = mdbData.anchorBulk_Strengths.FindAll(x => x.AnchorID.Equals(anchor.ID));
                    // The anchor and assortment are attached to the shared Family object, so the
                    // populate methods below read family.Anchor.Assortment for this assortment.
                    // The values are overwritten on the next iteration.
                    family.Anchor = anchor;
                    // The Populate methods reach the assortment's Tfix, Tfixmin, Tfixmax and ID
                    // through this chain, so it must be set before they run.
                    family.Anchor.Assortment = tempAss;
                    // An exception in any step below ends the run at this assortment. Rows already
                    // added stay in resDataView.
                    try
                    {
                        if (family.Assessment.Contains("ETAG 020"))
                        {
                            // The ETAG 020 helpers write into anchorData fields, so a new
                            // AnchorData is created first. This also discards any anchor values
                            // left in a reused object.
                            E020calculateList[indexCalc020].anchorData = new Calculate.AnchorData();
                            // Sets base-material data and concrete strengths first, then the
                            // catalogue anchor values and partial factors.
                            PopulateAnchorData(family, anchorBaseMaterials, anchorBulk_Strength, indexCalc020);

                        }
                        if (family.Assessment.Contains("ETAG 001"))
                        {
                            // Runs before the material data. For mechanical families on a
                            // catalogued material, PopulateACPMaterialData then overwrites frk,
                            // fck and fckcube with the bulk-strength row's values.
                            PopulateACPAnchorData(family, indexCalc001);
                            PopulateACPMaterialData(family, anchorBaseMaterials, anchorBulk_Strength, indexCalc001);
                        }
                        #region validateAnchor
                        if (family.Assessment.Contains("ETAG 020"))
                        {
                            // The ETAG 020 overload receives resultData and anchorData separately.
                            // It returns a list of reason codes, which is empty when the anchor is
                            // suitable.
                            validate = ValidateAnchor.StartValidateAnchor(projectData, E020calculateList[indexCalc020].resultData, E020calculateList[indexCalc020].anchorData, family.Assessment);
                        }
                        else if (family.Assessment.Contains("ETAG 001"))
                        {
                            // The ETAG 001 overload receives the whole calculation object.
                            validate = ValidateAnchor.StartValidateAnchor(projectData, E001calculateList[indexCalc001], family.Assessment);
                        }


                        // A non-empty list holds the codes of reasons why the anchor is
                        // unsuitable. The calculation is skipped and a result row is built from
                        // those reasons.
                        if (validate.Count != 0)
                        {
                            if (family.Assessment.Contains("ETAG 020"))
                            {
                                // Stores the reason texts in resultData before ResultDataView
                                // reads them.
                                PopulateUsuitableReasonsList(validate, indexCalc020);
                                ResultDataView r = new ResultDataView(family, E020calculateList[indexCalc020]);
                                resDataView.Add(r);
                                // The counter advances only after the row has read entry
                                // indexCalc020, so the next assortment adds and uses the following
                                // position.
                                indexCalc020 += 1;
                            }
                            else if (family.Assessment.Contains("ETAG 001"))
                            {
                                // Stores the reasons in finalData, which the ETAG 001 row reads.
                                Populate001UsuitableReasonsList(validate, indexCalc001);
                                ResultDataView r = new ResultDataView(family, E001calculateList[indexCalc001]);
                                resDataView.Add(r);
                                indexCalc001 += 1;
                            }

                        }
                        else
                        {
                            if (family.Assessment.Contains("ETAG 020"))
                            {
                                // Runs the ETAG 020 calculation on this entry's frames and anchor
                                // data. The integer it returns is passed on to the result row.
                                externalTest = E020calculateList[indexCalc020].StartCalc("zalneria");

                                ResultDataView r;
                                // StartCalc results above 1 are shown with the same constructor
                                // used for unsuitable anchors. Other results use the full project
                                // constructor.
                                if (externalTest > 1)
                                {
                                    // Builds the row the same way as an unsuitable anchor, without
                                    // the project or the file path.
                                    r = new ResultDataView(family, E020calculateList[indexCalc020]);
                                }
                                else
                                {
                                    // Builds the full row from the project, the calculation, the
                                    // StartCalc value and the catalogue file path.
                                    r = new ResultDataView(projectData, family, E020calculateList[indexCalc020], externalTest, mdbData.filepath);
                                }

                                resDataView.Add(r);
                                if (isDebug)
                                    PrintTextOutput(E020calculateList[indexCalc020]);
                                // The counter advances after both the row and the debug output
                                // have read this entry.
                                indexCalc020++;
                            }
                            else if (family.Assessment.Contains("ETAG 001"))
                            {
                                // Every ETAG 001 calculation receives the run's prestressed flag
                                // together with the engine label.
                                externalTest = E001calculateList[indexCalc001].StartCalc("zalneria", prestressed);
                                // Every ETAG 001 row uses the full constructor, whatever value
                                // StartCalc returned.
                                ResultDataView r = new ResultDataView(projectData, family, E001calculateList[indexCalc001], externalTest, mdbData.filepath);
                                resDataView.Add(r);
                                indexCalc001++;
                            }
                        }
                        #endregion
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
            }

            if (isDebug)
            {
                // The writer is closed only after a loop that ran without an exception, and only
                // when it was opened in debug mode.
                tw.Close();
            }
            // True means the loop finished. Individual anchors may still be unsuitable, as their
            // rows show.
            return true;
        }

        /// <summary>
        /// This rebuilds the family, anchor and assortment lists from the filter result. When sizes
        /// are filtered and anchors were returned, only those anchor IDs are kept within each
        /// family. Otherwise every anchor of each kept family is included. usedFamily holds anchor
        /// IDs.
        /// </summary>
        private static void filterManager()
        {
            // These build the replacement catalogue lists. The originals are replaced only at the
            // end.
            List<MU.Data.Family> tempFamilyLList = new List<MU.Data.Family>();
            List<MU.Data.Anchor> tempAnchorsList = new List<MU.Data.Anchor>();
            List<MU.Data.Assortment> tempAssortmentList = new List<MU.Data.Assortment>();
            List<int> usedFamily = new List<int>();

            // Returns the families that pass the filter and, with size filtering, the anchors that
            // pass it. The final true argument is passed through as given.
            ZALNERIA.AnchorsFilter.FilterResult filterResult = AnchorsFilter.filter_family(projectData.Filter, allFamilies, allAnchors, true);

            // With no size filter or no anchor result, usedFamily stays empty and the unrestricted
            // branch below is taken.
            if (projectData.Filter.Size.Count > 0 && filterResult.Anchor != null)
            {
                // Collects the IDs of the anchors that passed, for the membership test below.
                foreach (var item in filterResult.Anchor)
                {
                    usedFamily.Add(item.ID);
                }
            }

            // Family order follows the filter result, and anchors and assortments are gathered in
            // that order.
            tempFamilyLList.AddRange(filterResult.Family);

            foreach (var fam in tempFamilyLList)
            {
                List<MU.Data.Anchor> ancList = new List<MU.Data.Anchor>();

                if (projectData.Filter.Size.Count > 0 && filterResult.Anchor != null)
                {
                    // Keeps only the family's anchors whose IDs passed the size filter. For
                    // example, if a family has anchors 10, 11 and 12 and the filter returned 11
                    // and 12, anchor 10 and its assortments are dropped.
                    ancList.AddRange(allAnchors.Where(x => fam.ID.Equals(x.FamilyID)).Where(x => usedFamily.Contains(x.ID)));

                }
                else
                    ancList.AddRange(allAnchors.Where(x => fam.ID.Equals(x.FamilyID)));

                foreach (var anc in ancList)
                {
                    // Assortments are gathered anchor by anchor. After filtering, the main loop
                    // therefore visits them grouped by family and anchor rather than in catalogue
                    // order.
                    tempAssortmentList.AddRange(allAssortments.Where(x => x.AnchorID.Equals(anc.ID)));
                    tempAnchorsList.Add(anc);
                }
            }
            // These three assignments replace the lists that DoCalculation and setupProgressBar
            // read.
            allFamilies = tempFamilyLList;
            allAssortments = tempAssortmentList;
            allAnchors = tempAnchorsList;
        }


        /// <summary>
        /// Each error key is turned into text by getWords and shown as a bullet line in one message
        /// box. An empty list shows nothing.
        /// </summary>
        public static void DisplayErrorMessage(List<string> errorList)
        {
            // Nothing is shown for an empty list, so callers may pass the pre-check result without
            // testing it.
            if (errorList.Count > 0)
            {
                string errorMessage = "";
                for (int i = 0; i < errorList.Count; i++)
                {
                    // Two keys give two lines, each starting with " - " and ending with a line
                    // break, shown together in one box.
                    errorMessage += " - " + Helper.Helper.getWords(errorList[i].ToString()) + "\n";
                }
                // The box shows only the joined text, with no title or icon.
                System.Windows.MessageBox.Show(errorMessage);
            }
        }

        /// <summary>
        /// The macro rectangle, column and zone rectangles, support spacing and frame spacings are
        /// divided by 100 in place. The same object is returned. Calling it twice divides twice, so
        /// 250 becomes 2.5 and then 0.025.
        /// </summary>
        public static Project.Base CmToM(Project.Base projectData)
        {
            // The macro rectangle is rebuilt from its scaled start point, width and height. A 500
            // by 300 rectangle starting at (100, 200) becomes 5 by 3 starting at (1, 2).
            projectData.projectArea.macroRect.UpdateRectangle(new Project.Point(projectData.projectArea.macroRect.GetStartingPoint().X / 100, projectData.projectArea.macroRect.GetStartingPoint().Y / 100), projectData.projectArea.macroRect.GetWidth() / 100, projectData.projectArea.macroRect.GetHeight() / 100);

            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                // Each column rectangle is scaled the same way as the macro rectangle.
                projectData.projectArea.columnList[i].columnRect.UpdateRectangle(new Project.Point(projectData.projectArea.columnList[i].columnRect.GetStartingPoint().X / 100, projectData.projectArea.columnList[i].columnRect.GetStartingPoint().Y / 100), projectData.projectArea.columnList[i].columnRect.GetWidth() / 100, projectData.projectArea.columnList[i].columnRect.GetHeight() / 100);
                for (int ii = 0; ii < projectData.projectArea.columnList[i].zoneList.Count; ii++)
                {
                    // The rectangle of every zone in the column is scaled, including zones marked
                    // isNull.
                    projectData.projectArea.columnList[i].zoneList[ii].zoneRect.UpdateRectangle(new Project.Point(projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetStartingPoint().X / 100, projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetStartingPoint().Y / 100), projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetWidth() / 100, projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetHeight() / 100);

                    // The support spacing and the two frame spacings are divided by 100. For
                    // example, a spacing of 60 becomes 0.6.
                    projectData.projectArea.columnList[i].zoneList[ii].support.ss = projectData.projectArea.columnList[i].zoneList[ii].support.ss / 100;
                    projectData.projectArea.columnList[i].zoneList[ii].frame.s1 = projectData.projectArea.columnList[i].zoneList[ii].frame.s1 / 100;
                    projectData.projectArea.columnList[i].zoneList[ii].frame.s2 = projectData.projectArea.columnList[i].zoneList[ii].frame.s2 / 100;
                }
            }

            // The object passed in is the same one returned, so callers may use either reference.
            return projectData;
        }

        /// <summary>
        /// The minimum and value are reset every run, so a previous run's progress never carries
        /// over.
        /// </summary>
        private static void setupProgressBar()
        {
            // One step per assortment of the current list, which is the filtered list when the
            // filter is on, because this runs after filterManager.
            progressBar.Maximum = allAssortments.Count;
            progressBar.Minimum = 0;
            progressBar.Value = 0;
        }


        /// <summary>
        /// The characteristic pull-out resistance is taken from the C12/15 or C16/20 columns,
        /// according to the temperature range. With C12/15, an unmatched range gives -1 and an
        /// unknown key gives 0. With any other class, both cases give -1. Every class other than
        /// C12/15 uses the C16/20 columns.
        /// </summary>
        static double SetNrkp(MU.Data.Family family, int cont)
        {
            // An exact, case-sensitive comparison: only the text "C12/15" takes the first branch.
            if (projectData.material.concreteClass.Equals("C12/15"))
            {
                // PopulateTempList replaces the temps list of E020calculateList[cont] and returns
                // the matched TempKey. For example, key 3 returns C1215T3.
                switch (PopulateTempList(family, cont))
                {
                    case -1:
                        return -1;
                    case 1:
                        return (double)family.Anchor.C1215T1;
                    case 2:
                        return (double)family.Anchor.C1215T2;
                    case 3:
                        return (double)family.Anchor.C1215T3;
                    case 4:
                        return (double)family.Anchor.C1215T4;
                    case 5:
                        return (double)family.Anchor.C1215T5;
                    default:
                        return 0;
                }
            }
            else
            {
                // For any class other than C12/15, key 2 returns C1620T2. Both -1 and keys outside
                // 1 to 5 return -1.
                switch (PopulateTempList(family, cont))
                {
                    case 1:
                        return (double)family.Anchor.C1620T1;
                    case 2:
                        return (double)family.Anchor.C1620T2;
                    case 3:
                        return (double)family.Anchor.C1620T3;
                    case 4:
                        return (double)family.Anchor.C1620T4;
                    case 5:
                        return (double)family.Anchor.C1620T5;
                    default:
                        return -1;
                }
            }
        }


        /// <summary>
        /// Points the shared calculate field at calc, because PrintVerificationData and its helpers
        /// read only that field.
        /// </summary>
        public static void PrintTextOutput(Calculate.Calculate calc)
        {
            calculate = calc;
            PrintVerificationData();
        }

        /// <summary>
        /// For ETAG 020 only: material ID -1 (concrete by class) writes the concrete failure modes,
        /// while ID 0 or above writes the other-base-material values per frame. The common sections
        /// follow in every case.
        /// </summary>
        private static void PrintVerificationData()
        {
            tw.WriteLine();
            // Concrete given by class is written only when the material ID is exactly -1. Other
            // negative IDs write neither material section and go straight to the common sections.
            if (calculate.anchorData.assessment.Contains("ETAG 020") && projectData.material.ID == -1)
            {
                tw.WriteLine("VERIFICATION ETAG20 CONCRETE family ID: " + calculate.anchorData.dnom);


                // --------------- TENSION --------------- //

                // failure of expansion element
                PrintTensionFailureExpansion();
                tw.WriteLine();
                //pullout failure
                PrintTensionPullOutFailure();
                tw.WriteLine();
                // concrete cone failure
                PrintTensionConcreteConeFailure();
                tw.WriteLine();

                // --------------- SHEAR --------------- // 

                for (int i = 0; i < calculate.resultData.frames.Count; i++)
                {
                    // The frame's column and zone numbers index the project's lists. Lever-arm
                    // supports report the bending-related shear values.
                    if (projectData.projectArea.columnList[calculate.resultData.frames[i].GetColumnNumber()].zoneList[calculate.resultData.frames[i].GetZoneNumber()].support.hasLeverArm == true)
                    {
                        // Writes the heading, then the lever-arm values for frame i.
                        tw.WriteLine("- Shear - failure of expansion element with lever arm");
                        // failure of expansion element
                        PrintShearFailureOfExpansionLeverArm(i);
                        tw.WriteLine();
                    }
                    else
                    {
                        // Writes the heading, then the per-anchor steel values for every beam and
                        // fixing point of frame i.
                        tw.WriteLine("- Shear - failure of expansion element");
                        // failure of expansion element
                        PrintShearFailureOfExpansion(i);
                        tw.WriteLine();
                    }
                }

                // concrete edge failure
                PrintShearConcreteEdge();
            }
            else if (calculate.anchorData.assessment.Contains("ETAG 020") && projectData.material.ID >= 0)
            {
                // Catalogued materials have no concrete failure sections. Each frame writes only
                // its material and, for lever arms, its bending values.
                for (int i = 0; i < calculate.resultData.frames.Count; i++)
                {
                    PrintOtherBaseMaterials(i);
                }
            }

            // multiple use verification
            PrintMultipleUseVerification();

            // combined
            PrintCombined();

            // frame verification
            PrintFrameVerification();

            // most stressed fixing point
            PrintMostStressedFixingPoint();

            tw.WriteLine();
        }

        private static void PrintMostStressedFixingPoint()
        {
            // For each frame, writes the fixing point chosen by the frame's own winning indices,
            // then every anchor of that fixing point.
            tw.WriteLine("MOST STRESSED FixingPoint");
            tw.WriteLine();

            foreach (var frame in calculate.resultData.frames)
            {
                tw.WriteLine("Column: " + frame.columnNumber);
                tw.WriteLine("Zone: " + frame.zoneNumber);

                // The frame's winningBeamIndex selects the beam and winnigFixingPointIndex the
                // fixing point, and maxCombined of that fixing point is written.
                tw.WriteLine("Combined: " + frame.beams[frame.winningBeamIndex].support[frame.winnigFixingPointIndex].maxCombined);

                foreach (var fix in frame.beams[frame.winningBeamIndex].support[frame.winnigFixingPointIndex].anchors)
                {
                    tw.WriteLine("\tAnchor: " + fix.position.X + " " + fix.position.Y);
                    // The tension n of each anchor, which the evaluation section writes in N.
                    tw.WriteLine("\tTension: " + fix.n);
                }
            }

        }

        private static void PrintCombined()
        {
            // Only the heading is written.
            tw.WriteLine("COMBINED");
        }

        private static void PrintFrameVerification()
        {
            // Writes one block per zone of every column, including zones marked isNull.
            tw.WriteLine("FRAME VERIFICATION");

            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                for (int ii = 0; ii < projectData.projectArea.columnList[i].zoneList.Count; ii++)
                {
                    tw.WriteLine("- Evaluation of the elastic deflection of the beam");
                    tw.WriteLine("\tSPAN");
                    // Wind pressure is the one value here that changes from zone to zone. The
                    // other values are single fields of the calculation, so they repeat in every
                    // zone block.
                    tw.WriteLine("\t\tWind pressure: " + projectData.projectArea.columnList[i].zoneList[ii].windPressure);
                    // gammaQ comes from the project's safety factors, not from the calculation.
                    tw.WriteLine("\t\tYq: " + projectData.safetyFactors.gammaQ);
                    tw.WriteLine("\t\ttribareas: " + calculate.tribareas);
                    tw.WriteLine("\t\tqs: " + calculate.qs);
                    tw.WriteLine("\t\tls: " + calculate.ls);
                    tw.WriteLine("\t\tdefls: " + calculate.defls);
                    tw.WriteLine("\tCANTILEVER");
                    tw.WriteLine("\t\tWind pressure: " + projectData.projectArea.columnList[i].zoneList[ii].windPressure);
                    tw.WriteLine("\t\tYq: " + projectData.safetyFactors.gammaQ);
                    tw.WriteLine("\t\ttribareac: " + calculate.tribareac);
                    tw.WriteLine("\t\tqc: " + calculate.qc);
                    tw.WriteLine("\t\tlc: " + calculate.lc);
                    tw.WriteLine("\t\tdefls: " + calculate.defls);
                    tw.WriteLine("- Evaluation of the bending resistance");
                    tw.WriteLine("\tSPAN");
                    // The bending section repeats the zone's wind pressure and gammaQ, followed by
                    // the span moment values.
                    tw.WriteLine("\t\tWind pressure: " + projectData.projectArea.columnList[i].zoneList[ii].windPressure);
                    tw.WriteLine("\t\tYq: " + projectData.safetyFactors.gammaQ);
                    tw.WriteLine("\t\ttribareas: " + calculate.tribareas);
                    tw.WriteLine("\t\tqs: " + calculate.qs);
                    tw.WriteLine("\t\tls: " + calculate.ls);
                    tw.WriteLine("\t\tmsds: " + calculate.msds);
                    tw.WriteLine("\t\tmrdc: " + calculate.mrdc);
                    tw.WriteLine("\tCANTILEVER");
                    tw.WriteLine("\t\tWind pressure: " + projectData.projectArea.columnList[i].zoneList[ii].windPressure);
                    tw.WriteLine("\t\tYq: " + projectData.safetyFactors.gammaQ);
                    tw.WriteLine("\t\ttribareac: " + calculate.tribareac);
                    tw.WriteLine("\t\tqc: " + calculate.qc);
                    tw.WriteLine("\t\tlc: " + calculate.lc);
                    tw.WriteLine("\t\tmsdc: " + calculate.msdc);
                    tw.WriteLine("\t\tmrdc: " + calculate.mrdc);
                }
            }
        }

        private static void PrintMultipleUseVerification()
        {
            tw.WriteLine();
            tw.WriteLine("MULTIPLE USE VERIFICATION: ");
            // A single project-wide tension value is written before the per-frame list.
            tw.WriteLine("\tn3: " + projectData.maxDesignTensionValue.n3_3);
            for (int i = 0; i < calculate.resultData.frames.Count; i++)
            {
                // The frame's column and zone numbers head its fixing-point values.
                tw.WriteLine("\tColumn: " + calculate.resultData.frames[i].GetColumnNumber() + " Zone: " + calculate.resultData.frames[i].GetZoneNumber());
                for (int ii = 0; ii < calculate.resultData.frames[i].beams.Count; ii++)
                {
                    for (int iii = 0; iii < calculate.resultData.frames[i].beams[ii].support.Count; iii++)
                    {
                        // One pair of lines is written per fixing point of each beam, in beam
                        // order.
                        tw.WriteLine("\tbetamultipleuse: " + calculate.resultData.frames[i].beams[ii].support[iii].betamultipleuse);
                        tw.WriteLine("\ttension: " + calculate.resultData.frames[i].beams[ii].support[iii].tension);
                    }
                }
            }
        }

        private static void PrintOtherBaseMaterials(int frameIndex)
        {
            // Frame frameIndex is described by its column and zone numbers, followed by the
            // anchor's material factor and bulk strength.
            tw.WriteLine("\tColumn: " + calculate.resultData.frames[frameIndex].GetColumnNumber() + " Zone: " + calculate.resultData.frames[frameIndex].GetZoneNumber());
            tw.WriteLine("\tgammamaterial: " + calculate.anchorData.gammamaterial);
            tw.WriteLine("\tfrk: " + calculate.anchorData.anchorBulk_Strenght.frk);

            // Supports without a lever arm write the reduction factor alphaRed from resultData.
            if (!projectData.projectArea.columnList[calculate.resultData.frames[frameIndex].GetColumnNumber()].zoneList[calculate.resultData.frames[frameIndex].GetZoneNumber()].support.hasLeverArm)
            {
                tw.WriteLine("\talphared: " + calculate.resultData.alphaRed);
            }
            // Supports with a lever arm write the zone's tfix and mortar thickness together with
            // the anchor's D, mrks and vrks.
            if (projectData.projectArea.columnList[calculate.resultData.frames[frameIndex].GetColumnNumber()].zoneList[calculate.resultData.frames[frameIndex].GetZoneNumber()].support.hasLeverArm)
            {
                tw.WriteLine("\ttfix: " + projectData.projectArea.columnList[calculate.resultData.frames[frameIndex].GetColumnNumber()].zoneList[calculate.resultData.frames[frameIndex].GetZoneNumber()].support.tfix);
                tw.WriteLine("\tDmortar: " + projectData.projectArea.columnList[calculate.resultData.frames[frameIndex].GetColumnNumber()].zoneList[calculate.resultData.frames[frameIndex].GetZoneNumber()].support.dmortar);
                tw.WriteLine("\tD: " + calculate.anchorData.D);
                tw.WriteLine("\tmrks: " + calculate.anchorData.mrks);
                tw.WriteLine("\tvrks: " + calculate.anchorData.vrks);
            }
            tw.WriteLine();
        }

        private static void PrintShearConcreteEdge()
        {
            // Goes through every frame, beam, fixing point and edge anchor group.
            tw.WriteLine("- Shear - concrete edge failure");
            for (int i = 0; i < calculate.resultData.frames.Count; i++)
            {
                tw.WriteLine("\tColumn: " + calculate.resultData.frames[i].GetColumnNumber() + " Zone: " + calculate.resultData.frames[i].GetZoneNumber());
                for (int ii = 0; ii < calculate.resultData.frames[i].beams.Count; ii++)
                {
                    for (int iii = 0; iii < calculate.resultData.frames[i].beams[ii].support.Count; iii++)
                    {
                        for (int iv = 0; iv < calculate.resultData.frames[i].beams[ii].support[iii].concreteEdgeFailure.anchorGroups.Count; iv++)
                        {
                            tw.WriteLine("Group: " + (ii + 1));
                            for (int v = 0; v < calculate.resultData.frames[i].beams[ii].support[iii].concreteEdgeFailure.anchorGroups[iv].edgeGroup.Count; v++)
                            {
                                // One line set is written for each edge entry of the group: the
                                // utilisation and the two edge distances c1 and c2.
                                tw.WriteLine("\tBetasedge: " + calculate.resultData.frames[i].beams[ii].support[iii].concreteEdgeFailure.anchorGroups[iv].edgeGroup[v].betasedge);
                                tw.WriteLine("\tC1: " + calculate.resultData.frames[i].beams[ii].support[iii].concreteEdgeFailure.anchorGroups[iv].edgeGroup[v].c1);
                                tw.WriteLine("\tC2: " + calculate.resultData.frames[i].beams[ii].support[iii].concreteEdgeFailure.anchorGroups[iv].edgeGroup[v].c2);
                            }
                            // The group's edge factor and resistance follow its edge entries.
                            tw.WriteLine("\tpsiedge: " + calculate.resultData.frames[i].beams[ii].support[iii].concreteEdgeFailure.anchorGroups[iv].psiedge);
                            tw.WriteLine("\tvrkc: " + calculate.resultData.frames[i].beams[ii].support[iii].concreteEdgeFailure.anchorGroups[iv].vrkc);
                            tw.WriteLine();
                        }
                    }
                }
            }
        }

        private static void PrintShearFailureOfExpansionLeverArm(int frameIndex)
        {
            // This reads resultData's winningBeam, winningFixingPoint and winningAnchor indices
            // within frame frameIndex. The same indices are used for every frame written.
            tw.WriteLine("\tColumn: " + calculate.resultData.frames[frameIndex].GetColumnNumber() + " Zone: " + calculate.resultData.frames[frameIndex].GetZoneNumber());
            tw.WriteLine("\tBetassteel: " + calculate.resultData.frames[frameIndex].beams[calculate.resultData.winningBeam].support[calculate.resultData.winningFixingPoint].anchors[calculate.resultData.winningAnchor].betassteel);
            tw.WriteLine("\tgammaMS: " + calculate.anchorData.shearGammaMs);
            // When the frame has a lever arm, the fixing point's own vrks is written. Otherwise
            // the catalogue vrks from anchorData is written.
            if (calculate.resultData.frames[frameIndex].leverArm)
            {
                tw.WriteLine("\tvrks: " + calculate.resultData.frames[frameIndex].beams[calculate.resultData.winningBeam].support[calculate.resultData.winningFixingPoint].vrks);
            }
            else
            {
                tw.WriteLine("\tvrks: " + calculate.anchorData.vrks);
            }
            tw.WriteLine("\tmrks: " + calculate.anchorData.mrks);
            tw.WriteLine("\tD: " + calculate.anchorData.D);
            // tfix and the mortar thickness come from the project zone that the frame's column and
            // zone numbers select.
            tw.WriteLine("\ttfix: " + projectData.projectArea.columnList[calculate.resultData.frames[frameIndex].GetColumnNumber()].zoneList[calculate.resultData.frames[frameIndex].GetZoneNumber()].support.tfix);
            tw.WriteLine("\tDmortar: " + projectData.projectArea.columnList[calculate.resultData.frames[frameIndex].GetColumnNumber()].zoneList[calculate.resultData.frames[frameIndex].GetZoneNumber()].support.dmortar);
            tw.WriteLine();
        }

        private static void PrintShearFailureOfExpansion(int frameIndex)
        {
            // Writes the frame header once, then one block per anchor of every beam and fixing
            // point.
            tw.WriteLine("\tColumn: " + calculate.resultData.frames[frameIndex].GetColumnNumber() + " Zone: " + calculate.resultData.frames[frameIndex].GetZoneNumber());
            for (int i = 0; i < calculate.resultData.frames[frameIndex].beams.Count; i++)
            {
                for (int ii = 0; ii < calculate.resultData.frames[frameIndex].beams[i].support.Count; ii++)
                {
                    for (int iii = 0; iii < calculate.resultData.frames[frameIndex].beams[i].support[ii].anchors.Count; iii++)
                    {
                        // The steel shear utilisation is per anchor. The partial factor and
                        // resistance are the anchor's catalogue values, the same in every block.
                        tw.WriteLine("\tBetassteel: " + calculate.resultData.frames[frameIndex].beams[i].support[ii].anchors[iii].betassteel);
                        tw.WriteLine("\tgammaMS: " + calculate.anchorData.shearGammaMs);
                        tw.WriteLine("\tvrks: " + calculate.anchorData.vrks);
                        tw.WriteLine();
                    }
                }
            }
        }

        private static void PrintTensionFailureExpansion()
        {
            // One block per anchor. Each block repeats its frame's column and zone numbers.
            tw.WriteLine("- Tension - failure of expansion element");
            for (int i = 0; i < calculate.resultData.frames.Count; i++)
            {
                for (int ii = 0; ii < calculate.resultData.frames[i].beams.Count; ii++)
                {
                    for (int iii = 0; iii < calculate.resultData.frames[i].beams[ii].support.Count; iii++)
                    {
                        for (int iv = 0; iv < calculate.resultData.frames[i].beams[ii].support[iii].anchors.Count; iv++)
                        {
                            tw.WriteLine("\tColumn: " + calculate.resultData.frames[i].GetColumnNumber() + " Zone: " + calculate.resultData.frames[i].GetZoneNumber());
                            // The steel tension utilisation of this anchor, followed by the
                            // tension partial factor and the catalogue steel resistance.
                            tw.WriteLine("\tBetansteel: " + calculate.resultData.frames[i].beams[ii].support[iii].anchors[iv].betansteel);
                            tw.WriteLine("\tgammaMS: " + calculate.anchorData.tensGammaMs);
                            tw.WriteLine("\tnrks: " + calculate.anchorData.nrks);
                            tw.WriteLine();
                        }
                    }
                }
            }
        }

        private static void PrintTensionPullOutFailure()
        {
            // Has the same layout as the steel block, with the pull-out utilisation and the
            // concrete tension factor and nrkp.
            tw.WriteLine("- Tension - pullout failure");
            for (int i = 0; i < calculate.resultData.frames.Count; i++)
            {
                for (int ii = 0; ii < calculate.resultData.frames[i].beams.Count; ii++)
                {
                    for (int iii = 0; iii < calculate.resultData.frames[i].beams[ii].support.Count; iii++)
                    {
                        for (int iv = 0; iv < calculate.resultData.frames[i].beams[ii].support[iii].anchors.Count; iv++)
                        {
                            tw.WriteLine("\tColumn: " + calculate.resultData.frames[i].GetColumnNumber() + " Zone: " + calculate.resultData.frames[i].GetZoneNumber());
                            // The anchor's own pull-out utilisation. gammaMC and nrkp are
                            // anchor-wide values, the same for every anchor.
                            tw.WriteLine("\tBetanpullout: " + calculate.resultData.frames[i].beams[ii].support[iii].anchors[iv].betanpullout);
                            tw.WriteLine("\tgammaMC: " + calculate.anchorData.tensGammaMc);
                            tw.WriteLine("\tnrkp: " + calculate.anchorData.nrkp);
                            tw.WriteLine();
                        }
                    }
                }
            }
        }

        private static void PrintTensionConcreteConeFailure()
        {
            // One header per fixing point, then one block per anchor group of its concrete cone
            // check.
            tw.WriteLine("- Tension - concrete cone failure");
            for (int i = 0; i < calculate.resultData.frames.Count; i++)
            {
                for (int ii = 0; ii < calculate.resultData.frames[i].beams.Count; ii++)
                {
                    for (int iii = 0; iii < calculate.resultData.frames[i].beams[ii].support.Count; iii++)
                    {
                        tw.WriteLine("\tColumn: " + calculate.resultData.frames[i].GetColumnNumber() + " Zone: " + calculate.resultData.frames[i].GetZoneNumber());

                        for (int iv = 0; iv < calculate.resultData.frames[i].beams[ii].support[iii].concreteConeFailure.anchorGroups.Count; iv++)
                        {
                            // Groups are numbered from 1 within each fixing point.
                            tw.WriteLine("Group: " + (iv + 1));
                            // The group's cone utilisation. ccrn and gammaMC are anchor-wide,
                            // while psiedge and nrkcc belong to the group.
                            tw.WriteLine("\tBetancone: " + calculate.resultData.frames[i].beams[ii].support[iii].concreteConeFailure.anchorGroups[iv].betanccone);
                            tw.WriteLine("\tccrn: " + calculate.anchorData.ccrn);
                            tw.WriteLine("\tgammaMC: " + calculate.anchorData.tensGammaMc);
                            tw.WriteLine("\tpsiedge: " + calculate.resultData.frames[i].beams[ii].support[iii].concreteConeFailure.anchorGroups[iv].psiedge);
                            tw.WriteLine("\tnrkcc: " + calculate.resultData.frames[i].beams[ii].support[iii].concreteConeFailure.anchorGroups[iv].nrkcc);
                            tw.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The frames in resultData come in the order of the non-null zones. cont advances only for
        /// those zones, so frame cont matches the zone being printed.
        /// </summary>
        private static void PrintProjectAndEvalData(Calculate.Calculate calc)
        {
            // Points the shared calculate field at calc, because the frame loop below reads frames
            // through it.
            calculate = calc;
            // Frame index paired with the current non-null zone.
            int cont = 0;
            tw.WriteLine("EVALUATION:");
            tw.WriteLine();
            tw.WriteLine("GENERIC DATA:");
            // The global load factors from the project's safety factors.
            tw.WriteLine("Yg: " + projectData.safetyFactors.gammaG);
            tw.WriteLine("Yq: " + projectData.safetyFactors.gammaQ);
            tw.WriteLine();
            tw.WriteLine("MACRO RECTANGLE:");
            // Start point, size, area, perimeter and centroid of the macro rectangle, as the
            // rectangle object returns them.
            tw.WriteLine("\tStarting point: " + projectData.projectArea.macroRect.GetStartingPoint().X + ", " + projectData.projectArea.macroRect.GetStartingPoint().Y);
            tw.WriteLine("\tWidth: " + projectData.projectArea.macroRect.GetWidth() + " m");
            tw.WriteLine("\tHeight: " + projectData.projectArea.macroRect.GetHeight() + " m");
            tw.WriteLine("\tArea: " + projectData.projectArea.macroRect.GetArea() + " m2");
            tw.WriteLine("\tP: " + projectData.projectArea.macroRect.GetPerimeter() + " m");
            tw.WriteLine("\tCentroid: " + projectData.projectArea.macroRect.getCentroid().X + ", " + projectData.projectArea.macroRect.getCentroid().Y);
            tw.WriteLine();
            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                // Columns are numbered by their list index, starting at 0.
                tw.WriteLine("\tCOLUMN: " + i);
                tw.WriteLine("\t\tStarting point: " + projectData.projectArea.columnList[i].columnRect.GetStartingPoint().X + ", " + projectData.projectArea.columnList[i].columnRect.GetStartingPoint().Y);
                tw.WriteLine("\t\tWidth: " + projectData.projectArea.columnList[i].columnRect.GetWidth() + " m");
                tw.WriteLine("\t\tHeight: " + projectData.projectArea.columnList[i].columnRect.GetHeight() + " m");
                tw.WriteLine("\t\tArea: " + projectData.projectArea.columnList[i].columnRect.GetArea() + " m2");
                tw.WriteLine("\t\tP: " + projectData.projectArea.columnList[i].columnRect.GetPerimeter() + " m");
                tw.WriteLine("\t\tCentroid: " + projectData.projectArea.columnList[i].columnRect.getCentroid().X + ", " + projectData.projectArea.columnList[i].columnRect.getCentroid().Y);
                tw.WriteLine();
                for (int ii = 0; ii < projectData.projectArea.columnList[i].zoneList.Count; ii++)
                {
                    // Null zones are skipped both in the output and in the frame counter.
                    if (!projectData.projectArea.columnList[i].zoneList[ii].isNull)
                    {
                        // Zones are numbered by their index within the column, which counts null
                        // zones. Zone numbers therefore may have gaps in the output.
                        tw.WriteLine("\t\tZONA: " + ii);
                        tw.WriteLine("\t\t\tStarting point: " + projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetStartingPoint().X + ", " + projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetStartingPoint().Y);
                        tw.WriteLine("\t\t\tWidth: " + projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetWidth() + " m");
                        tw.WriteLine("\t\t\tHeight: " + projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetHeight() + " m");
                        tw.WriteLine("\t\t\tArea: " + projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetArea() + " m2");
                        tw.WriteLine("\t\t\tP: " + projectData.projectArea.columnList[i].zoneList[ii].zoneRect.GetPerimeter() + " m");
                        tw.WriteLine("\t\t\tCentroid: " + projectData.projectArea.columnList[i].zoneList[ii].zoneRect.getCentroid().X + ", " + projectData.projectArea.columnList[i].zoneList[ii].zoneRect.getCentroid().Y);
                        tw.WriteLine("");
                        tw.WriteLine("\t\tWind pressure: " + projectData.projectArea.columnList[i].zoneList[ii].windPressure + " kN/m2");
                        tw.WriteLine("\t\tPanel weight: " + projectData.projectArea.columnList[i].zoneList[ii].panel.weight + " kN/m2");
                        // The weight of the frame paired with this zone.
                        tw.WriteLine("\t\tFrame weight: " + calculate.resultData.frames[cont].frameWeight + " kN/m2");
                        for (int iii = 0; iii < projectData.projectArea.columnList[i].zoneList[ii].edgeList.Count; iii++)
                        {
                            tw.WriteLine("\t\t\tEDGE: " + iii);
                            // The side and type of each project edge, written through their
                            // ToString results.
                            tw.WriteLine("\t\t\t\tSide: " + projectData.projectArea.columnList[i].zoneList[ii].edgeList[iii].border.ToString() + " Type: " + projectData.projectArea.columnList[i].zoneList[ii].edgeList[iii].type.ToString());
             
                            tw.WriteLine();
                        }
                        for (int iv = 0; iv < calculate.resultData.frames[cont].beams.Count; iv++)
                        {
                            tw.WriteLine("\t\t\tBEAM: " + iv);
                            // Horizontal frames (H1, H2) place their beams by Y; all other
                            // frame types place them by X.
                            if (projectData.projectArea.columnList[i].zoneList[ii].frame.type.Equals(FrameType.H1) || projectData.projectArea.columnList[i].zoneList[ii].frame.type.Equals(FrameType.H2))
                            {
                                // beamPosition is written with the label of the axis it lies on.
                                tw.WriteLine("\t\t\t\tPosition Y: " + calculate.resultData.frames[cont].beams[iv].beamPosition);
                            }
                            else
                            {
                                tw.WriteLine("\t\t\t\tPosition X: " + calculate.resultData.frames[cont].beams[iv].beamPosition);
                            }
                            tw.WriteLine();
                            for (int v = 0; v < calculate.resultData.frames[cont].beams[iv].support.Count; v++)
                            {
                                // Each fixing point is written by index and position, followed by
                                // its load values.
                                tw.WriteLine("\t\t\t\tFIXING POINT: " + v + ": " + calculate.resultData.frames[cont].beams[iv].support[v].position.X + ", " + calculate.resultData.frames[cont].beams[iv].support[v].position.Y);
                                // Evaluation.hf is one static value, so every fixing point writes
                                // the same number.
                                tw.WriteLine("\t\t\t\t\tHF: " + Evaluation.hf);
                                tw.WriteLine("\t\t\t\t\tLOADS AREA: " + calculate.resultData.frames[cont].beams[iv].support[v].loadsArea);
                                tw.WriteLine("\t\t\t\t\tTension: " + calculate.resultData.frames[cont].beams[iv].support[v].tension + " kN");
                                tw.WriteLine("\t\t\t\t\tShear: " + calculate.resultData.frames[cont].beams[iv].support[v].shear + " kN");
                                tw.WriteLine("\t\t\t\t\tMoment: " + calculate.resultData.frames[cont].beams[iv].support[v].moment + " kN");
                                tw.WriteLine();
                                for (int index = 0; index < calculate.resultData.frames[cont].beams[iv].support[v].anchors.Count; index++)
                                {
                                    // The anchors of the fixing point, with their tension and
                                    // shear components in N.
                                    tw.WriteLine("\t\t\t\t\t\tANCHOR POSITION: " + index + ": " + calculate.resultData.frames[cont].beams[iv].support[v].anchors[index].position.X + ", " + calculate.resultData.frames[cont].beams[iv].support[v].anchors[index].position.Y);
                                    tw.WriteLine("\t\t\t\t\t\tANCHOR n: " + calculate.resultData.frames[cont].beams[iv].support[v].anchors[index].n + " N");
                                    tw.WriteLine("\t\t\t\t\t\tANCHOR vx: " + calculate.resultData.frames[cont].beams[iv].support[v].anchors[index].vx + " N");
                                    tw.WriteLine("\t\t\t\t\t\tANCHOR vy: " + calculate.resultData.frames[cont].beams[iv].support[v].anchors[index].vy + " N");
                                    tw.WriteLine("\t\t\t\t\t\tANCHOR v: " + calculate.resultData.frames[cont].beams[iv].support[v].anchors[index].v + " N");
                                    tw.WriteLine();
                                }
                            }
                        }
                        // Advances only after a non-null zone, so the next non-null zone is paired
                        // with the next frame.
                        cont++;
                    }
                }
            }
        }

        /// <summary>
        /// This copies project-level and per-zone input into a new CalcProjectData for the
        /// calculation at index cont. The columns and zones keep the project's indices. Null zones
        /// are still added, with isNull set. Zones without an edge list get no edges.
        /// </summary>
        private static void PopulateCalculationProjectData(int cont)
        {
            // A new CalcProjectData replaces whatever the calculation held. The columnList[i] and
            // zoneList[ii] indexing below relies on its lists starting empty.
            E020calculateList[cont].projectData = new Calculate.CalcProjectData();
            E020calculateList[cont].projectData.safetyFactors.gammaG = projectData.safetyFactors.gammaG;
            E020calculateList[cont].projectData.safetyFactors.gammaQ = projectData.safetyFactors.gammaQ;
            // The joint type is stored as its enum name text.
            E020calculateList[cont].projectData.material.jointsType = projectData.material.joints_type.ToString();
            E020calculateList[cont].projectData.material.jointsVisibility = projectData.material.jointsVisibility;
            // The project material ID is passed on. The calculation uses it to tell concrete given
            // by class (negative) from catalogued material.
            E020calculateList[cont].projectData.material.materialID = projectData.material.ID;
            E020calculateList[cont].projectData.material.Thickness = projectData.material.thickness;
            E020calculateList[cont].projectData.frameBendingResistanceVerification = projectData.frameBendingResistanceVerification;
            E020calculateList[cont].projectData.frameElasticDeflectionVerification = projectData.frameElasticDeflectionVerification;
            E020calculateList[cont].projectData.frameCond = projectData.frameCondition;

            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                // One calculation column per project column, so calculation column i matches
                // project column i.
                E020calculateList[cont].projectData.columnList.Add(new Calculate.CalcColumn());
                for (int ii = 0; ii < projectData.projectArea.columnList[i].zoneList.Count; ii++)
                {
                    // A null zone is copied field by field like any other zone. Its isNull flag
                    // tells the calculation to skip it.
                    Project.Zone z = projectData.projectArea.columnList[i].zoneList[ii];
                    E020calculateList[cont].projectData.columnList[i].zoneList.Add(new Calculate.CalcZone());

                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].isNull = z.isNull;
                    // The frame type is passed as its enum name text.
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].frameType = z.frame.type.ToString();
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].elasticModulus = z.frame.elasticModulus;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].elasticSectionModulus = z.frame.elasticSectionModulus;
                    // The spacings are copied as stored in the project, with no unit change here.
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].frameSpacing1 = z.frame.s1;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].frameSpacing2 = z.frame.s2;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].frameStress = z.frame.stress;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].inertiaMomentum = z.frame.inertiaMomentum;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].supportSpacing = z.support.ss;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].supportNumber = z.support.n_support;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].supportDmortar = z.support.dmortar;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].supportLeverArm = z.support.hasLeverArm;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].supportTfix = z.support.tfix;
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].windPressure = z.windPressure;
                    // Zone width and height come from the zone rectangle.
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].width = z.zoneRect.GetWidth();
                    E020calculateList[cont].projectData.columnList[i].zoneList[ii].height = z.zoneRect.GetHeight();
                    // A zone whose edge list is null keeps its new, empty edge list.
                    if (z.edgeList != null)
                    {
                        for (int v = 0; v < z.edgeList.Count; v++)
                        {
                            // Each project edge becomes one calculation edge with the same border
                            // and type, at the same index.
                            E020calculateList[cont].projectData.columnList[i].zoneList[ii].edgeList.Add(new Calculate.CalcProjectEdge());
                            E020calculateList[cont].projectData.columnList[i].zoneList[ii].edgeList[v].border = z.edgeList[v].border;
                            E020calculateList[cont].projectData.columnList[i].zoneList[ii].edgeList[v].type = z.edgeList[v].type;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the ETAG 001 counterpart. It writes into the existing projectData of the
        /// calculation instead of replacing it.
        /// </summary>
        private static void PopulateACPCalculationProjectData(int cont)
        {
            // Writes into projectData as it stands on the ETAG 001 object, so that object must
            // already carry a CalcProjectData.
            E001calculateList[cont].projectData.safetyFactors.gammaG = projectData.safetyFactors.gammaG;
            E001calculateList[cont].projectData.safetyFactors.gammaQ = projectData.safetyFactors.gammaQ;
            E001calculateList[cont].projectData.material.jointsType = projectData.material.joints_type.ToString();
            E001calculateList[cont].projectData.material.jointsVisibility = projectData.material.jointsVisibility;
            E001calculateList[cont].projectData.material.materialID = projectData.material.ID;
            E001calculateList[cont].projectData.material.Thickness = projectData.material.thickness;
            E001calculateList[cont].projectData.frameBendingResistanceVerification = projectData.frameBendingResistanceVerification;
            E001calculateList[cont].projectData.frameElasticDeflectionVerification = projectData.frameElasticDeflectionVerification;
            E001calculateList[cont].projectData.frameCond = projectData.frameCondition;

            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                // Columns are appended. columnList[i] then addresses the new column only when the
                // list started empty.
                E001calculateList[cont].projectData.columnList.Add(new Calculate.CalcColumn());
                for (int ii = 0; ii < projectData.projectArea.columnList[i].zoneList.Count; ii++)
                {
                    Project.Zone z = projectData.projectArea.columnList[i].zoneList[ii];
                    // Zones are appended in the same way, so zoneList[ii] addresses the new zone
                    // only when the column started with no zones.
                    E001calculateList[cont].projectData.columnList[i].zoneList.Add(new Calculate.CalcZone());

                    // The zone fields copied here are the same as in the ETAG 020 version.
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].isNull = z.isNull;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].frameType = z.frame.type.ToString();
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].elasticModulus = z.frame.elasticModulus;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].elasticSectionModulus = z.frame.elasticSectionModulus;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].frameSpacing1 = z.frame.s1;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].frameSpacing2 = z.frame.s2;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].frameStress = z.frame.stress;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].inertiaMomentum = z.frame.inertiaMomentum;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].supportSpacing = z.support.ss;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].supportNumber = z.support.n_support;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].supportDmortar = z.support.dmortar;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].supportLeverArm = z.support.hasLeverArm;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].supportTfix = z.support.tfix;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].windPressure = z.windPressure;
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].width = z.zoneRect.GetWidth();
                    E001calculateList[cont].projectData.columnList[i].zoneList[ii].height = z.zoneRect.GetHeight();
                    // A null edge list leaves the zone without edges.
                    if (z.edgeList != null)
                    {
                        for (int v = 0; v < z.edgeList.Count; v++)
                        {
                            E001calculateList[cont].projectData.columnList[i].zoneList[ii].edgeList.Add(new Calculate.CalcProjectEdge());
                            E001calculateList[cont].projectData.columnList[i].zoneList[ii].edgeList[v].border = z.edgeList[v].border;
                            E001calculateList[cont].projectData.columnList[i].zoneList[ii].edgeList[v].type = z.edgeList[v].type;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Existing reasons are cleared, and each code is stored as its text from getWords followed
        /// by a space.
        /// </summary>
        private static void PopulateUsuitableReasonsList(List<int> validate, int cont)
        {
            // Clearing first means a reused resultData never mixes old reasons with new ones.
            E020calculateList[cont].resultData.unsuitableReasonList.Clear();
            foreach (int i in validate)
            {
                // For example, codes [4, 9] store two entries: getWords("4") + " " and
                // getWords("9") + " ".
                E020calculateList[cont].resultData.unsuitableReasonList.Add(Helper.Helper.getWords(i.ToString()) + " ");
            }
        }

        /// <summary>
        /// This is the ETAG 001 counterpart, writing to finalData.
        /// </summary>
        private static void Populate001UsuitableReasonsList(List<int> validate, int cont)
        {
            // The reasons are cleared first, as in the ETAG 020 version.
            E001calculateList[cont].finalData.unsuitableReasonList.Clear();
            foreach (int i in validate)
            {
                // Each code becomes its text followed by a space, stored in finalData.
                E001calculateList[cont].finalData.unsuitableReasonList.Add(Helper.Helper.getWords(i.ToString()) + " ");
            }
        }

        /// <summary>
        /// Base-material data must be set first. It runs GetConcrete and the temperature lookup
        /// before the anchor values are filled in.
        /// </summary>
        private static void PopulateAnchorData(MU.Data.Family family, List<MU.Data.AnchorBaseMaterial> anchorBaseMaterials, List<MU.Data.AnchorBulk_Strenght> anchorBulk_Strength, int cont)
        {
            // Sets fck, fckcube, hmin, base-material data and bulk strength, depending on the
            // material.
            AnchorBaseMaterialData(family, anchorBaseMaterials, anchorBulk_Strength, cont);
            // Fills partial factors, resistances, geometry and the assortment data from the
            // catalogue anchor.
            PopulateCalcAnchor(family, anchorBaseMaterials, anchorBulk_Strength, cont);

        }

        private static void PopulateCalcAnchor(MU.Data.Family family, List<MU.Data.AnchorBaseMaterial> anchorBaseMaterial, List<MU.Data.AnchorBulk_Strenght> anchorBulk_Strenght, int cont)
        {
            //ASSORTMENT
            E020calculateList[cont].anchorData.assortment = new Calculate.AssortmentData(family);

            // The concrete partial factors and resistances are set only for concrete with a known
            // class. Every other material sets only gammaMs.
            if (projectData.material.category == Project.Category.A && projectData.material.concreteClass != null)
            {
                // Any class other than C12/15 uses the C16/20 columns.
                if (projectData.material.concreteClass.Equals("C12/15"))
                {
                    // The concrete-class columns give the tension partial factor, the critical
                    // edge distance and the minimum spacing.
                    E020calculateList[cont].anchorData.tensGammaMc = (double)family.Anchor.C1215GammaMc;
                    E020calculateList[cont].anchorData.ccrn = (double)family.Anchor.CcrN_C1215;
                    E020calculateList[cont].anchorData.smin = (double)family.Anchor.SminC1215;
                }
                else
                {
                    E020calculateList[cont].anchorData.tensGammaMc = (double)family.Anchor.C1620GammaMc;
                    E020calculateList[cont].anchorData.ccrn = (double)family.Anchor.CcrN_C1620;
                    E020calculateList[cont].anchorData.smin = (double)family.Anchor.SminC1620;

                }

                E020calculateList[cont].anchorData.shearGammaMs = (double)family.Anchor.ShearGammaMs;
                // shearGammaMc and gammaMc both take the anchor's GammaMc.
                E020calculateList[cont].anchorData.shearGammaMc = (double)family.Anchor.GammaMc;
                E020calculateList[cont].anchorData.gammaMc = (double)family.Anchor.GammaMc;
                // May be -1 when no temperature range fits the project, or 0 for a C12/15 key
                // outside 1 to 5.
                E020calculateList[cont].anchorData.nrkp = SetNrkp(family, cont);
                E020calculateList[cont].anchorData.tensGammaMs = (double)family.Anchor.TensGammaMs;
                E020calculateList[cont].anchorData.nrks = (double)family.Anchor.TensNrks;
                E020calculateList[cont].anchorData.vrks = (double)family.Anchor.ShearVrks;
                // Catalogue steel and bending resistances, set only in this concrete-with-class
                // branch.
                E020calculateList[cont].anchorData.mrks = (double)family.Anchor.MRks;
            }
            else
            {
                // Only the material partial factor is set. The concrete-only values are left as
                // the new AnchorData holds them.
                E020calculateList[cont].anchorData.gammaMs = (double)family.Anchor.GammaMs;
            }
            // Geometry and thickness limits are set for every material.
            E020calculateList[cont].anchorData.dnom = (double)family.Anchor.Dnom;
            E020calculateList[cont].anchorData.hnom = (double)family.Anchor.Hnom;
            E020calculateList[cont].anchorData.cmin = (double)family.Anchor.Cmin;
            E020calculateList[cont].anchorData.tfix = (double)family.Anchor.Assortment.Tfix;
            E020calculateList[cont].anchorData.tfixmin = (double)family.Anchor.Assortment.Tfixmin;
            E020calculateList[cont].anchorData.tfixmax = (double)family.Anchor.Assortment.Tfixmax;
            // The assessment text is stored so that the debug writer can choose its sections.
            E020calculateList[cont].anchorData.assessment = family.Assessment;

            // D and dv come from the catalogue anchor for every material.
            E020calculateList[cont].anchorData.D = (double)family.Anchor.D;
            E020calculateList[cont].anchorData.dv = (double)family.Anchor.Dv;
        }

        private static void AnchorBaseMaterialData(MU.Data.Family family, List<MU.Data.AnchorBaseMaterial> anchorBaseMaterial, List<MU.Data.AnchorBulk_Strenght> anchorBulk_Strenght, int cont)
        {
            // Concrete given by class (negative ID) takes its strengths from GetConcrete and the
            // family flags. Any catalogued material looks up the anchor's rows for that material
            // ID (the bulk strength also for the chosen class), and the data is set to null when
            // no row exists.
            if (projectData.material.category == Project.Category.A && projectData.material.ID < 0)
            {
                //check if its ConcreteClass or valid
                GetConcrete(family, projectData.material.concreteClass, cont);
                // The same category test is repeated with the stricter ID == -1. Other negative
                // IDs get only the strengths from GetConcrete.
                if (projectData.material.category == Project.Category.A && projectData.material.ID == -1)
                {

                    // The family's approval flags for the three concrete classes.
                    E020calculateList[cont].anchorData.C1215 = family.C1215;
                    E020calculateList[cont].anchorData.C1620 = family.C1620;
                    E020calculateList[cont].anchorData.C2025 = family.C2025;

                    if (projectData.material.concreteClass.Equals("C12/15"))
                    {
                        // If the family is not approved for C12/15, hmin is 0.
                        if (E020calculateList[cont].anchorData.C1215)
                        {
                            // With the approval flag set, hmin is the C12/15 catalogue value.
                            E020calculateList[cont].anchorData.hmin = (double)family.Anchor.HminC1215;
                        }
                        else
                        {
                            E020calculateList[cont].anchorData.hmin = 0;
                        }
                    }
                    else
                    {
                        // Every class other than C12/15 takes the C16/20 minimum thickness, with
                        // no approval check.
                        E020calculateList[cont].anchorData.hmin = (double)family.Anchor.HminC1620;
                    }

                }
            }
            else
            {
                // The first row for the project's material ID is used, and any further rows for
                // the same material are ignored.
                MU.Data.AnchorBaseMaterial findResult = anchorBaseMaterial.Find(x => x.MaterialID.Equals(projectData.material.ID));
                if (findResult != null)
                {
                    // Created before PopulateCalcAnchorBaseMaterial, which writes into its fields.
                    E020calculateList[cont].anchorData.anchorBaseMaterial = new Calculate.AnchorBaseMaterialData();
                    PopulateCalcAnchorBaseMaterial(findResult, cont);
                }
                else
                {
                    // Null records that the anchor has no data for this material.
                    E020calculateList[cont].anchorData.anchorBaseMaterial = null;
                }

                // The first row that passes IsChosenStrength is used.
                MU.Data.AnchorBulk_Strenght findResult2 = anchorBulk_Strenght.Find(IsChosenStrength);

                if (findResult2 != null)
                {
                    // The row's values are copied in first. PopulateAnchorBulk_Strenght then
                    // replaces frk with the value for the matched temperature range.
                    E020calculateList[cont].anchorData.anchorBulk_Strenght = new Calculate.AnchorBulk_StrenghtData(findResult2);
                    PopulateAnchorBulk_Strenght(findResult2, family, cont);
                }
                else
                {
                    E020calculateList[cont].anchorData.anchorBulk_Strenght = null;
                }
            }

        }

        /// <summary>
        /// The anchor's bulk strength row for the project's material and for the strength class
        /// the user chose (classID, a Bulk_Strenght ID); with no class chosen, any row of the
        /// material.
        /// </summary>
        private static bool IsChosenStrength(MU.Data.AnchorBulk_Strenght row)
        {
            // The project's classID is looked up in the Bulk_Strenght table again for each row
            // tested. Null means no entry has that ID.
            MU.Data.Bulk_Strenght chosen = mdbData.bulkStrenghts.Find(x => x.ID == projectData.material.classID);
            // A row must belong to the project's base material. When a class entry was found, the
            // row's StrenghtClass text must also equal it exactly.
            return row.BaseMaterialID.Equals(projectData.material.ID) && (chosen == null || row.StrenghtClass == chosen.StrenghtClass);
        }

        private static void PopulateCalcAnchorBaseMaterial(MU.Data.AnchorBaseMaterial anchorBaseMaterial, int cont)
        {
            // The IDs and the minimum thickness and edge distance are copied as they are, for
            // every material.
            E020calculateList[cont].anchorData.anchorBaseMaterial.anchorID = anchorBaseMaterial.AnchorID;
            E020calculateList[cont].anchorData.anchorBaseMaterial.materialID = anchorBaseMaterial.MaterialID;
            E020calculateList[cont].anchorData.anchorBaseMaterial.hmin = (double)anchorBaseMaterial.Hmin;
            E020calculateList[cont].anchorData.anchorBaseMaterial.cmin = (double)anchorBaseMaterial.Cmin;
            // Concrete uses one spacing value for both directions. Other materials have separate
            // values for the two directions.
            if (projectData.material.category == Project.Category.A)
            {
                // The chained assignment gives both directions one value. For example, SminAg 100
                // sets gsmin1 and gsmin2 to 100.
                E020calculateList[cont].anchorData.anchorBaseMaterial.gsmin1 = E020calculateList[cont].anchorData.anchorBaseMaterial.gsmin2 = (double)anchorBaseMaterial.SminAg;
                E020calculateList[cont].anchorData.anchorBaseMaterial.smin1 = E020calculateList[cont].anchorData.anchorBaseMaterial.smin2 = (double)anchorBaseMaterial.Smin;
            }
            else
            {
                // The two directions take their own catalogue columns.
                E020calculateList[cont].anchorData.anchorBaseMaterial.gsmin1 = (double)anchorBaseMaterial.Smin1ag;
                E020calculateList[cont].anchorData.anchorBaseMaterial.gsmin2 = (double)anchorBaseMaterial.Smin2ag;
                E020calculateList[cont].anchorData.anchorBaseMaterial.smin1 = (double)anchorBaseMaterial.Smin1fe;
                E020calculateList[cont].anchorData.anchorBaseMaterial.smin2 = (double)anchorBaseMaterial.Smin2fe;
            }
        }

        /// <summary>
        /// The -1 from PopulateTempList is passed through as frk = -1. Keys outside 1–5 give frk =
        /// 0.
        /// </summary>
        private static void PopulateAnchorBulk_Strenght(MU.Data.AnchorBulk_Strenght anchorBulk_StrenghtData, MU.Data.Family family, int cont)
        {
            // A temperature key of 1 to 5 selects FrkT1 to FrkT5 of the chosen bulk-strength row.
            switch (PopulateTempList(family, cont))
            {
                case -1:
                    // -1 is stored as frk so that the calculation can tell an unmatched
                    // temperature range from a real value.
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = -1;
                    break;
                case 1:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT1;
                    break;
                case 2:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT2;
                    break;
                case 3:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT3;
                    break;
                case 4:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT4;
                    break;
                case 5:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT5;
                    break;
                default:
                    // A key outside 1 to 5 stores 0.
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = 0;
                    break;
            }
        }

        /// <summary>
        /// This returns the TempKey of the matching temperature range for the family, or -1 if the
        /// family has no temperature rows or no row covers both the project's long-term and
        /// short-term temperatures. Callers map keys 1–5 onto the T1–T5 columns. The
        /// anchorData.temps list is replaced on every call.
        /// </summary>
        private static int PopulateTempList(MU.Data.Family family, int cont)
        {
            // Stays -1 unless a row covers the project temperatures.
            int result = -1;
            // Clear empties the old list before the reference is replaced, which also affects any
            // other holder of that list.
            E020calculateList[cont].anchorData.temps.Clear();
            // FindAll returns a new list with this family's temperature rows.
            E020calculateList[cont].anchorData.temps = mdbData.temperatures.FindAll(x => x.FamilyID.Equals(family.ID));
            if (E020calculateList[cont].anchorData.temps.Count < 1)
            {

                return -1;
            }
            // The rows are sorted by LongTerm in descending order, so the last row that matches is
            // the one with the smallest long-term limit that still covers the project. For
            // example, with limits 50 and 24 and a project long-term temperature of 20 (short-term
            // within both), the row with 24 is chosen.
            TemperatureOrder(cont);


            // The project's long-term and short-term temperatures, compared against each row's
            // limits.
            double longT = projectData.material.longTermTemp;
            double shortT = projectData.material.shortTermTemp;

            for (int c = 0; c < E020calculateList[cont].anchorData.temps.Count; c++)
            {
                // A row qualifies only if both limits are met. Equal temperatures count as
                // covered.
                if (longT <= E020calculateList[cont].anchorData.temps[c].LongTerm && shortT <= E020calculateList[cont].anchorData.temps[c].ShortTerm)
                {
                    // Records the position of each qualifying row, so the value after the loop is
                    // the last qualifying position.
                    result = c;
                }
            }
            if (result < 0)
            {

                return -1;
            }
            // Returns the row's TempKey, not its position. For example, if position 1 qualifies
            // last and holds TempKey 3, the result is 3.
            return E020calculateList[cont].anchorData.temps[result].TempKey;
        }

        /// <summary>
        /// This is a bubble sort, descending by LongTerm. It repeats passes until a full pass makes
        /// no swap. An empty list or a single row leaves the order unchanged.
        /// </summary>
        private static void TemperatureOrder(int cont)
        {
            // Starts true so that at least one pass runs.
            bool isChanged = true;
            while (isChanged)
            {
                // Stays false through a full pass only when no neighbouring pair is out of order.
                isChanged = false;
                // Stops one short of the end because each step compares i with i + 1. An empty
                // list does no comparisons.
                for (int i = 0; i < E020calculateList[cont].anchorData.temps.Count - 1; i++)
                {
                    // Swaps only when the later row's limit is strictly higher, so rows with equal
                    // LongTerm keep their order. For example, [24, 50, 40] becomes [50, 24, 40],
                    // then [50, 40, 24], and the next pass makes no swap.
                    if (E020calculateList[cont].anchorData.temps[i].LongTerm < E020calculateList[cont].anchorData.temps[i + 1].LongTerm)
                    {
                        MU.Data.Temperature temp = E020calculateList[cont].anchorData.temps[i];
                        E020calculateList[cont].anchorData.temps[i] = E020calculateList[cont].anchorData.temps[i + 1];
                        E020calculateList[cont].anchorData.temps[i + 1] = temp;
                        isChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// This sets the cylinder and cube characteristic strengths from the class name. For
        /// example, "C30/37" gives 30 and 37. Unknown or null class names give 0 and 0.
        /// </summary>
        private static void GetConcrete(Family family, string concreteClass, int cont)
        {
            // switch on a null string goes to default, so a null class gives fck and fckcube 0
            // without an exception.
            switch (concreteClass)
            {
                case "C12/15":
                    // Each listed class sets its fixed fck and fckcube pair.
                    E020calculateList[cont].anchorData.fck = 12;
                    E020calculateList[cont].anchorData.fckcube = 15;
                    break;
                case "C16/20":
                    E020calculateList[cont].anchorData.fck = 16;
                    E020calculateList[cont].anchorData.fckcube = 20;
                    break;
                case "C20/25":
                    E020calculateList[cont].anchorData.fck = 20;
                    E020calculateList[cont].anchorData.fckcube = 25;
                    break;
                case "C25/30":
                    E020calculateList[cont].anchorData.fck = 25;
                    E020calculateList[cont].anchorData.fckcube = 30;
                    break;
                case "C30/37":
                    E020calculateList[cont].anchorData.fck = 30;
                    E020calculateList[cont].anchorData.fckcube = 37;
                    break;
                case "C35/45":
                    E020calculateList[cont].anchorData.fck = 35;
                    E020calculateList[cont].anchorData.fckcube = 45;
                    break;
                case "C40/50":
                    E020calculateList[cont].anchorData.fck = 40;
                    E020calculateList[cont].anchorData.fckcube = 50;
                    break;
                case "C45/55":
                    E020calculateList[cont].anchorData.fck = 45;
                    E020calculateList[cont].anchorData.fckcube = 55;
                    break;
                case "C50/60":
                    E020calculateList[cont].anchorData.fck = 50;
                    E020calculateList[cont].anchorData.fckcube = 60;
                    break;
                default:
                    // An unlisted class name gives 0 for both values.
                    E020calculateList[cont].anchorData.fck = 0;
                    E020calculateList[cont].anchorData.fckcube = 0;
                    break;
            }
        }

        /// <summary>
        /// Concrete given by class passes on the class name and the family flags. For catalogued
        /// materials, the anchor's base-material and bulk-strength rows for that material ID (and
        /// the chosen strength class) are used, or null when none exist.
        /// </summary>
        private static void PopulateACPMaterialData(MU.Data.Family family, List<MU.Data.AnchorBaseMaterial> anchorBaseMaterial, List<MU.Data.AnchorBulk_Strenght> anchorBulk_Strenght, int cont)
        {
            if (projectData.material.category == Project.Category.A && projectData.material.ID < 0)
            {
                // The class name is passed as the concrete quality, along with the family's three
                // approval flags.
                E001calculateList[cont].localAcpProject.Concrete.Quality = projectData.material.concreteClass;
                E001calculateList[cont].C1215 = family.C1215;
                E001calculateList[cont].C1620 = family.C1620;
                E001calculateList[cont].C2025 = family.C2025;

            }
            else
            {
                // The first base-material row for the project's material ID is used.
                MU.Data.AnchorBaseMaterial findResult = anchorBaseMaterial.Find(x => x.MaterialID.Equals(projectData.material.ID));
                if (findResult != null)
                {
                    // Created before PopulateACPAnchorBaseMaterial. That method copies values only
                    // for catalogued concrete.
                    E001calculateList[cont].anchorBaseMaterial = new Calculate.AnchorBaseMaterialData();
                    PopulateACPAnchorBaseMaterial(findResult, cont);
                }
                else
                {
                    E001calculateList[cont].anchorBaseMaterial = null;
                }

                // Uses the same row selection as the ETAG 020 path.
                MU.Data.AnchorBulk_Strenght findResult2 = anchorBulk_Strenght.Find(IsChosenStrength);

                if (findResult2 != null)
                {
                    // The row's values are copied first. Mechanical families then set frk
                    // directly, and the others replace the row's frk by temperature range.
                    E001calculateList[cont].anchorBulk_Strenght = new Calculate.AnchorBulk_StrenghtData(findResult2);
                    // A family counts as mechanical when either text contains "Mechanical".
                    if (family.Type.Contains("Mechanical") || family.AnchorType.Contains("Mechanical"))
                    {
                        // Mechanical families use the single F0Rk value, with no temperature
                        // lookup.
                        E001calculateList[cont].frk = (double)findResult2.F0Rk;
                        // For mechanical families the characteristic strengths come straight from
                        // the bulk-strength row. The StrenghtClass text must follow the "Cxx/yy"
                        // layout so that Substring(1, 2) and Substring(4, 2) parse. For example,
                        // "C20/25" gives fck 20 and fckcube 25.
                        E001calculateList[cont].fck = double.Parse(findResult2.StrenghtClass.Substring(1, 2));
                        E001calculateList[cont].fckcube = double.Parse(findResult2.StrenghtClass.Substring(4, 2));
                        // The row's GammaMc becomes the partial factor for frk.
                        E001calculateList[cont].gammafrk = (double)findResult2.GammaMc;
                    }
                    else
                    {
                        // Non-mechanical families store the temperature-range value in
                        // anchorBulk_Strenght.frk.
                        PopulateACPAnchorBulk_Strenght(findResult2, family, cont);
                    }
                }
                else
                {
                    E001calculateList[cont].anchorBulk_Strenght = null;
                }
            }
        }

        /// <summary>
        /// Like PopulateAnchorBulk_Strenght, but it writes to the ETAG 001 calculation. An
        /// unmatched range gives -1 and unknown keys give 0.
        /// </summary>
        private static void PopulateACPAnchorBulk_Strenght(MU.Data.AnchorBulk_Strenght anchorBulk_StrenghtData, MU.Data.Family family, int cont)
        {
            // A temperature key of 1 to 5 selects FrkT1 to FrkT5, as in the ETAG 020 version.
            switch (PopulateACPTempList(family, cont))
            {
                case -1:
                    // -1 marks that no temperature range covers the project.
                    E001calculateList[cont].anchorBulk_Strenght.frk = -1;
                    break;
                case 1:
                    E001calculateList[cont].anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT1;
                    break;
                case 2:
                    E001calculateList[cont].anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT2;
                    break;
                case 3:
                    E001calculateList[cont].anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT3;
                    break;
                case 4:
                    E001calculateList[cont].anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT4;
                    break;
                case 5:
                    E001calculateList[cont].anchorBulk_Strenght.frk = (double)anchorBulk_StrenghtData.FrkT5;
                    break;
                default:
                    // A key outside 1 to 5 stores 0.
                    E001calculateList[cont].anchorBulk_Strenght.frk = 0;
                    break;
            }
        }

        /// <summary>
        /// This is the same selection as PopulateTempList, but it works on the ETAG 001
        /// calculation's own temps list.
        /// </summary>
        private static int PopulateACPTempList(MU.Data.Family family, int cont)
        {
            int result = -1;
            // The old list is emptied before the reference is replaced by the family's rows.
            E001calculateList[cont].temps.Clear();
            E001calculateList[cont].temps = mdbData.temperatures.FindAll(x => x.FamilyID.Equals(family.ID));
            if (E001calculateList[cont].temps.Count < 1)
            {

                // A family without temperature rows gives -1 before any sorting.
                return -1;
            }
            // Puts the rows in descending LongTerm order so that the loop ends on the smallest
            // covering limit.
            ACPTemperatureOrder(cont);


            double longT = projectData.material.longTermTemp;
            double shortT = projectData.material.shortTermTemp;

            for (int c = 0; c < E001calculateList[cont].temps.Count; c++)
            {
                // Both limits must be met. A temperature equal to a limit still counts as covered.
                if (longT <= E001calculateList[cont].temps[c].LongTerm && shortT <= E001calculateList[cont].temps[c].ShortTerm)
                {
                    result = c;
                }
            }
            if (result < 0)
            {

                return -1;
            }
            // Returns the TempKey of the last qualifying row.
            return E001calculateList[cont].temps[result].TempKey;
        }

        /// <summary>
        /// This is a descending bubble sort on LongTerm, like TemperatureOrder.
        /// </summary>
        private static void ACPTemperatureOrder(int cont)
        {
            bool isChanged = true;
            while (isChanged)
            {
                isChanged = false;
                // Compares neighbouring rows, as in TemperatureOrder. Equal limits are not
                // swapped.
                for (int i = 0; i < E001calculateList[cont].temps.Count - 1; i++)
                {
                    if (E001calculateList[cont].temps[i].LongTerm < E001calculateList[cont].temps[i + 1].LongTerm)
                    {
                        MU.Data.Temperature temp = E001calculateList[cont].temps[i];
                        E001calculateList[cont].temps[i] = E001calculateList[cont].temps[i + 1];
                        E001calculateList[cont].temps[i + 1] = temp;
                        isChanged = true;

                    }
                }
            }
        }

        /// <summary>
        /// These values are copied only for catalogued concrete. Other materials leave the
        /// defaults.
        /// </summary>
        private static void PopulateACPAnchorBaseMaterial(MU.Data.AnchorBaseMaterial AnchorBaseMaterial, int cont)
        {
            // Only category A with a catalogued ID copies these values. Other materials leave
            // cmin, smin, scr and ccr as they are.
            if (projectData.material.category == Project.Category.A && projectData.material.ID >= 0)
            {
                // The edge distance, spacing and the two PssScr and PssCcr values come from the
                // base-material row.
                E001calculateList[cont].cmin = (double)AnchorBaseMaterial.Cmin;
                E001calculateList[cont].smin = (double)AnchorBaseMaterial.Smin;
                E001calculateList[cont].scr = (double)AnchorBaseMaterial.PssScr;
                E001calculateList[cont].ccr = (double)AnchorBaseMaterial.PssCcr;

            }
        }

        private static void SetConcreteClass(int cont)
        {
            // Read once here. It is parsed only for concrete given by class.
            string cClass = projectData.material.concreteClass;
            if (projectData.material.category == Project.Category.A && projectData.material.ID < 0)
            {
                // This expects concreteClass in the "Cxx/yy" layout. For "C25/30", characters 1–2
                // give 25 and characters 4–5 give 30. Both the base copies (bfck, bfckcube) and
                // the working values are set, because GetPsic later resets fck and fckcube from
                // the base copies.
                E001calculateList[cont].bfck = double.Parse(cClass.Substring(1, 2));
                // Substring(4, 2) reads characters 4 and 5. A class written with other widths,
                // such as "C8/10", would parse different characters.
                E001calculateList[cont].bfckcube = double.Parse(cClass.Substring(4, 2));
                E001calculateList[cont].fck = double.Parse(cClass.Substring(1, 2));
                E001calculateList[cont].fckcube = double.Parse(cClass.Substring(4, 2));

            }
        }

        private static void PopulateACPAnchorData(MU.Data.Family fam, int cont)
        {
            // a is the anchor that DoCalculation attached to the family for this assortment.
            MU.Data.Anchor a = fam.Anchor;
            // Both assortmentId and assortmentID receive the assortment's ID.
            E001calculateList[cont].assortmentId = fam.Anchor.Assortment.ID;

            // "B" is checked before "C", so a family listing both design methods runs as method B
            // only. If neither is listed, the method-A parameters below are used.
            if (fam.DesignMethods.Contains("B"))
            {
                E001calculateList[cont].methodB = true;
            }
            else if (fam.DesignMethods.Contains("C"))
            {
                E001calculateList[cont].methodC = true;
            }
            E001calculateList[cont].assortmentID = fam.Anchor.Assortment.ID;
            // The family's anchor type text. It later decides between the single F0Rk value and
            // the temperature-range value.
            E001calculateList[cont].anchorType = fam.AnchorType;
            E001calculateList[cont].Diviation = 1;

            // SetConcreteClass must run before GetPsic, because GetPsic reads bfck and overwrites
            // fck from it; GetPsic runs after the method A values, as it reads psic3037 to 5060.
            SetConcreteClass(cont);

            if (!E001calculateList[cont].methodB && !E001calculateList[cont].methodC)
            {
                // Method A takes its partial factors from the A columns.
                E001calculateList[cont].gammanrks = (double)a.AGammanrks;
                E001calculateList[cont].gammanrkp = (double)a.AGammanrkp;
                E001calculateList[cont].gammanrkc = (double)a.AGammanrkc;
                E001calculateList[cont].gammavrks = (double)a.AGammavrks;
                E001calculateList[cont].gammavrkc = (double)a.AGammavrkc;
                E001calculateList[cont].gammavrkcp = (double)a.AGammavrkcp;
                E001calculateList[cont].gammacrsp = (double)a.AGammacrsp;
                E001calculateList[cont].nrks = (double)a.ANrks;
                E001calculateList[cont].nrkp = (double)a.ANrkp;
                // ncrkp starts equal to nrkp.
                E001calculateList[cont].ncrkp = E001calculateList[cont].nrkp;
                E001calculateList[cont].k3 = (double)a.AK;
                E001calculateList[cont].scrn = (double)a.AScrn;
                E001calculateList[cont].ccrn = (double)a.ACcrn;
                E001calculateList[cont].scrsp = (double)a.AScrsp;
                E001calculateList[cont].ccrsp = (double)a.ACcrsp;
                E001calculateList[cont].lf = (double)a.Alf;
                // Both psic fields receive the same catalogue value. GetPsic reads psic3037,
                // psic4050 and psic5060 later.
                E001calculateList[cont].psic3037 = E001calculateList[cont].psic3037c = (double)a.AC3037;
                E001calculateList[cont].psic4050 = E001calculateList[cont].psic4050c = (double)a.AC4050;
                E001calculateList[cont].psic5060 = E001calculateList[cont].psic5060c = (double)a.AC5060;
                // Prefixing "0" lets an empty or missing text value parse as 0 instead of
                // throwing. A value of "5", for instance, parses as 5.
                E001calculateList[cont].n0rksp = double.Parse("0" + a.N0rksp.ToString());
                // A zero splitting resistance is replaced by the large value 999, so zero never
                // reaches later steps for this anchor.
                if (E001calculateList[cont].n0rksp == 0)
                    E001calculateList[cont].n0rksp = 999;

                // Each chained line gives a pair of fields one catalogue value. For example, ACmag
                // 150 sets cccr and ccr to 150.
                E001calculateList[cont].cccr = E001calculateList[cont].ccr = (double)a.ACmag;
                E001calculateList[cont].scr = E001calculateList[cont].sccr = (double)a.ASmag;
                E001calculateList[cont].scmin = E001calculateList[cont].smin = (double)a.ASmin;
                E001calculateList[cont].ccmin = E001calculateList[cont].cmin = (double)a.ACmin;
                // The method-A minimum thickness, for every concrete class.
                E001calculateList[cont].hmin = (double)a.Hmin;

            }
            else if (E001calculateList[cont].methodB || E001calculateList[cont].methodC)
            {
                // Methods B and C share the critical distances and the two mag values.
                E001calculateList[cont].cccr = E001calculateList[cont].ccr = (double)a.CB_Ccr;
                E001calculateList[cont].scr = E001calculateList[cont].sccr = (double)a.CB_Scr;
                E001calculateList[cont].cb_cmag = (double)a.CB_Cmag;
                E001calculateList[cont].cb_smag = (double)a.CB_Smag;
                // Any class other than C12/15 uses the C16/20 values.
                if (projectData.material.concreteClass.Equals("C12/15"))
                {
                    // The C12/15 columns give the spacing, edge distance, thickness and partial
                    // factor.
                    E001calculateList[cont].scmin = E001calculateList[cont].smin = (double)a.BCSmin;
                    E001calculateList[cont].ccmin = E001calculateList[cont].cmin = (double)a.BCCmin;
                    E001calculateList[cont].hmin = (double)a.BCHmin;
                    E001calculateList[cont].gammafrk = (double)a.BC_GammaMc;

                    // An exact "Mechanical" type uses the single F0Rk value. Any other type picks
                    // the value by temperature range.
                    if (E001calculateList[cont].anchorType.Equals("Mechanical"))
                    {
                        // Only the exact text "Mechanical" takes this branch. For example,
                        // "Mechanical expansion" goes to the temperature-range branch here,
                        // although PopulateACPMaterialData treats it as mechanical.
                        E001calculateList[cont].frk = E001calculateList[cont].fcrk = (double)a.BC_F0Rk_C1215;

                    }
                    else
                    {
                        // Both frk and fcrk take the temperature-range value, which may be -1 (no
                        // range) or 0 (key outside 1 to 5).
                        E001calculateList[cont].frk = E001calculateList[cont].fcrk = SetC1215Frk(fam, cont);
                    }
                }
                else
                {
                    // Every class other than C12/15 uses the C16/20 columns.
                    E001calculateList[cont].scmin = E001calculateList[cont].smin = (double)a.BC_C1620_Smin;
                    E001calculateList[cont].ccmin = E001calculateList[cont].cmin = (double)a.BC_C1620_Cmin;
                    E001calculateList[cont].hmin = (double)a.BC_C1620_Hmin;
                    E001calculateList[cont].gammafrk = (double)a.BC_C1620_GammaMc;

                    if (E001calculateList[cont].anchorType.Equals("Mechanical"))
                    {
                        // The exact "Mechanical" type takes the single C16/20 F0Rk value.
                        E001calculateList[cont].frk = E001calculateList[cont].fcrk = (double)a.BC_F0Rk_C1620;

                    }
                    else
                    {
                        // Other types take the C16/20 value for the matched temperature range.
                        E001calculateList[cont].frk = E001calculateList[cont].fcrk = SetC1620Frk(fam, cont);
                    }
                }
            }
            // Must follow SetConcreteClass and the psic assignments, because GetPsic reads bfck
            // and the psic values.
            E001calculateList[cont].psic = GetPsic(cont);
            // The steel shear resistance comes from the A column for every design method.
            E001calculateList[cont].vrks = (double)a.AVrks;
            E001calculateList[cont].gammam0rks = (double)a.GammaMs;
            // The bending resistance and its partial factor are set for every design method.
            E001calculateList[cont].m0rks = (double)a.MRks;

            // heff takes the catalogue Hef, and h1 takes H0.
            E001calculateList[cont].heff = (double)a.Hef;
            E001calculateList[cont].nutheight = (double)a.NutHeight;
            E001calculateList[cont].dnom = (double)a.Dnom;
            E001calculateList[cont].d = (double)a.D;
            E001calculateList[cont].df = (double)a.Df;
            E001calculateList[cont].h1 = (double)a.H0;
            E001calculateList[cont].d0 = (double)a.D0;
            // The thickness values come from the assortment being processed.
            E001calculateList[cont].tfix = (double)a.Assortment.Tfix;
            E001calculateList[cont].tfixmin = (double)a.Assortment.Tfixmin;
            E001calculateList[cont].tfixmax = (double)a.Assortment.Tfixmax;

        }

        /// <summary>
        /// This picks the C16/20 characteristic resistance for the matching temperature range. A
        /// result of -1 means no range matched; 0 means the key is outside 1–5.
        /// </summary>
        private static double SetC1620Frk(MU.Data.Family family, int cont)
        {
            // Stays 0 unless a case assigns a value.
            double result = 0;
            // Replaces the temps list of E001calculateList[cont] and returns the matched TempKey.
            switch (PopulateACPTempList(family, cont))
            {
                case -1:
                    result = -1;
                    break;
                case 1:
                    // Key 1 selects the C16/20 T1 value, and keys 2 to 5 the matching columns.
                    result = (double)family.Anchor.BC_C1620_F0RkT1;
                    break;
                case 2:
                    result = (double)family.Anchor.BC_C1620_F0RkT2;
                    break;
                case 3:
                    result = (double)family.Anchor.BC_C1620_F0RkT3;
                    break;
                case 4:
                    result = (double)family.Anchor.BC_C1620_F0RkT4;
                    break;
                case 5:
                    result = (double)family.Anchor.BC_C1620_F0RkT5;
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        /// <summary>
        /// This is the C12/15 counterpart of SetC1620Frk, with the same -1 and 0 results.
        /// </summary>
        private static double SetC1215Frk(MU.Data.Family family, int cont)
        {
            // Stays 0 unless a case assigns a value.
            double result = 0;
            // Uses the same temperature selection as SetC1620Frk.
            switch (PopulateACPTempList(family, cont))
            {
                case -1:
                    result = -1;
                    break;
                case 1:
                    // Keys 1 to 5 select the C12/15 T1 to T5 values.
                    result = (double)family.Anchor.BC_C1215_F0RkT1;
                    break;
                case 2:
                    result = (double)family.Anchor.BC_C1215_F0RkT2;
                    break;
                case 3:
                    result = (double)family.Anchor.BC_C1215_F0RkT3;
                    break;
                case 4:
                    result = (double)family.Anchor.BC_C1215_F0RkT4;
                    break;
                case 5:
                    result = (double)family.Anchor.BC_C1215_F0RkT5;
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        private static double GetPsic(int cont)
        {
            // Methods B and C do not scale by concrete class, so psic is 1. fck and fckcube are
            // still restored from the base values set by SetConcreteClass, which must run first.
            if (E001calculateList[cont].methodB || E001calculateList[cont].methodC)
            {
                // Method B or C restores fck and fckcube from the base values and returns 1.
                E001calculateList[cont].fck = E001calculateList[cont].bfck;
                E001calculateList[cont].fckcube = E001calculateList[cont].bfckcube;
                return 1;
            }
            else
            {
                // Method A also restores fck from bfck before the switch reads it.
                E001calculateList[cont].fck = E001calculateList[cont].bfck;
                E001calculateList[cont].fckcube = E001calculateList[cont].bfckcube;

                // Between the tabulated classes, psic is the mean of its neighbours, with 1 used
                // below C30/37. For example, fck 25 with psic3037 = 1.1 gives (1 + 1.1) / 2 =
                // 1.05. Any fck not listed, including 0, returns 1.
                switch ((int)E001calculateList[cont].fck)
                {
                    // The cast drops any fraction, so fck 25.9 is treated as 25. fck 20 returns 1,
                    // and fck 40 returns psic4050.
                    case 20: return 1;
                    case 25: return (1 + E001calculateList[cont].psic3037) / 2;
                    case 30: return E001calculateList[cont].psic3037;
                    case 35: return (E001calculateList[cont].psic3037 + E001calculateList[cont].psic4050) / 2;
                    case 40: return E001calculateList[cont].psic4050;
                    // For example, psic4050 = 1.2 and psic5060 = 1.3 give (1.2 + 1.3) / 2 = 1.25
                    // for fck 45.
                    case 45: return (E001calculateList[cont].psic4050 + E001calculateList[cont].psic5060) / 2;
                    case 50: return E001calculateList[cont].psic5060;
                    default: return 1;
                }
            }
        }

    }
}
