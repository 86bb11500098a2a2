/*
 * Converts the project's geometry between centimetres and metres, and dismisses the intro image
 * when the user clicks. CmToM and MToCm walk the same tree: the macro rectangle, then each column
 * rectangle, then each zone rectangle inside that column. Each rectangle is rebuilt through
 * UpdateRectangle from its current start point, width and height, divided or multiplied by 100.
 * When calc is true, each zone's support.ss and frame.s1 and s2 are scaled by the same factor. The
 * intro handlers hide imgIntro and show winFormHost; the window-level handler then unsubscribes
 * itself.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

using ZALNERIA.Project;
using ZALNERIA.Graphics2D;
using ZALNERIA.Calculate;

using Point = ZALNERIA.Project.Point;

namespace ZALNERIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {       
        /// <summary>
        /// Convert the geometry, calculus unit from cm to m
        /// </summary>
        /// <param name="calc">true : Convert for the calculus data</param>
        private void CmToM(bool calc = false)
        {
            // All four arguments are read from the rectangle before UpdateRectangle runs, so the
            // new rectangle comes entirely from the old values. For example, start (250, 100) with
            // width 400 and height 300 in centimetres becomes start (2.5, 1) with width 4 and
            // height 3 in metres.
            this.projectData.projectArea.macroRect.UpdateRectangle(new Point(this.projectData.projectArea.macroRect.GetStartingPoint().X / 100, this.projectData.projectArea.macroRect.GetStartingPoint().Y / 100), this.projectData.projectArea.macroRect.GetWidth() / 100, this.projectData.projectArea.macroRect.GetHeight() / 100);
            for (int i = 0; i < this.projectData.projectArea.columnList.Count; i++)
            {
                // Each column rectangle is scaled by the same rule as the macro rectangle. Its
                // zones are then handled in the inner loop.
                this.projectData.projectArea.columnList[i].columnRect.UpdateRectangle(new Point(this.projectData.projectArea.columnList[i].columnRect.GetStartingPoint().X / 100, this.projectData.projectArea.columnList[i].columnRect.GetStartingPoint().Y / 100), this.projectData.projectArea.columnList[i].columnRect.GetWidth() / 100, this.projectData.projectArea.columnList[i].columnRect.GetHeight() / 100);
                for (int j = 0; j < this.projectData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    // Zone rectangles are scaled here whatever the value of calc. Only the
                    // calculus values below depend on it.
                    this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.UpdateRectangle(new Point(this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().X / 100, this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().Y / 100), this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetWidth() / 100, this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetHeight() / 100);
                    // With the default false, only geometry changes and ss, s1 and s2 keep their
                    // units. To keep those values in the same unit as the geometry, callers must
                    // pass the same calc to both conversion methods.
                    if (calc)
                    {
                        // These three values are divided in place, so 25 becomes 0.25. Calling the
                        // method twice divides them twice.
                        this.projectData.projectArea.columnList[i].zoneList[j].support.ss /= 100;
                        this.projectData.projectArea.columnList[i].zoneList[j].frame.s1 /= 100;
                        this.projectData.projectArea.columnList[i].zoneList[j].frame.s2 /= 100;
                    }
                }
            }
        }

        /// <summary>
        /// Convert the geometry, calculus unit from m to cm
        /// </summary>
        /// <param name="calc">true : Convert for the calculus data</param>
        private void MToCm(bool calc = false)
        {
            // This undoes CmToM by multiplying by 100 instead of dividing. A start of (2.5, 1)
            // with width 4 and height 3 becomes (250, 100) with width 400 and height 300.
            this.projectData.projectArea.macroRect.UpdateRectangle(new Point(this.projectData.projectArea.macroRect.GetStartingPoint().X * 100, this.projectData.projectArea.macroRect.GetStartingPoint().Y * 100), this.projectData.projectArea.macroRect.GetWidth() * 100, this.projectData.projectArea.macroRect.GetHeight() * 100);
            for (int i = 0; i < this.projectData.projectArea.columnList.Count; i++)
            {
                this.projectData.projectArea.columnList[i].columnRect.UpdateRectangle(new Point(this.projectData.projectArea.columnList[i].columnRect.GetStartingPoint().X * 100, this.projectData.projectArea.columnList[i].columnRect.GetStartingPoint().Y * 100), this.projectData.projectArea.columnList[i].columnRect.GetWidth() * 100, this.projectData.projectArea.columnList[i].columnRect.GetHeight() * 100);
                for (int j = 0; j < this.projectData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.UpdateRectangle(new Point(this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().X * 100, this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetStartingPoint().Y * 100), this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetWidth() * 100, this.projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetHeight() * 100);
                    // As in CmToM, the calculus values are scaled only when calc is true.
                    if (calc)
                    {
                        this.projectData.projectArea.columnList[i].zoneList[j].support.ss *= 100;
                        this.projectData.projectArea.columnList[i].zoneList[j].frame.s1 *= 100;
                        this.projectData.projectArea.columnList[i].zoneList[j].frame.s2 *= 100;
                    }
                }
            }
        }
        
        #region MenuItem
        private void mnu_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender is MenuItem)
            {
                MenuItem item = (MenuItem)sender;
            }
        }

        private void mnu_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender is MenuItem)
            {
                MenuItem item = (MenuItem)sender;
            }   
        }
        #endregion
        
        #region Intro
        private void imgIntro_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {            
            // Clicking the intro image swaps it for the hosted WinForms content.
            this.imgIntro.Visibility = System.Windows.Visibility.Hidden;
            this.winFormHost.Visibility = System.Windows.Visibility.Visible;
        }

        private void ZALNERIAHome_ContentRendered(object sender, EventArgs e)
        {           
            // ContentRendered is raised once the window's content has first been drawn. The splash
            // is closed at that point rather than at construction time.
            this.closeSplash();                
        }  

        private void ZALNERIAHome_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The visibility check makes this a no-op once the intro has already been hidden by
            // either handler.
            if (this.imgIntro.Visibility == System.Windows.Visibility.Visible)
            {
                this.imgIntro.Visibility = System.Windows.Visibility.Hidden;
                this.winFormHost.Visibility = System.Windows.Visibility.Visible;

                // Detaching the handler means later clicks anywhere on the window no longer reach
                // this method.
                this.MouseDown -= ZALNERIAHome_MouseDown;
            }           
        }
        #endregion             
    }
}
