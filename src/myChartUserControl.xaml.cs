/*
 * Draws a horizontal bar chart of three or four integer figures. showChart checks the count first.
 * It then writes the figures and shows or hides the fourth column, sets the title and legends, and
 * finally animates each bar's width from zero. Widths are scaled so the largest figure fills 200
 * units, and that scale is kept in the multiplier field between calls. Any label or bar slot that
 * a call does not write keeps whatever content an earlier call left in it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for myChartUserControl.xaml
    /// </summary>
    public partial class myChartUserControl : UserControl
    {
        /// <summary>
        /// Units of width per unit of figure. showAnimation recomputes it before reading it, so the
        /// starting value of 2 is never used there.
        /// </summary>
        double multiplier = 2;
        /// <summary>
        /// Duration in milliseconds shared by every bar, so all bars start and finish growing
        /// together.
        /// </summary>
        int aniTime = 3500;
        public myChartUserControl()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The length of the figures array alone decides the layout. Any count other than three or
        /// four only shows a message box and leaves the chart unchanged. Legends are handled by
        /// their own length, so four figures with three legends leaves the fourth legend showing
        /// its earlier text.
        /// </summary>
        public void showChart(int[] a, string[] legends, string title)
        {
            if (a.Length > 4 || a.Length < 3)
                MessageBox.Show("Provide 3 or 4 Columns Data");
            else
            {
                // Column 4 is hidden for three figures, and shown again for four.
                showFiguresAndHideExtraThings(a);
                settingLegendsAndTitle(legends, title);
                showAnimation(a);
            }



        }

        /// <summary>
        /// The title is set on every call, but legends only for an array of exactly three or four.
        /// Any other length leaves all legend labels as they were.
        /// </summary>
        void settingLegendsAndTitle(string[] a,string title)
        {
            lblChartTitle.Content = title;     
            switch (a.Length)
            {
                case 4 :
                    {
                        lblLegend4.Content = a[3];
                        lblLegend3.Content = a[2];
                        lblLegend2.Content = a[1];
                        lblLegend1.Content = a[0];
                        break;
                    }
                case 3 :
                    {
                        lblLegend3.Content = a[2];
                        lblLegend2.Content = a[1];
                        lblLegend1.Content = a[0];
                        break;
                    }
                default:
                break ;
            }

        }
        /// <summary>
        /// With three figures the fourth figure label keeps its old value, but it is hidden along
        /// with its bar and legend.
        /// </summary>
        void showFiguresAndHideExtraThings(int[] a)
        {
          switch (a.Length)
            {
                case 4 :
                    {
                        lblFigure4.Content = a[3];
                        lblFigure3.Content = a[2];
                        lblFigure2.Content = a[1];
                        lblFigure1.Content = a[0];
                        lblFigure4.Visibility = System.Windows.Visibility.Visible;
                        column4.Visibility = System.Windows.Visibility.Visible;
                        lblLegend4.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case 3 :
                    {
                        lblFigure3.Content = a[2];
                        lblFigure2.Content = a[1];
                        lblFigure1.Content = a[0];
                        hideColumn4All();
                        break;
                    }
                default :
                            break ;
            }

        }

        /// <summary>
        /// Hidden rather than Collapsed, so the fourth column's elements still reserve their layout
        /// space.
        /// </summary>
        void hideColumn4All()
        {
            lblFigure4.Visibility = System.Windows.Visibility.Hidden;
            column4.Visibility = System.Windows.Visibility.Hidden;
            lblLegend4.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// This method is public, so it can run without showChart's count check. An array longer
        /// than four or shorter than three still sets multiplier but starts no animation. Each bar
        /// restarts from 0, and BeginAnimation replaces any animation already running on that bar's
        /// Width.
        /// </summary>
        public void showAnimation(int[] a)
        {

            // If a is empty, a.Max() throws and the empty catch leaves the bars at their previous
            // widths. If the largest figure is 0, they are left as they were too.
            try {

                // The longest bar comes out 200 wide. A maximum of 30 gives 6.67 and a maximum of
                // 500 gives 0.4.
                if (a.Max() == 0) return;
                multiplier = 200.0 / a.Max();
                DoubleAnimation column1ani = new DoubleAnimation();
                DoubleAnimation column2ani = new DoubleAnimation();
                DoubleAnimation column3ani = new DoubleAnimation();
                DoubleAnimation column4ani = new DoubleAnimation();
                switch (a.Length)
                {
                    // With figures 10, 20, 40 and 5, multiplier is 200 / 40 = 5, so the bars end
                    // 50, 100, 200 and 25 wide.
                    case 4:
                        {

                            column1ani.From = 0;
                            column1ani.To = a[0]*multiplier;
                            column1ani.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                            column1.BeginAnimation(WidthProperty, column1ani);
                            column2ani.From = 0;
                            column2ani.To = a[1] * multiplier;
                            column2ani.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                            column2.BeginAnimation(WidthProperty, column2ani);
                            column3ani.From = 0;
                            column3ani.To = a[2] * multiplier;
                            column3ani.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                            column3.BeginAnimation(WidthProperty, column3ani);
                            column4ani.From = 0;
                            column4ani.To = a[3] * multiplier;
                            column4ani.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                            column4.BeginAnimation(WidthProperty, column4ani);
                            break;
                        }
                    // The fourth bar is not animated here, so it keeps its width from an earlier
                    // four-figure chart. When this runs through showChart, that bar has already
                    // been hidden.
                    case 3:
                        {

                            DoubleAnimation column3ani2 = new DoubleAnimation();
                            column1ani.From = 0;
                            column1ani.To = a[0]*multiplier;
                            column1ani.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                            column1.BeginAnimation(WidthProperty, column1ani);
                            column2ani.From = 0;
                            column2ani.To = a[1] * multiplier;
                            column2ani.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                            column2.BeginAnimation(WidthProperty, column2ani);
                            column3ani2.From = 0;
                            column3ani2.To = a[2] * multiplier;
                            column3ani2.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                            column3.BeginAnimation(WidthProperty, column3ani2);
                            break;
                        }

                }
            }
            catch(Exception){

            }


        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
    }

}
