/*
 * A window for picking and editing frame configurations. Each configuration is a FrameView held in
 * frameList, shown in grdFrame and kept on disk as one JSON object per line in frame.config. The
 * constructor loads the file and fills the grid. Selecting a row copies its values into the input
 * controls through LoadData. The "New" and "Select" buttons turn the inputs back into a FrameView
 * through Save, which also validates them. A successful Select copies the chosen row into
 * selectedFrame, writes the whole list back to disk and closes the window. The saved flag decides
 * whether closing asks before the list is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Helper;
using Newtonsoft.Json;

namespace ZALNERIA
{
    using ZALNERIA.Project;

    /// <summary>
    /// Interaction logic for Frame.xaml
    /// </summary>
    public partial class Frame : Window
    {
        /// <summary>
        /// Ссылка на основную форму
        /// </summary>
        public MainWindow _parent;

        /// <summary>
        /// Изделие
        /// </summary>
        private Project.Frame frame;

        /// <summary>
        /// Выбранная конфигурация комплектующего
        /// </summary>
        public FrameView selectedFrameView;

        /// <summary>
        /// Признак создания новой конфигурации
        /// </summary>
        public bool isNew;

        public int ID;

        /// <summary>
        /// Выбранное комплектующее
        /// </summary>
        public Project.Frame selectedFrame;

        /// <summary>
        /// Коллекция конфигураций комплектующего
        /// </summary>
        public List<FrameView> frameList = new List<FrameView>();

        /// <summary>
        /// Стостояние сохранёности данных
        /// </summary>
        public bool saved = true;

        /// <summary>
        /// Имя файла конфигураций
        /// </summary>
        public string fileName = "frame.config";

        /// <summary>
        /// Каталог файла конфигураций
        /// </summary>
        public string directoryPath = Helper.Helper.MUunpackDirectory + "\\saved_config\\";

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="f"> Изделие </param>
        /// <param name="main"> Основная форма </param>
        public Frame(Project.Frame f, MainWindow main)
        {
            // InitializeComponent must run first, because TextBoxHandlers and InitialState use the
            // controls it creates.
            InitializeComponent();
            this.TextBoxHandlers();
            this._parent = main;
            // frame must be assigned before InitialState, which reads frame.type to pick the image
            // and enable the second weight field.
            this.frame = f;
            this.InitialState();
            // The type combo is filled here, after the grid has loaded; its item order is the
            // index mapping that the type switches below rely on.
            this.SetComboList();

            // The icon is extracted into the unpack directory only when it is not there yet, so
            // later windows reuse the same file.
            if (!File.Exists(Helper.Helper.MUunpackDirectory + "icon.ico"))
            {
                Helper.Helper.ExtractIcon("ZALNERIA", Helper.Helper.MUunpackDirectory, 2);
            }
            this.Icon = BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));
        }

        /// <summary>
        /// Обработчики курсора мыши
        /// </summary>
        private void TextBoxHandlers()
        {
            // MouseEnter and MouseLeave share one handler, which tells the two apart by
            // IsMouseOver.
            this.txtFrameBeamsWeight.MouseEnter += this.txt_MouseEnter;
            this.txtFrameBeamsWeight2.MouseEnter += this.txt_MouseEnter;
            this.txtFrameEccBending.MouseEnter += this.txt_MouseEnter;
            this.txtFrameElasticModulus.MouseEnter += this.txt_MouseEnter;
            this.txtFrameElasticSection.MouseEnter += this.txt_MouseEnter;
            this.txtFrameInertiaMom.MouseEnter += this.txt_MouseEnter;
            this.txtFrameYielding.MouseEnter += this.txt_MouseEnter;
            this.txtName.MouseEnter += this.txt_MouseEnter;

            // Leaving reuses the same handler; IsMouseOver is false by then, so the cursor goes
            // back to an arrow.
            this.txtFrameBeamsWeight.MouseLeave += this.txt_MouseEnter;
            this.txtFrameBeamsWeight2.MouseLeave += this.txt_MouseEnter;
            this.txtFrameEccBending.MouseLeave += this.txt_MouseEnter;
            this.txtFrameElasticModulus.MouseLeave += this.txt_MouseEnter;
            this.txtFrameElasticSection.MouseLeave += this.txt_MouseEnter;
            this.txtFrameInertiaMom.MouseLeave += this.txt_MouseEnter;
            this.txtFrameYielding.MouseLeave += this.txt_MouseEnter;
            this.txtName.MouseLeave += this.txt_MouseEnter;
        }

        /// <summary>
        /// Метод-обработчик курсора мыши
        /// </summary>
        /// <param name="sender"> Отправитель </param>
        /// <param name="e"> Аргументы </param>
        private void txt_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Mouse.OverrideCursor applies to the whole application, so it is set on every enter
            // and reset on every leave. Without the reset the I-beam would stay after the pointer
            // left the field.
            if (((System.Windows.Controls.TextBox)sender).IsMouseOver)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.IBeam;
            }
            else
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Заполнение изначальной конфигурацией
        /// </summary>
        private void InitialState()
        {
            // LoadFrames appends to frameList. It runs once here, on a list that starts empty, so
            // rows are not duplicated.
            this.LoadFrames(this.fileName);
            // The grid is bound to this same List instance, which sends no change notifications;
            // later adds, replaces and removes are followed by Items.Refresh.
            this.grdFrame.ItemsSource = this.frameList;

            // Setting SelectedIndex to 0 raises grdFrame_SelectionChanged, which calls LoadData
            // and fills the inputs from the first row.
            if (this.grdFrame.Items.Count >= 1)
            {
                this.grdFrame.SelectedIndex = 0;
                this.grdFrame.Focus();
            }
            this.grdInput.IsEnabled = true;
            this.btnNew.IsEnabled = true;
            
            // Only rows past index 1 can be removed. Here the index is 0 or -1, so btnRemove
            // always ends up disabled when the window opens.
            if (this.grdFrame.SelectedIndex > 1)
            {
                this.btnRemove.IsEnabled = true;
            }
            else
            {
                this.btnRemove.IsEnabled = false;
            }

            this.btnSelect.IsEnabled = true;
            this.btnClose.IsEnabled = true;
            this.isNew = false;

            // The advanced group follows the checkbox, which LoadData may already have set from
            // the first row.
            if (this.chkAdvancedInput.IsChecked == true)
            {
                this.grpAdvancedInput.IsEnabled = true;
            }
            else
            {
                this.grpAdvancedInput.IsEnabled = false;
            }

            // Frame types H2 and V2 enable the second weight field. The picture shown here depends
            // only on the frame passed to the constructor.
            if (this.frame.type == FrameType.H2 || this.frame.type == FrameType.V2)
            {
                this.txtFrameBeamsWeight2.IsEnabled = true;
                this.imgFrame.Source = Helper.Helper.bitmapToBitmapImage(Properties.Resources.Frame_H1);
            }
            else
            {
                this.txtFrameBeamsWeight2.IsEnabled = false;
                this.imgFrame.Source = Helper.Helper.bitmapToBitmapImage(Properties.Resources.Frame_V1);
            }

            // Translation comes before the opacity pass, and the opacity pass comes last so that
            // it sees the final enabled states.
            this.TransateForm();
            this.SetElementsOpacity(grdFrameForm);
        }

        /// <summary>
        /// Заполнение коллекций данных конфигураций оснований для формы в коллекции свойства типов комплектующего.
        /// </summary>
        private void SetComboList()
        {
            // The order of these four entries is the index mapping 0=H1, 1=H2, 2=V1, 3=V2 used by
            // SaveFrameType, SetComboSelection, cmbFrameType_SelectionChanged and
            // UpdateFramesImage; reordering them would store and show the wrong types.
            List<FrameTypeView> frameTypeView = new List<FrameTypeView>();
            frameTypeView.Add(new FrameTypeView(Helper.Helper.getWords("896"), Helper.Helper.bitmapToBitmapImage(Properties.Resources.FRAME_1H_)));
            frameTypeView.Add(new FrameTypeView(Helper.Helper.getWords("897"), Helper.Helper.bitmapToBitmapImage(Properties.Resources.FRAME_2H_2V__verticali_Blu)));
            frameTypeView.Add(new FrameTypeView(Helper.Helper.getWords("898"), Helper.Helper.bitmapToBitmapImage(Properties.Resources.FRAME_1V_)));
            frameTypeView.Add(new FrameTypeView(Helper.Helper.getWords("899"), Helper.Helper.bitmapToBitmapImage(Properties.Resources.FRAME_2H_2V__Orizzontali_Blu)));
            this.cmbFrameType.ItemsSource = frameTypeView;
            this.SetElementsOpacity(grdFrameForm);
        }

        /// <summary>
        /// Обработчик кнопки "Закрыть"
        /// </summary>
        /// <param name="sender"> Отправитель </param>
        /// <param name="e"> Аргументы </param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The field is cleared so that after closing it holds no frame. Close still runs
            // Window_Closing, which may prompt or write the file.
            this.selectedFrame = null;
            Close();
        }

        /// <summary>
        /// Обработчик кнопки "Новое"
        /// </summary>
        /// <param name="sender"> Отправитель </param>
        /// <param name="e"> Аргументы </param>
        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            // isNew makes btnSelect append a new row instead of replacing the selected one. saved
            // is set to false so that closing asks first.
            this.isNew = true;
            this.TextBoxReset();
            this.grdInput.IsEnabled = true;
            this.saved = false;
            this.btnSelect.IsEnabled = true;
            this.SetElementsOpacity(grdFrameForm);
        }

        /// <summary>
        /// Обработчик события выбора элемента, коллекции итоговых конфигураций комплектующего.
        /// </summary>
        /// <param name="sender"> Отправитель </param>
        /// <param name="e"> Аргументы </param>
        private void grdFrame_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.btnSelect.IsEnabled = true;

            // LoadData runs only for a real row; the index is -1 after a failed new entry clears
            // the selection.
            if (this.grdFrame.SelectedIndex >= 0)
            {
                this.LoadData();
            }

            // The same rule as in InitialState: rows 0 and 1 cannot be removed.
            if (this.grdFrame.SelectedIndex > 1)
            {
                this.btnRemove.IsEnabled = true;
            }
            else
            {
                this.btnRemove.IsEnabled = false;
            }
            this.SetElementsOpacity(grdFrameForm);
        }

        /// <summary>
        /// Обработчик кнопки "Выбрать"
        /// </summary>
        /// <param name="sender"> Отправитель </param>
        /// <param name="e"> Аргументы </param>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            // A new entry goes through Save; on success it is appended, the grid is refreshed and
            // the new row is selected.
            if (this.isNew)
            {
                FrameView view = this.Save();
                if (view != null)
                {
                    this.frameList.Add(view);
                    // The list is assigned again and refreshed because List<T> does not tell the
                    // grid about the added item.
                    this.grdFrame.ItemsSource = this.frameList;
                    this.grdFrame.Items.Refresh();
                    // Selecting the new row raises SelectionChanged, which reloads the inputs from
                    // the stored FrameView.
                    this.grdFrame.SelectedItem = view;
                    this.saved = true;
                }
                else
                {
                    this.saved = false;
                    // Clearing the selection makes the check below fail, so the window stays open
                    // for correction.
                    this.grdFrame.SelectedIndex = -1;
                }
            }
            else
            {
                // An edit needs a selected row, because Save reads the id of
                // frameList[SelectedIndex].
                if (this.grdFrame.SelectedIndex < 0)
                {
                    return;
                }
                FrameView view = this.Save();
                if (view != null)
                {
                    // The edited row is replaced in place; Save has copied the old id into the new
                    // object.
                    this.frameList[this.grdFrame.SelectedIndex] = view;
                    this.grdFrame.Items.Refresh();
                    this.grdFrame.SelectedItem = view;
                }
                else
                {
                    this.saved = false;
                    // Returning keeps the window open with the user's input after Save has shown
                    // its message.
                    return;
                }
            }

            // The chosen row is copied into a new Project.Frame. The weights go to gpm1 and gpm2,
            // the yielding stress to stress, and the eccentricity to ef.
            if (this.grdFrame.SelectedIndex >= 0)
            {
                this.selectedFrame = new Project.Frame();
                this.selectedFrameView = (FrameView)this.grdFrame.SelectedItem;
                this.selectedFrame.name = this.selectedFrameView.frameName;
                this.selectedFrame.type = this.selectedFrameView.frameType;
                this.selectedFrame.gpm1 = this.selectedFrameView.frameWeight;
                this.selectedFrame.gpm2 = this.selectedFrameView.frameWeight2;
                this.selectedFrame.advancedInput = this.selectedFrameView.advancedInput;
                this.selectedFrame.elasticModulus = this.selectedFrameView.frameElasticModulus;
                this.selectedFrame.elasticSectionModulus = this.selectedFrameView.frameElasticSection;
                this.selectedFrame.inertiaMomentum = this.selectedFrameView.frameInertiaMom;
                this.selectedFrame.stress = this.selectedFrameView.frameYielding;
                this.selectedFrame.ef = this.selectedFrameView.frameEccentricity;

                // The list is written and then Close runs Window_Closing. Save has just set saved
                // to true, so that handler writes the file again without asking.
                this.SaveFrames(this.fileName);
                Close();
            }
        }

        /// <summary>
        /// Clears every text input and leaves the type combo and the advanced checkbox as they are.
        /// </summary>
        public void TextBoxReset()
        {
            this.txtName.Text = "";
            this.txtFrameBeamsWeight.Text = "";
            this.txtFrameBeamsWeight2.Text = "";
            this.txtFrameElasticModulus.Text = "";
            this.txtFrameElasticSection.Text = "";
            this.txtFrameInertiaMom.Text = "";
            this.txtFrameYielding.Text = "";
            this.txtFrameEccBending.Text = "";
            this.SetElementsOpacity(grdFrameForm);
        }

        /// <summary>
        /// Выполняет перевод формы
        /// </summary>
        private void TransateForm()
        {
            // Every caption comes from Helper.getWords through a numeric text key.
            this.lblName.Content = Helper.Helper.getWords("893");
            this.lblWeightperLength.Content = Helper.Helper.getWords("678");
            this.lblInertiaMomentumOfBeams.Content = Helper.Helper.getWords("679");
            this.lblElasticModuls.Content = Helper.Helper.getWords("680");
            this.lblElasticSectionModuls.Content = Helper.Helper.getWords("807");
            this.lblYieldingStress.Content = Helper.Helper.getWords("808");
            this.lblFrameEccBending.Content = Helper.Helper.getWords("809");
            this.lblTypeOfFrame.Content = Helper.Helper.getWords("769");

            this.btnNew.Content = Helper.Helper.getWords("737");
            this.btnClose.Content = Helper.Helper.getWords("33");
            this.btnRemove.Content = Helper.Helper.getWords("810");
            this.btnSelect.Content = Helper.Helper.getWords("34");

            this.gvcName.Header = Helper.Helper.getWords("893");
            this.gvcType.Header = Helper.Helper.getWords("769");
            // Both weight columns share one caption; the qx and qy suffixes tell them apart.
            this.gvcWeight.Header = Helper.Helper.getWords("678") + ", qx";
            this.gvcWight2.Header = Helper.Helper.getWords("678") + ", qy";
            this.gvcElastic.Header = Helper.Helper.getWords("680");
            this.gvcElasticSection.Header = Helper.Helper.getWords("807");
            this.gvcInertia.Header = Helper.Helper.getWords("806");
            this.gvcYielding.Header = Helper.Helper.getWords("812");
            this.gvcEccentricity.Header = Helper.Helper.getWords("545");
            this.chkAdvancedInput.Content = Helper.Helper.getWords("1131");
        }

        /// <summary>
        /// Выбирает профиль для комплектующего
        /// </summary>
        private void LoadData()
        {
            // The grid index is used as the list index, which holds because the grid's ItemsSource
            // is frameList itself.
            if (this.grdFrame.SelectedItem != null)
            {
                this.txtName.Text = this.frameList[this.grdFrame.SelectedIndex].frameName;
                this.SetComboSelection();

                this.txtFrameBeamsWeight.Text = this.frameList[this.grdFrame.SelectedIndex].frameWeight.ToString();
                this.txtFrameBeamsWeight2.Text = this.frameList[this.grdFrame.SelectedIndex].frameWeight2.ToString();
                this.txtFrameEccBending.Text = this.frameList[this.grdFrame.SelectedIndex].frameEccentricity.ToString();

                // When advanced input is off, the four advanced fields show "0", matching the
                // zeros that Save stores in that case.
                this.chkAdvancedInput.IsChecked = this.frameList[this.grdFrame.SelectedIndex].advancedInput;
                if (this.frameList[this.grdFrame.SelectedIndex].advancedInput)
                {
                    this.txtFrameElasticModulus.Text = this.frameList[this.grdFrame.SelectedIndex].frameElasticModulus.ToString();
                    this.txtFrameElasticSection.Text = this.frameList[this.grdFrame.SelectedIndex].frameElasticSection.ToString();
                    this.txtFrameInertiaMom.Text = this.frameList[this.grdFrame.SelectedIndex].frameInertiaMom.ToString();
                    this.txtFrameYielding.Text = this.frameList[this.grdFrame.SelectedIndex].frameYielding.ToString();
                }
                else
                {
                    this.txtFrameElasticModulus.Text = "0";
                    this.txtFrameElasticSection.Text = "0";
                    this.txtFrameInertiaMom.Text = "0";
                    this.txtFrameYielding.Text = "0";
                }
                this.SetElementsOpacity(grdFrameForm);
            }
        }

        /// <summary>
        /// Выбирает тип выбранного основания
        /// </summary>
        private void SetComboSelection()
        {
            // This is the reverse of SaveFrameType; a type outside these four cases leaves the
            // combo selection unchanged.
            switch (this.frameList[this.grdFrame.SelectedIndex].frameType)
            {
                case FrameType.H1:
                    this.cmbFrameType.SelectedIndex = 0;
                    break;
                case FrameType.H2:
                    this.cmbFrameType.SelectedIndex = 1;
                    break;
                case FrameType.V1:
                    this.cmbFrameType.SelectedIndex = 2;
                    break;
                case FrameType.V2:
                    this.cmbFrameType.SelectedIndex = 3;
                    break;
            }
            this.SetElementsOpacity(grdFrameForm);
        }

        /// <summary>
        /// Сохранение информации в файле
        /// </summary>
        /// <param name="filename"> Файл </param>
        /// <returns> True </returns>
        public bool SaveFrames(string filename)
        {
            StreamWriter sw;

            // The file is written as JSON Lines, one serialized FrameView per line, which is the
            // form LoadFrames reads back line by line. The StreamWriter constructor overwrites any
            // existing file.
            if (Directory.Exists(this.directoryPath))
            {
                sw = new StreamWriter(this.directoryPath + filename);

                for (int i = 0; i < this.frameList.Count; i++)
                {
                    string json = JsonConvert.SerializeObject(this.frameList[i]);
                    sw.WriteLine(json);
                }

                sw.Close();
                return true;
            }

            // If the directory is missing it is created first. Both paths return true, and any
            // write exception goes to the caller.
            Directory.CreateDirectory(this.directoryPath);

            StreamWriter sw2 = new StreamWriter(this.directoryPath + filename);

            for (int i = 0; i < this.frameList.Count; i++)
            {
                string json = JsonConvert.SerializeObject(this.frameList[i]);
                sw2.WriteLine(json);
            }

            sw2.Close();
            return true;
        }

        /// <summary>
        /// Восстановление информации из файла
        /// </summary>
        /// <param name="filename"> Файл </param>
        /// <returns> Результат </returns>
        public bool LoadFrames(string filename)
        {
            // Each line is deserialized on its own. A line that cannot be deserialized is skipped.
            // Any other exception, including a missing file, ends the load: entries read before
            // that point stay in frameList and the method returns false.
            if (Directory.Exists(this.directoryPath))
            {
                try
                {
                    StreamReader sr = new StreamReader(this.directoryPath + filename);
                    while (!sr.EndOfStream)
                    {
                        string json = sr.ReadLine();

                        FrameView obj;

                        try
                        {
                            obj = JsonConvert.DeserializeObject<FrameView>(json);
                        }
                        catch (JsonException jsonErr)
                        {
                            Console.WriteLine(jsonErr.Message);
                            continue;
                        }

                        this.frameList.Add(obj);
                    }

                    // The reader is closed only on this path. An exception thrown earlier skips it
                    // and goes to the catch below.
                    sr.Close();
                    return (true);
                }
                catch (Exception err)
                {
                    Console.WriteLine(err.Message);
                    return (false);
                }
            }

            // Without the directory nothing is read and frameList stays as it was, empty when
            // called from InitialState.
            return (false);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With unsaved work, Yes writes frameList as it stands and lets the window close; text
            // typed into the inputs but not accepted by Save is not in the list. No cancels the
            // close.
            if (!this.saved)
            {
                if (MessageBox.Show(Helper.Helper.getWords("871"), Helper.Helper.getWords("645"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    this.SaveFrames(this.fileName);
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                // When everything is saved, closing still rewrites the file from frameList.
                this.SaveFrames(this.fileName);
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Removal uses the current SelectedIndex. The button is enabled only for indexes above
            // 1, so a row is always selected here.
            if (MessageBox.Show(Helper.Helper.getWords("872"), Helper.Helper.getWords("645"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The row is removed from the bound list and the grid refreshed, because the list
                // sends no change notice of its own.
                this.frameList.RemoveAt(this.grdFrame.SelectedIndex);
                this.TextBoxReset();
                this.grdFrame.Items.Refresh();

                if (this.grdFrame.Items.Count > 0)
                {
                    // Selecting the first remaining row reloads the inputs through
                    // SelectionChanged; an empty list disables Select instead.
                    this.grdFrame.SelectedIndex = 0;
                }
                else
                {
                    this.btnSelect.IsEnabled = false;
                }
            }
            this.SetElementsOpacity(grdFrameForm);
        }

        /// <summary>
        /// Выполняет сохранение конфигурации
        /// </summary>
        /// <returns> Конфигурация </returns>
        private FrameView Save()
        {
            // Builds a FrameView from the inputs, or returns null after a message if required
            // fields are empty. A new entry gets the current list count as its id (three rows give
            // id 3); an edit keeps the id of the row it replaces.
            FrameView newFrame = new FrameView();

            if (this.isNew)
            {
                newFrame.id = this.frameList.Count;
            }
            else
            {
                newFrame.id = this.frameList[this.grdFrame.SelectedIndex].id;
            }

            this.SaveFrameType(newFrame);

            // An empty field leaves the property at its default. Non-empty text goes through
            // double.Parse, so text that is not a number throws a FormatException before
            // validation is reached.
            if (this.txtName.Text != "")
            {
                newFrame.frameName = this.txtName.Text;
            }

            if (this.txtFrameBeamsWeight.Text != "")
            {
                newFrame.frameWeight = double.Parse(this.txtFrameBeamsWeight.Text);
            }

            if (this.txtFrameBeamsWeight2.Text != "")
            {
                newFrame.frameWeight2 = double.Parse(this.txtFrameBeamsWeight2.Text);
            }

            if (this.txtFrameEccBending.Text != "")
            {
                newFrame.frameEccentricity = double.Parse(this.txtFrameEccBending.Text);
            }
            newFrame.advancedInput = this.chkAdvancedInput.IsChecked.Value;
            if (this.chkAdvancedInput.IsChecked == true)
            {
                if (this.txtFrameElasticModulus.Text != "")
                {
                    newFrame.frameElasticModulus = double.Parse(this.txtFrameElasticModulus.Text);
                }

                if (this.txtFrameElasticSection.Text != "")
                {
                    newFrame.frameElasticSection = double.Parse(this.txtFrameElasticSection.Text);
                }

                if (this.txtFrameInertiaMom.Text != "")
                {
                    newFrame.frameInertiaMom = double.Parse(this.txtFrameInertiaMom.Text);
                }

                if (this.txtFrameYielding.Text != "")
                {
                    newFrame.frameYielding = double.Parse(this.txtFrameYielding.Text);
                }
            }
            else
            {
                newFrame.frameElasticModulus = 0;
                newFrame.frameElasticSection = 0;
                newFrame.frameInertiaMom = 0;
                newFrame.frameYielding = 0;
            }

            // With advanced input, a valid entry needs the name, the eccentricity, all four
            // advanced fields and at least one of the two weights. The three nested checks are the
            // cases "both weights", "first weight only" and "second weight only". For example, an
            // empty second weight with a filled first weight passes the middle check. Which weight
            // fields are enabled for the chosen type is not considered.
            if (this.chkAdvancedInput.IsChecked == true)
            {
                if (this.txtName.Text != "" && this.txtFrameBeamsWeight.Text != "" && this.txtFrameBeamsWeight2.Text != ""
                    && this.txtFrameElasticModulus.Text != "" && this.txtFrameElasticSection.Text != ""
                    && this.txtFrameInertiaMom.Text != "" && this.txtFrameYielding.Text != ""
                    && this.txtFrameEccBending.Text != "")
                {
                    this.saved = true;
                    return newFrame;
                }
                else
                {
                    if (this.txtName.Text != "" && this.txtFrameBeamsWeight.Text != "" && this.txtFrameElasticModulus.Text != ""
                        && this.txtFrameElasticSection.Text != "" && this.txtFrameInertiaMom.Text != "" && this.txtFrameYielding.Text != ""
                        && this.txtFrameEccBending.Text != "")
                    {
                        this.saved = true;
                        return newFrame;
                    }
                    else
                    {
                        if (this.txtName.Text != "" && this.txtFrameBeamsWeight2.Text != "" && this.txtFrameElasticModulus.Text != ""
                        && this.txtFrameElasticSection.Text != "" && this.txtFrameInertiaMom.Text != "" && this.txtFrameYielding.Text != ""
                        && this.txtFrameEccBending.Text != "")
                        {
                            this.saved = true;
                            return newFrame;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(Helper.Helper.getWords("875"));
                        }
                    }
                }
            }
            else
            {
                // Without advanced input, only the name, the eccentricity and at least one weight
                // are needed, checked in the same three cases.
                if (this.txtName.Text != "" && this.txtFrameBeamsWeight.Text != "" && this.txtFrameBeamsWeight2.Text != ""
                    && this.txtFrameEccBending.Text != "")
                {
                    this.saved = true;
                    return newFrame;
                }
                else
                {
                    if (this.txtName.Text != "" && this.txtFrameBeamsWeight.Text != "" 
                        && this.txtFrameEccBending.Text != "")
                    {
                        this.saved = true;
                        return newFrame;
                    }
                    else
                    {
                        if (this.txtName.Text != "" && this.txtFrameBeamsWeight2.Text != "" 
                        && this.txtFrameEccBending.Text != "")
                        {
                            this.saved = true;
                            return newFrame;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(Helper.Helper.getWords("875"));
                        }
                    }
                }
            }
            // Reached only after a validation message; callers treat null as "keep the window
            // open".
            return null;
        }

        /// <summary>
        /// Сохраняет тип комплектующего.
        /// </summary>
        /// <param name="newFrame"> Данные конструкции. </param>
        private void SaveFrameType(FrameView newFrame)
        {
            // With no combo selection (index -1) no case matches and frameType keeps its default
            // value.
            switch (this.cmbFrameType.SelectedIndex)
            {
                case 0:
                    newFrame.frameType = FrameType.H1;
                    break;
                case 1:
                    newFrame.frameType = FrameType.H2;
                    break;
                case 2:
                    newFrame.frameType = FrameType.V1;
                    break;
                case 3:
                    newFrame.frameType = FrameType.V2;
                    break;
            }
        }

        /// <summary>
        /// Выполняет обработку события изменение типа комплектующего
        /// </summary>
        /// <param name="sender"> Отправитель </param>
        /// <param name="e"> Аргументы </param>
        private void cmbFrameType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // H1 uses only the first weight and V1 only the second; H2 and V2 use both. The fields
            // are only enabled or disabled here; their text is not cleared.
            switch (this.cmbFrameType.SelectedIndex)
            {
                case 0:
                    this.txtFrameBeamsWeight.IsEnabled = true;
                    this.txtFrameBeamsWeight2.IsEnabled = false;
                    break;
                case 1:
                    this.txtFrameBeamsWeight.IsEnabled = true;
                    this.txtFrameBeamsWeight2.IsEnabled = true;
                    break;
                case 2:
                    this.txtFrameBeamsWeight.IsEnabled = false;
                    this.txtFrameBeamsWeight2.IsEnabled = true;
                    break;
                case 3:
                    this.txtFrameBeamsWeight.IsEnabled = true;
                    this.txtFrameBeamsWeight2.IsEnabled = true;
                    break;
                default:
                    break;
            }
            // The picture is updated first, and opacity is reapplied because the enabled states of
            // the weight fields may have changed.
            this.UpdateFramesImage();
            this.SetElementsOpacity(grdFrameForm);
        }

        /// <summary>
        /// Обновление изображения комплектующего
        /// </summary>
        private void UpdateFramesImage()
        {
            // While the eccentricity field has focus, its explanatory picture replaces the picture
            // for the frame type; txt_GotFocus calls this method so the picture follows focus.
            if (this.txtFrameEccBending.IsFocused)
            {
                this.imgFrame.Source = Helper.Helper.bitmapToBitmapImage(Properties.Resources.ef_frame_eccentricity_for_bending);
            }
            else
            {
                switch (this.cmbFrameType.SelectedIndex)
                {
                    case 0:
                        this.imgFrame.Source = Helper.Helper.bitmapToBitmapImage(Properties.Resources.H1);
                        break;
                    case 1:
                        this.imgFrame.Source = Helper.Helper.bitmapToBitmapImage(Properties.Resources.H2);
                        break;
                    case 2:
                        this.imgFrame.Source = Helper.Helper.bitmapToBitmapImage(Properties.Resources.V1);
                        break;
                    case 3:
                        this.imgFrame.Source = Helper.Helper.bitmapToBitmapImage(Properties.Resources.V2);
                        break;
                }
            }
        }

        /// <summary>
        /// Разрешение ввода для TextBox с плавоющем символом.
        /// </summary>
        /// <param name="sender"> Отправитель </param>
        /// <param name="e"> Аргументы </param>
        private void txtDecimal_KeyDown(object sender, KeyEventArgs e)
        {
            // The text is run through CheckCommas and assigned back. For a comma, period or numpad
            // decimal key, the caret is then put one place past its old index, after the
            // separator.
            if (sender is TextBox)
            {
                TextBox txt = (TextBox)sender;
                Helper.Helper.IsNumber(e);
                int index = txt.CaretIndex;
                txt.Text = Helper.Helper.CheckCommas(e, txt.Text, index);
                if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                {
                    txt.CaretIndex = index + 1;
                }
                // The length limit is 5 unless the box's Tag holds a number; for example, a Tag of
                // "8" allows 8 characters.
                int maxLength = 5;
                if (txt.Tag != null)
                {
                    maxLength = int.Parse(txt.Tag.ToString());
                }
                // The length check is skipped while text is selected, because the key press will
                // replace the selection rather than add to it.
                if (txt.SelectedText.Length <= 0)
                {
                    Helper.Helper.CheckStringLength(e, txt.Text, maxLength);
                }
            }
        }

        /// <summary>
        /// Once the name is 15 characters or longer, every KeyDown on it is marked handled.
        /// </summary>
        private void txtName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (this.txtName.Text.Length > 14)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Selecting all the text on focus lets the next key press replace the old value. The
        /// picture is refreshed because focus may have moved onto or off the eccentricity field.
        /// </summary>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
            this.UpdateFramesImage();
        }
        /// <summary>
        /// Walks the grid recursively and dims disabled text boxes and buttons to 0.2 opacity,
        /// while enabled ones get 1. Only nested Grids are walked into; controls inside other
        /// container types keep their opacity. Callers run it after each change to enabled states.
        /// </summary>
        private void SetElementsOpacity(Grid grd)
        {
            foreach (object obj in grd.Children)
            {
                if (obj is TextBox)
                {
                    TextBox txt = (TextBox)obj;

                    if (!txt.IsEnabled)
                    {
                        txt.Opacity = 0.2;
                    }
                    else
                    {
                        txt.Opacity = 1;
                    }
                }
                else if (obj is Grid)
                {
                    Grid mainGrid = (Grid)obj;
                    this.SetElementsOpacity(mainGrid);
                }
                else if (obj is Button)
                {
                    Button btn = (Button)obj;

                    if (btn.IsEnabled)
                    {
                        btn.Opacity = 1;
                    }
                    else
                    {
                        btn.Opacity = 0.2;
                    }
                }
            }
        }

        /// <summary>
        /// The handler reads IsChecked itself, so one method serves both the checked and the
        /// unchecked case.
        /// </summary>
        private void chkAdvancedInput_Checked(object sender, RoutedEventArgs e)
        {
            if (this.chkAdvancedInput.IsChecked == true)
            {
                this.grpAdvancedInput.IsEnabled = true;
            }
            else
            {
                // Turning advanced input off disables the group and puts "0" into its fields,
                // matching what Save stores without advanced input.
                this.grpAdvancedInput.IsEnabled = false;
                this.ResetAdvancedInputs();
            }
        }

        private void ResetAdvancedInputs()
        {
            this.txtFrameElasticModulus.Text = "0";
            this.txtFrameElasticSection.Text = "0";
            this.txtFrameInertiaMom.Text = "0";
            this.txtFrameYielding.Text = "0";
        }
    }
}
