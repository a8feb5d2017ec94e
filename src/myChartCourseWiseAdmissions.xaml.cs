/*
 * Draws a horizontal bar chart of up to four counts, with a title plus a legend and a figure label
 * for each bar. showChart normalises its input to three or four entries, padding shorter arrays
 * with zero values and empty legends. It then fills in figures, legends and title and starts width
 * animations. The largest bar is scaled to 130 pixels, and every bar grows from zero over 2.5
 * seconds. Errors in any step are swallowed, leaving the chart as it was.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for myChartCourseWiseAdmissions.xaml
    /// </summary>
    public partial class myChartCourseWiseAdmissions : UserControl
    {
        public myChartCourseWiseAdmissions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pixels per unit; replaced with 130 divided by the largest value before any bar is sized.
        /// </summary>
        double multiplier=2;
        /// <summary>
        /// Length of each bar's growth animation, in milliseconds.
        /// </summary>
        int aniTime = 2500;

        /// <summary>
        /// More than four values only shows a message and draws nothing. In the one- and two-value
        /// cases, legends must hold at least as many entries as a, or the copy throws and the call
        /// ends quietly before anything is drawn.
        /// </summary>
        public void showChart(int[] a,String[] legends,String title)
        {
            try
            {
                if (a.Length > 4)
                    MessageBox.Show("Provide Maximum 4 Columns");
                else if (a.Length >= 3)
                {
                    showFiguresAndHideExtraThings(a);
                    settingLegendsAndTitle(legends, title);
                    showAnimation(a);
                }
                else if(a.Length==2)
                {
                    // Padding to three keeps the three-column layout. For example, {12, 5} becomes
                    // {12, 5, 0} with legends {x, y, ""}, so column 3 shows the figure 0 with a
                    // zero-width bar and column 4 is hidden.
                    int[] a2 = new int[3];
                    a2[0] = a[0];
                    a2[1] = a[1];
                    a2[2] = 0;

                    String[] l2 = new String[3];
                    l2[0] = legends[0];
                    l2[1] = legends[1];
                    l2[2] = "";
                    
                    showFiguresAndHideExtraThings(a2);
                    settingLegendsAndTitle(l2, title);
                    showAnimation(a2);
                }
                else if(a.Length==1)
                {
                    int[] a2 = new int[3];
                    a2[0] = a[0];
                    a2[1] = 0;
                    a2[2] = 0;

                    String[] l2 = new String[3];
                    l2[0] = legends[0];
                    l2[1] = "";
                    l2[2] = "";

                    showFiguresAndHideExtraThings(a2);
                    settingLegendsAndTitle(l2, title);
                    showAnimation(a2);
                }
                else
                    this.Background = null;
            }
            catch(Exception e)
            {}
              
        }

        /// <summary>
        /// Legend labels are set only when the legend array has three or four entries; for any
        /// other length only the title changes and the legends keep their previous text. The switch
        /// goes by the legend count, so labels line up with bars only when both arrays have the
        /// same length.
        /// </summary>
        private void settingLegendsAndTitle(String[] a,String title)
        {
            this.lblChartTitle.Content = title;
            switch (a.Length)
            {
                case 4: this.lblLegend4.Content = a[3]; this.lblLegend3.Content = a[2]; this.lblLegend2.Content = a[1]; this.lblLegend1.Content = a[0];
                    break;
                case 3: this.lblLegend3.Content = a[2]; this.lblLegend2.Content = a[1]; this.lblLegend1.Content = a[0];
                    break;
                default: break;
            }
              
            
        }

        /// <summary>
        /// Lengths other than 3 or 4 change no figure and no visibility.
        /// </summary>
        private void showFiguresAndHideExtraThings(int[] a)
        {
            switch(a.Length)
            {
                case 4: this.lblFigure4.Content = a[3]; this.lblFigure3.Content = a[2]; this.lblFigure2.Content = a[1]; this.lblFigure1.Content = a[0];
                    this.lblFigure4.Visibility = System.Windows.Visibility.Visible; this.column4.Visibility = System.Windows.Visibility.Visible; this.lblLegend4.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Column 4's bar, figure and legend are hidden in the 3-value case, and shown again
                // in the 4-value case.
                case 3: this.lblFigure3.Content = a[2]; this.lblFigure2.Content = a[1]; this.lblFigure1.Content = a[0]; hideColumn4All();
                    break;
                default: break;
            }
            
        }
        private void hideColumn4All()
        {
            this.lblFigure4.Visibility = System.Windows.Visibility.Hidden;
            this.column4.Visibility = System.Windows.Visibility.Hidden;
            this.lblLegend4.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Starts animations only for three or four values. An empty array makes Max throw, and the
        /// catch absorbs it. Each call restarts the bars from width 0, replacing any animation
        /// already running on them.
        /// </summary>
        public void showAnimation(int[] a)
        {

         try
            {
             // Scales the largest bar to 130 pixels. For example, a maximum of 40 gives 3.25, so
             // that bar ends 130 wide. A maximum of 0 leaves the bars as they were.
             if (a.Max() == 0) return;
             multiplier = 130.0 / a.Max();
             
             
             DoubleAnimation dA1 = new DoubleAnimation();
                DoubleAnimation dA2 = new DoubleAnimation();
                DoubleAnimation dA3 = new DoubleAnimation();
                DoubleAnimation dA4 = new DoubleAnimation();
                switch (a.Length)
                {
                    case 4:
                        dA1.From = 0;
                        dA1.To = a[0] * multiplier;
                        dA1.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                        column1.BeginAnimation(Rectangle.WidthProperty, dA1);

                        dA2.From = 0;
                        dA2.To = a[1] * multiplier;
                        dA2.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                        column2.BeginAnimation(Rectangle.WidthProperty, dA2);

                        dA3.From = 0;
                        dA3.To = a[2] * multiplier;
                        dA3.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                        column3.BeginAnimation(Rectangle.WidthProperty, dA3);

                        dA4.From = 0;
                        dA4.To = a[3] * multiplier;
                        dA4.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                        column4.BeginAnimation(Rectangle.WidthProperty, dA4);
                        break;

                    // Column 4 keeps whatever width it had; the three-value path hides it rather
                    // than animating it.
                    case 3:
                        dA1.From = 0;
                        dA1.To = a[0] * multiplier;
                        dA1.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                        column1.BeginAnimation(Rectangle.WidthProperty, dA1);

                        dA2.From = 0;
                        dA2.To = a[1] * multiplier;
                        dA2.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                        column2.BeginAnimation(Rectangle.WidthProperty, dA2);

                        dA3.From = 0;
                        dA3.To = a[2] * multiplier;
                        dA3.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                        column3.BeginAnimation(Rectangle.WidthProperty, dA3);

                        break;

                }
            }
         catch (Exception es) { }
        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        /// <summary>
        /// Blanks the title, legends and figures, so text set by a showChart call made before this
        /// runs does not survive it.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.lblChartTitle.Content = "";
            this.lblLegend1.Content = "";
            this.lblLegend2.Content = "";
            this.lblLegend3.Content = "";
            this.lblLegend4.Content = "";
            this.lblFigure1.Content = "";
            this.lblFigure2.Content = "";
            this.lblFigure3.Content = "";
            this.lblFigure4.Content = "";
        }




    }
}
