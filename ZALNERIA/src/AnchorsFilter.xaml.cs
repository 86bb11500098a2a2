/*
 * Backs a filter dialog that edits a copy of the project's filter settings and shows which anchor
 * families match. On load it localises every label, sorts families and anchors, fills the steel,
 * type and size pickers, and restores saved selections. It then runs doFilter, which passes the
 * filter through the static filter_family and rebuilds the family list and the selected-products
 * count. Each picker's handler rewrites one list in projectdata.Filter and calls doFilter again;
 * ticking a family only recounts. The calculate button and the closing handler hand the filter
 * back to the main window or switch it off when it matches nothing.
 */
using System;
using System.Collections.Generic;
using Controls = System.Windows.Controls;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sys = System.Windows;
using WF = System.Windows.Forms;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;
using MU.Data;
using Anchors = MU.Data.Anchor;

namespace ZALNERIA
{
    public partial class AnchorsFilter
    {
        /// <summary>
        /// Main window: its calculate button's enabled state is copied on load, it receives the
        /// filter on calculate, and its status bar is refreshed on closing.
        /// </summary>
        public MainWindow _parent;
        public bool isDebug;
        public Datafile mudata;

        /// <summary>
        /// Every anchor of every family in one list, sorted by Df on load; used by the size match
        /// and by the per-family anchor counts.
        /// </summary>
        private List<Anchor> AllAnchors;
        /// <summary>
        /// The same list object as mudata.families, so the sort by Sort on load also reorders the
        /// data file's own list.
        /// </summary>
        private List<Family> AllFamilies;
        /// <summary>
        /// These four strings are set on load; Message and MessageCaption are shown when the filter
        /// is switched on with no criteria chosen.
        /// </summary>
        private string FilterStatusInactiveLbl;
        private string FilterStatusActiveLbl;
        private string Message;
        private string MessageCaption;

        /// <summary>
        /// Replaced in the constructor by a copy of the project passed in.
        /// </summary>
        public Project.Base projectdata = new Project.Base(true); 

        ImageList myImages = new ImageList();

        System.Windows.Controls.CheckBox MechanicalLbl = new System.Windows.Controls.CheckBox();
        System.Windows.Controls.CheckBox ChemicalLbl = new System.Windows.Controls.CheckBox();
        System.Windows.Controls.CheckBox CeLbl = new System.Windows.Controls.CheckBox();
        System.Windows.Controls.CheckBox NoneLbl = new System.Windows.Controls.CheckBox();
        /// <summary>
        /// Holds only the text for the "no size" entry; it must get its Content on load before
        /// populateSizeList reads it.
        /// </summary>
        System.Windows.Controls.CheckBox ddlSizeLbl = new System.Windows.Controls.CheckBox();
        /// <summary>
        /// Start values, replaced by other localised strings on load.
        /// </summary>
        string noResultsMsg = Helper.Helper.getWords("500");
        string noResultsCapt = Helper.Helper.getWords("501");

        public AnchorsFilter(Datafile mud, MainWindow mw, Project.Base project)
        {
            InitializeComponent();

            // The copy gets the caller's Filter value, so the dialog starts from the project's
            // current filter settings.
            projectdata = new Project.Base(project);
            projectdata.Filter = project.Filter;

            this.mudata = mud; 
            this._parent = mw;
            
            // The icon file is extracted into the unpack folder only when it is not already there,
            // so the URI below can be loaded.
            if (!System.IO.File.Exists(Helper.Helper.MUunpackDirectory + "icon.ico")) Helper.Helper.ExtractIcon("ZALNERIA", Helper.Helper.MUunpackDirectory, 2);
            this.Icon = BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));
        }

        /// <summary>
        /// True until the Loaded handler finishes; FamilySelection checks it so restoring family
        /// ticks on load does not set the filter-active box.
        /// </summary>
        internal bool formload = true;

        /// <summary>
        /// Step order matters here: the size label text before populateSizeList, restoreFilterCheck
        /// before doFilter, and restoreFamiliesCheck after doFilter, because doFilter rebuilds the
        /// FamilyView rows and any ticks set earlier would be lost.
        /// </summary>
        private void winAnchorsFilter_Loaded(object sender, Sys.RoutedEventArgs e)
        {

            grpClearenceHole.Header = Helper.Helper.getWords("149");
            grpFamily.Header = Helper.Helper.getWords("479");
            grpTypeOfSteel.Header = Helper.Helper.getWords("123");
            grpUtilisation.Header = Helper.Helper.getWords("144");           
            btnClose.Content = Helper.Helper.getWords("34");
            btnReset.Content = Helper.Helper.getWords("370");
            Title = Helper.Helper.getWords("124");

            comUtil.Items.Clear();          
            comUtil.Items.Add(Helper.Helper.getWords("146"));
            comUtil.Items.Add(Helper.Helper.getWords("147"));
            comUtil.Items.Add(Helper.Helper.getWords("148"));

            grpType.Header = Helper.Helper.getWords("235");

            lblStatusFilterText.Content = Helper.Helper.getWords("471");
            lblStatusFilter.Content = Helper.Helper.getWords("474");
            lblSelectedProductsText.Content = Helper.Helper.getWords("740");
            btnCalculate.Content = Helper.Helper.getWords("8");

            FilterStatusActiveLbl = Helper.Helper.getWords("474");
            FilterStatusInactiveLbl = Helper.Helper.getWords("475");
            Message = Helper.Helper.getWords("478");
            MessageCaption = Helper.Helper.getWords("124");

            ddlSizeLbl.Content = Helper.Helper.getWords("651");
            noResultsMsg = Helper.Helper.getWords("652");
            noResultsCapt = Helper.Helper.getWords("653");

            lblStatusFilterText.Content = Helper.Helper.getWords("471");
            lblSelectedProductsText.Content = Helper.Helper.getWords("473");

            // An active filter shows a red button with one caption and an inactive one shows a
            // lime-green button with another.
            if (projectdata.Filter.Active == true)
            {
                chkFilterActive.Background = System.Windows.Media.Brushes.Red;
                chkFilterActive.Content = Helper.Helper.getWords("567");
            }
            else
            {
                chkFilterActive.Background = System.Windows.Media.Brushes.LimeGreen;
                chkFilterActive.Content = Helper.Helper.getWords("470");
            }

            // The dialog's calculate button starts with the same enabled state as the main
            // window's.
            btnCalculate.IsEnabled = _parent.btnCalculate.IsEnabled;

            //Families              
            AllFamilies = mudata.families;

            // Families are ordered by their Sort value, which fixes the order in which distinct
            // steel codes appear in populateSteelList.
            AllFamilies.Sort(delegate(Family j1, Family j2)
            {
                return j1.Sort.CompareTo(j2.Sort);
            });

            //Anchors 
            AllAnchors = mudata.families.SelectMany(x => x.anchors).ToList();

            //Sort Anchors By size
            AllAnchors.Sort(delegate(Anchor j1, Anchor j2)
            {
                // Anchors sorted by Df make the size drop-down entries ascend, because
                // populateSizeList adds them in list order.
                return j1.Df.CompareTo(j2.Df);
            });


            // populateSizeList and populateTypeList follow, so every picker exists before
            // restoreFilterCheck ticks or selects saved values in it.
            populateSteelList(AllFamilies);
            populateSizeList(AllAnchors);
            populateTypeList();
            restoreFilterCheck();  //Need to do before anchors filter

            doFilter();
            restoreFamiliesCheck();
            formload = false;
        }

        /// <summary>
        /// Backing list for lstFamily's ItemsSource; it is cleared and refilled on each rebuild
        /// instead of being replaced.
        /// </summary>
        List<FamilyView> families = new List<FamilyView>();
        /// <summary>
        /// Builds one FamilyView row per family with name, type, an optional image and a tag
        /// holding the family ID formatted as "0", which is the string form compared with
        /// Filter.FamilyID.
        /// </summary>
        void populateFamiliesList(IEnumerable<Family> Fam)
        {
            families.Clear();

            foreach (Family fl in Fam)
            {

                FamilyView fam = new FamilyView();                
                fam.name = fl.Anchorname;
                fam.type = fl.Type;             

                if (fl.ImgID > 0)
                {
                    try
                    {
                        // The image file is named by ImgID inside the unpack folder; families with
                        // ImgID 0 or below get no image.
                        fam.image = new BitmapImage(new Uri(Helper.Helper.MUunpackDirectory + "\\" + fl.ImgID.ToString()));
                    }
                    catch (Exception)
                    {
                        // no image file, thus leave image empty.
                    }
                }

                fam.tag = fl.ID.ToString("0");
                families.Add(fam);
            }

            // The same list instance is assigned again, so Items.Refresh is what makes the view
            // pick up the new rows.
            lstFamily.ItemsSource = families;      
            lstFamily.Items.Refresh();

            // Columns sized automatically (NaN) do not re-measure on their own when rows change.
            var gridView = lstFamily.View as Controls.GridView;
            if (gridView != null && gridView.Columns.Count >= 1)
            {
                foreach (Controls.GridViewColumn c in gridView.Columns)
                {
                    // A column already at NaN first gets a concrete width, so that assigning NaN
                    // again counts as a change and forces the column to refit the new content.
                    if (Double.IsNaN(c.Width))
                    { c.Width = 1; }
                    c.Width = Double.NaN;                    
                }                
            }
        }

        private void chkFam_Checked(object sender, Sys.RoutedEventArgs e)
        {
            FamilySelection();
        }  

        /// <summary>
        /// Seven checkboxes are indexed by numeric steel code; index 0 gets no caption. A family's
        /// Steel string is parsed and used as the array index, so codes must be 0 to 6.
        /// </summary>
        void populateSteelList(List<Family> AllFam)
        {
            //Steel
            System.Windows.Controls.CheckBox[] chkList = new System.Windows.Controls.CheckBox[7];
            for (int n = 0; n < chkList.Length; n++)
            {
                chkList[n] = new System.Windows.Controls.CheckBox();
                chkList[n].Checked += steel_Checked;
                chkList[n].Unchecked += steel_Unchecked;               
            }

            chkList[1].Content = Helper.Helper.getWords("152");
            chkList[5].Content = Helper.Helper.getWords("260");
            chkList[4].Content = Helper.Helper.getWords("155");
            chkList[6].Content = Helper.Helper.getWords("261");
            chkList[2].Content = Helper.Helper.getWords("153");
            chkList[3].Content = Helper.Helper.getWords("154");

            // Keeps one family per distinct Steel value, in first-seen order; for example steels
            // "2", "1", "2" add box 2 and then box 1.
            IEnumerable<Family> query = AllFam.GroupBy(x => x.Steel)
                                      .Select(y => y.First());

            Int32 n2 = 0;
            foreach (Family O in query)
            {
                // lstSteel must start empty so that Items[n2] is the box just added; its Tag keeps
                // the steel string that SteelSelection and restoreFilterCheck compare.
                lstSteel.Items.Add(chkList[int.Parse(O.Steel)]);  
                ((System.Windows.Controls.CheckBox)lstSteel.Items[n2]).Tag = O.Steel.ToString();
                n2++;
            }            
        }

        /// <summary>
        /// Fills the size drop-down with a "no size" entry whose Value is "0", then one entry per
        /// distinct whole-millimetre Df.
        /// </summary>
        void populateSizeList(List<Anchor> AllAnch)
        {
            List<string> AddedPoints = new List<string>();

            ComboboxItem defaultItem = new ComboboxItem();
            defaultItem.Text = ddlSizeLbl.Content.ToString();
            defaultItem.Value = "0";
            ddlSize.Items.Add(defaultItem);

            foreach (Anchor s in AllAnch)
            {
                // Casting to int truncates, so Df 10.0 and 10.4 both give "10" and only one "10
                // mm" entry is added.
                string point = ((int)s.Df).ToString();

                if (!AddedPoints.Contains(point))
                {
                    AddedPoints.Add(point);

                    ComboboxItem item = new ComboboxItem();
                    item.Text = point + " mm";
                    item.Value = point;
                    ddlSize.Items.Add(item);
                }
            }

            // The first entries are selected only when no size is saved; otherwise
            // restoreFilterCheck selects the saved one.
            if (projectdata.Filter.Size.Count <= 0)
            {
                ddlSize.SelectedIndex = 0;
                comUtil.SelectedIndex = 0;
            }               
        }

        /// <summary>
        /// Adds up to three type boxes, one for each kind that at least one family has; the break
        /// stops after the first match so no kind is added twice.
        /// </summary>
        void populateTypeList()
        {           
            foreach (Family s in AllFamilies)
            {
                if (s.Assessment.Contains("ETAG 020"))
                {
                    System.Windows.Controls.CheckBox newCheckBox = new System.Windows.Controls.CheckBox();
                    // The Name is the key that TypeSelection and restoreFilterCheck translate to
                    // the filter codes "ETAG 020", "ETAG 001 M" and "ETAG 001 C".
                    newCheckBox.Name = "plastic";
                    newCheckBox.Content = Helper.Helper.getWords("1231");
                    newCheckBox.Checked += type_Checked;
                    newCheckBox.Unchecked += type_Unchecked;
                    lstType.Items.Add(newCheckBox);
                    break;
                }
            }

            foreach (Family s in AllFamilies)
            {
                if (s.Assessment.Contains("ETAG 001") && s.AnchorType.Contains("Mechanical") == true)
                {
                    System.Windows.Controls.CheckBox newCheckBox = new System.Windows.Controls.CheckBox();
                    newCheckBox.Name = "mechanical";
                    newCheckBox.Content = Helper.Helper.getWords("476");
                    newCheckBox.Checked += type_Checked;
                    newCheckBox.Unchecked += type_Unchecked;
                    lstType.Items.Add(newCheckBox);
                    break;
                }
            }

            foreach (Family s in AllFamilies)
            {
                if (s.Assessment.Contains("ETAG 001") && s.AnchorType.Contains("Chemical") == true)
                {
                    System.Windows.Controls.CheckBox newCheckBox = new System.Windows.Controls.CheckBox();
                    newCheckBox.Name = "chemical";
                    newCheckBox.Content = Helper.Helper.getWords("477");
                    newCheckBox.Checked += type_Checked;
                    newCheckBox.Unchecked += type_Unchecked;
                    lstType.Items.Add(newCheckBox);
                    break;
                }
            }
        }          

        private void comUtil_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox combo = sender as System.Windows.Controls.ComboBox;
                // The utilisation choice is stored as the drop-down's index; 0 is the first entry.
                projectdata.Filter.Util = combo.SelectedIndex;
                doFilter();         
        }

        /// <summary>
        /// The size filter holds at most one value: it is cleared first, and the "no size" entry
        /// (Value "0") leaves it empty.
        /// </summary>
        private void ddlSize_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            projectdata.Filter.Size.Clear();

            string val = ((ComboboxItem)((System.Windows.Controls.ComboBox)sender).SelectedItem).Value;

            if (val != "0")
                projectdata.Filter.Size.Add(val.ToString());
            else
                projectdata.Filter.Size.Clear();

            doFilter();
        }

        private void type_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            TypeSelection();
        }

        private void type_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            TypeSelection();
        }

        private void steel_Unchecked(object sender, Sys.RoutedEventArgs e)
        {         
            SteelSelection();
        }

        private void steel_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            SteelSelection();
        }

        /// <summary>
        /// Rebuilds Filter.Steel from the Tag of every ticked steel box, then refilters.
        /// </summary>
        private void SteelSelection()
        {
            projectdata.Filter.Steel.Clear();
            foreach (System.Windows.Controls.CheckBox Steel in lstSteel.Items)
            {
                if (Steel.IsChecked == true)
                {
                    projectdata.Filter.Steel.Add(Steel.Tag.ToString());
                }
            }         
            doFilter();
        }

        /// <summary>
        /// Rebuilds Filter.Type from the ticked type boxes by mapping each Name to its filter code,
        /// then refilters.
        /// </summary>
        private void TypeSelection()
        {
            projectdata.Filter.Type.Clear();
            foreach (System.Windows.Controls.CheckBox Type in lstType.Items)
            {
                if (Type.IsChecked == true)
                {
                    if (Type.Name == "plastic") projectdata.Filter.Type.Add("ETAG 020");
                    if (Type.Name == "mechanical") projectdata.Filter.Type.Add("ETAG 001 M");
                    if (Type.Name == "chemical") projectdata.Filter.Type.Add("ETAG 001 C");
                }
            }           
            doFilter();
        }      

        /// <summary>
        /// Collects the tags of ticked family rows into Filter.FamilyID. Only the count is
        /// refreshed here, because doFilter never narrows the list by family.
        /// </summary>
        private void FamilySelection()
        {
            projectdata.Filter.FamilyID.Clear();
            foreach (FamilyView Fam in lstFamily.Items)
            {
                if (Fam.chkFam == true)
                {
                    projectdata.Filter.FamilyID.Add(Fam.tag.ToString());
                }               
            }

            // While the form is loading, the active box is left unticked even when family IDs are
            // restored.
            if(Is_Filter_Checked() == true && formload == false)
                chkFilterActive.IsChecked = true;
            else
                chkFilterActive.IsChecked = false;            

            doCountSelected(AllFamilies);          
        }

        private void doFilter()
        {
            // The active box follows whether any criterion list is non-empty.
            if (Is_Filter_Checked() == true)
                chkFilterActive.IsChecked = true;
            else
                chkFilterActive.IsChecked = false;

            var AFamilies = from p in AllFamilies
                            orderby p.Sort
                            select p;

            List<Family> SortFam = AFamilies.ToList();

            // filterSigleFam is false, so family IDs are not applied and every family that passes
            // the other criteria stays listed and can be ticked.
            var filteredFamilies = filter_family(projectdata.Filter, SortFam, AllAnchors, false).Family;

            // The backing list is emptied and the view refreshed before populateFamiliesList
            // refills it.
            families.Clear();

            lstFamily.Items.Refresh();
            populateFamiliesList(filteredFamilies);
            doCountSelected(filteredFamilies);            
        }

        /// <summary>
        /// Applies the filter criteria in turn to a lazy query over the families. Size works
        /// through the anchors, steel and type through the family fields, and approval only when
        /// exactly one approval value is set. With filterSigleFam true and family IDs set, it
        /// returns only the listed families.
        /// </summary>
        public static FilterResult filter_family(ZALNERIA.Project.Filter filterproject, List<Family> fam, List<Anchor> AllAnchors, bool filterSigleFam)
        {
            FilterResult filteredresults = new FilterResult();

            IEnumerable<Family> families = fam;
            List<int> usedFamily = new List<int>();
            List<Family> ListFam = new List<Family>();
            List<Anchor> ListAnch = new List<Anchor>();

            if (filterproject.Size.Count > 0)
            {
                foreach (string size in filterproject.Size)
                {
                    int anchsize = int.Parse(size);
                    // An anchor matches a size when the size lies between Dnom and Df inclusive;
                    // for size 12, an anchor with Dnom 10 and Df 14 matches and one with Dnom 14
                    // does not.
                    ListAnch.AddRange(AllAnchors.Where(x => x.Dnom <= anchsize && x.Df >= anchsize).ToList());
                }

                foreach (var anch in ListAnch)
                {
                    // usedFamily may hold the same ID several times; it is only used with
                    // Contains.
                    usedFamily.Add(anch.FamilyID);
                }
            }            

            // In single-family mode only the ID list decides the families; steel, type and
            // approval are skipped, while the size-matched anchors are still returned.
            if (filterproject.FamilyID.Count > 0 & filterSigleFam == true)
            {   //SingleFamily
                foreach (Family fl in families)
                {
                    if (filterproject.FamilyID.Contains(fl.ID.ToString("0")))
                    {
                        ListFam.Add(fl);
                    }               
                }
                filteredresults.Family = ListFam.ToList();
                filteredresults.Anchor = ListAnch.ToList();
                return filteredresults;
            }

            if (filterproject.Steel.Count > 0)
            {
                // Each step wraps the previous query, so criteria combine with AND; each also
                // reorders by Sort.
                families = from p in families
                           where filterproject.Steel.Contains(p.Steel.ToString())
                           orderby p.Sort
                           select p;
            }

            if (filterproject.Type.Count > 0)
            {
                // Ticked types combine with OR; for example ticking mechanical and chemical keeps
                // ETAG 001 families of either anchor type.
                families = from _f in families
                           where  (filterproject.Type.Contains("ETAG 020") && _f.Assessment.Contains("ETAG 020") == true)
                                        ||
                            (filterproject.Type.Contains("ETAG 001 M") && _f.Assessment.Contains("ETAG 001") == true && _f.AnchorType.Contains("Mechanical") == true) 
                                        ||
                            (filterproject.Type.Contains("ETAG 001 C") && _f.Assessment.Contains("ETAG 001") == true && _f.AnchorType.Contains("Chemical") == true)       
                           orderby _f.Sort
                           select _f;
            }

            // Keeps only families that own at least one anchor matched in the size step above.
            if (filterproject.Size.Count > 0)
            {
                families = from f in families where usedFamily.Contains(f.ID) orderby f.Sort select f;
            }

            // With both "NONE" and "CE", or with no approval entry, no approval restriction is
            // applied.
            if (filterproject.Approval.Count == 1)
            {
                if (filterproject.Approval.Contains("NONE"))
                {
                    families = from _f in families
                               where _f.YesNo == false
                               orderby _f.Sort
                               select _f;
                }
                else if (filterproject.Approval.Contains("CE"))
                {
                    families = from _f in families
                               where _f.YesNo == true
                               orderby _f.Sort
                               select _f;
                }                   
            }

            // The chained query runs only here, when it is turned into a list.
            filteredresults.Family = families.ToList();
            filteredresults.Anchor = ListAnch.ToList();
            return filteredresults;
        }

        /// <summary>
        /// Ticks the steel and type boxes, sets the active box and status label, and selects the
        /// saved utilisation and size from projectdata.Filter.
        /// </summary>
        private void restoreFilterCheck()
        {         
            foreach (System.Windows.Controls.CheckBox Steel in lstSteel.Items)
            {
                if (projectdata.Filter.Steel.Contains(Steel.Tag.ToString()))
                {
                    Steel.IsChecked = true;
                }
            }
          
            foreach (System.Windows.Controls.CheckBox Type in lstType.Items)
            {
                // The Checked handler is detached while boxes are ticked: TypeSelection clears
                // Filter.Type, so running it after the first box would drop the codes that later
                // boxes still need to check. A single TypeSelection call after the loop rebuilds
                // the list once.
                Type.Checked -= type_Checked;
                if ((projectdata.Filter.Type.Contains("ETAG 020")) && (Type.Name == "plastic") )
                    Type.IsChecked = true;
                else if ((projectdata.Filter.Type.Contains("ETAG 001 M")) && (Type.Name == "mechanical"))
                    Type.IsChecked = true;
                else if ((projectdata.Filter.Type.Contains("ETAG 001 C")) && (Type.Name == "chemical"))
                    Type.IsChecked = true;
                Type.Checked += type_Checked;
            }
            TypeSelection();           

            // The filter shows as active only when the saved flag is set and the checkbox is
            // enabled.
            if (projectdata.Filter.Active == true && chkFilterActive.IsEnabled == true)
            {
                chkFilterActive.IsChecked = true;

                lblStatusFilter.Content = FilterStatusActiveLbl;
                lblStatusFilter.Foreground = System.Windows.Media.Brushes.Green;
            }
            else
            {
                chkFilterActive.IsChecked = false;
                lblStatusFilter.Content = FilterStatusInactiveLbl;
                lblStatusFilter.Foreground = System.Windows.Media.Brushes.Red;              
            }

            // Index 0 is already the default, so only a saved utilisation above 0 is selected.
            if (projectdata.Filter.Util > 0)
            {
                comUtil.SelectedIndex = projectdata.Filter.Util;           
            }

            if (projectdata.Filter.Size.Count > 0)
            {                
                // Finds the entry whose Value equals the saved size; when none matches, IndexOf
                // returns -1 and the selection is cleared.
                var item2 = ddlSize.Items.OfType<ComboboxItem>().FirstOrDefault(x => x.Value == projectdata.Filter.Size[0]);
                ddlSize.SelectedIndex = ddlSize.SelectedIndex = ddlSize.Items.IndexOf(item2);
            }
        }

        /// <summary>
        /// Runs after doFilter so that the ticks go onto the FamilyView rows that are actually
        /// shown.
        /// </summary>
        private void restoreFamiliesCheck()
        {
            foreach (FamilyView Fam in lstFamily.Items)
            {
                if (Fam.tag != null && projectdata.Filter.FamilyID.Contains(Fam.tag.ToString()))
                {
                    Fam.chkFam = true;                 
                }
            }
        }

        /// <summary>
        /// Switching the filter on needs at least one criterion; otherwise the box is reset, a
        /// message is shown and the inactive look is kept. Switching it off always clears Active.
        /// </summary>
        private void chkFilterActive_CheckedChanged(object sender, EventArgs e)
        {

            if (chkFilterActive.IsChecked.Value == true)
            {
                if (Is_Filter_Checked() == true)
                {
                    projectdata.Filter.Active = true;
                    lblStatusFilter.Content = FilterStatusActiveLbl;
                    lblStatusFilter.Foreground = System.Windows.Media.Brushes.Green;
                    chkFilterActive.Background = System.Windows.Media.Brushes.Red;                   
                    chkFilterActive.Content = Helper.Helper.getWords("567");
                }
                else
                {
                    chkFilterActive.IsChecked = false;
                    System.Windows.Forms.MessageBox.Show(Message, MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    chkFilterActive.Background = System.Windows.Media.Brushes.LimeGreen;
                    lblStatusFilter.Foreground = System.Windows.Media.Brushes.Red;
                    lblStatusFilter.Content = FilterStatusInactiveLbl;
                    chkFilterActive.Content = Helper.Helper.getWords("470");
                }

            }
            else
            {
                projectdata.Filter.Active = false;

                lblStatusFilter.Content = FilterStatusInactiveLbl;
                lblStatusFilter.Foreground = System.Windows.Media.Brushes.Red;

                chkFilterActive.Background = System.Windows.Media.Brushes.LimeGreen;
                chkFilterActive.Content = Helper.Helper.getWords("470");
            }

        }

        /// <summary>
        /// True when any of the family, size, steel, approval or type lists has an entry; Util and
        /// Active are not considered.
        /// </summary>
        private bool Is_Filter_Checked()
        {            
            if (projectdata.Filter.FamilyID.Count == 0 && projectdata.Filter.Size.Count == 0 && projectdata.Filter.Steel.Count == 0 &&
                projectdata.Filter.Approval.Count == 0 && projectdata.Filter.Type.Count == 0)           
                return false;
            else
                return true;
        }

        /// <summary>
        /// The label set below is what filterResultsNotEmpty later reads.
        /// </summary>
        private void doCountSelected(IEnumerable<Family> Fam)
        {
            int count = 0;
            foreach (Family myfamily in Fam)
            {
                if (projectdata.Filter.Size.Count > 0 && projectdata.Filter.FamilyID.Count == 0)
                {
                    count += AllAnchors.Where(x => myfamily.ID == x.FamilyID).Where(x => projectdata.Filter.Size.Contains(x.Df.ToString("0"))).Count();
                }
                else if (projectdata.Filter.Size.Count > 0 && projectdata.Filter.FamilyID.Count > 0)
                {
                    count += AllAnchors.Where(x => myfamily.ID == x.FamilyID).Where(x => projectdata.Filter.Size.Contains(x.Df.ToString("0"))).Where(x => projectdata.Filter.FamilyID.Contains(x.FamilyID.ToString("0"))).Count();
                }
                else if (projectdata.Filter.Size.Count == 0 && projectdata.Filter.FamilyID.Count > 0)
                {
                    count += AllAnchors.Where(x => myfamily.ID == x.FamilyID).Where(x => projectdata.Filter.FamilyID.Contains(x.FamilyID.ToString("0"))).Count();
                }
                else
                {
                    count += AllAnchors.Where(x => myfamily.ID == x.FamilyID).Count();
                }
            }
            // With no family ticked the label shows how many families are listed; otherwise it
            // shows how many are ticked. For example, 5 listed and 2 ticked shows "2".
            if (projectdata.Filter.FamilyID.Count == 0)
                lblSelectedProducts.Content = lstFamily.Items.Count.ToString();            
            else
                lblSelectedProducts.Content = projectdata.Filter.FamilyID.Count.ToString();
        }

        /// <summary>
        /// Unticking and re-ticking the box makes it pass through a change to ticked even when it
        /// was already ticked. The button stays disabled while the main window calculates.
        /// </summary>
        private void btnCalculate_Click(object sender, EventArgs e)
        {
            chkFilterActive.IsChecked = false;
            chkFilterActive.IsChecked = true;
            btnCalculate.IsEnabled = false;

            // The filter is handed over only when it has criteria and the count label is not "0".
            if ((Is_Filter_Checked() == true) && (filterResultsNotEmpty() == true))
            {
                // The main window's project receives this dialog's Filter before its calculate
                // handler is invoked.
                _parent.projectData.Filter = projectdata.Filter;
                _parent.btnCalculate_Click(null, null);
            }
            btnCalculate.IsEnabled = true;
        }

        /// <summary>
        /// Relies on the count label text, so it only gives a current answer after doCountSelected
        /// has run; on zero it also shows the no-results message.
        /// </summary>
        private bool filterResultsNotEmpty()
        {
            if (lblSelectedProducts.Content.ToString() == "0")
            {
                System.Windows.Forms.MessageBox.Show(noResultsMsg, noResultsCapt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only an active filter is checked on closing: with no criteria the box is reset, and with
        /// a zero count the close is cancelled or the filter switched off, as the comment below
        /// says. The main window's status bar is refreshed in every case.
        /// </summary>
        private void winAnchorsFilter_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool? formresult = this.DialogResult;           
            if (projectdata.Filter.Active == true)
            {
                if (Is_Filter_Checked().Equals(false))
                {
                    chkFilterActive.IsChecked = false;                 
                    chkFilterActive.Background = System.Windows.Media.Brushes.LimeGreen;
                    chkFilterActive.Content = Helper.Helper.getWords("470");
                }
                if (filterResultsNotEmpty().Equals(false))
                {
                    // Closing with OK keeps the dialog open; any other close switches the empty
                    // filter off.
                    if (formresult == true)
                    { 
                        e.Cancel = true;
                    }
                    else
                    {
                        projectdata.Filter.Active = false;
                    }
                }
           }
            _parent.UpdateStatusBar();
        }

        private void btnClose_Click(object sender, Sys.RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Unticking each box runs its handler and refilters. Everything is then cleared in
        /// projectdata.Filter, including Approval and Util, and one final doFilter shows the
        /// unfiltered list.
        /// </summary>
        private void btnReset_Click(object sender, Sys.RoutedEventArgs e)
        {
            foreach (FamilyView Fam in lstFamily.Items)
            {
                if (Fam.chkFam == true)
                    Fam.chkFam = false;
            }
            foreach (System.Windows.Controls.CheckBox Steel in lstSteel.Items)
            {
                if (Steel.IsChecked == true)
                    Steel.IsChecked = false;
            }
            foreach (System.Windows.Controls.CheckBox Type in lstType.Items)
            {
                if (Type.IsChecked == true)
                    Type.IsChecked = false;
            }

            ddlSize.SelectedIndex = 0;
            comUtil.SelectedIndex = 0;            
            chkFilterActive.IsChecked = false;

            projectdata.Filter.FamilyID.Clear();
            projectdata.Filter.Size.Clear();
            projectdata.Filter.Steel.Clear();            
            projectdata.Filter.Type.Clear();
            projectdata.Filter.Approval.Clear();
            projectdata.Filter.Util = 0;
            projectdata.Filter.Active = false;
           
            doFilter();
        }

        /// <summary>
        /// Result of filter_family: the families that passed, and the anchors matched by the size
        /// criterion (empty when no size is set).
        /// </summary>
        public class FilterResult
        {
            public List<Family> Family { get; set; }
            public List<Anchor> Anchor { get; set; }
        }

        /// <summary>
        /// Drop-down entry whose ToString returns Text, so the combo box shows the text while Value
        /// holds the size string compared with Filter.Size.
        /// </summary>
        public class ComboboxItem
        {
            public string Text { get; set; }
            public string Value { get; set; }
            public override string ToString()
            {
                return Text;
            }
        }

    }

}
