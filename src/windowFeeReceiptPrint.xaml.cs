/*
 * Renders a fee receipt for one payment as a WPF drawing, shows it in the window and sends it to a
 * printer. The constructor stores the receipt values and reads the print style from
 * validationMasterClass. When Window_Loaded runs, it picks fullprint or halfPrint from that style;
 * both draw into the shared static visual, wrap the result in certiimage and show it in imgBoxFee.
 * Button_Click then draws certiimage into a fresh visual, opens a print dialog preset to A4
 * portrait, prints if the user confirms and closes the window. Rendering must therefore happen
 * before printing, and a style that matches no branch leaves nothing to print.
 */
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for windowFeeReceiptPrint.xaml
    /// </summary>
    public partial class windowFeeReceiptPrint : Window
    {
        /// <summary>
        /// Receipt values that fullprint and halfPrint draw, all held as ready-made text with no
        /// parsing or formatting. The initializers only survive when the parameterless constructor
        /// is used. In that case printStyle stays "none", which Window_Loaded matches to no layout.
        /// </summary>
        String stuName = "NA",
            stuFname = "NA",
            stuAddress = "NA",
            stuCourse = "NA",
            stuAmount = "0",
            entryBy = "NA",
            printStyle = "none",
            feeDate = "18-08-1990",
            slipNumber = "0",
            printTime = "";
        /// <summary>
        /// Static, so one DrawingVisual is shared by every instance of this window, and each
        /// fullprint or halfPrint call replaces whatever it held. Button_Click does not pass this
        /// visual to the printer; it draws certiimage into a visual of its own.
        /// </summary>
        public static DrawingVisual visual = new DrawingVisual();
        /// <summary>
        /// Decides whether halfPrint adds the office copy in the lower half of the page.
        /// Window_Loaded sets it for both half-page styles before calling halfPrint; fullprint
        /// never reads it.
        /// </summary>
        Boolean isOfficeCopyNeeded = true;
        /// <summary>
        /// This window's own receipt, which Button_Click prints. Only fullprint and halfPrint
        /// assign it, so without one of them the Print button prints nothing.
        /// </summary>
        public DrawingImage certiimage;
        /// <summary>
        /// Stores the receipt values unchecked in the matching fields, with eBy going to entryBy,
        /// slipNo to slipNumber and pTime to printTime. The print style is read only here, so a
        /// style change made later does not affect a window that is already open. Nothing is drawn
        /// yet; drawing waits for Window_Loaded, which relies on these fields already being set.
        /// </summary>
        public windowFeeReceiptPrint(String name, String fname, String address, String course, String amount, String eBy, String date, String slipNo, String pTime)
        {
            InitializeComponent();
            stuName = name;
            stuFname = fname;
            stuAddress = address;
            stuCourse = course;
            stuAmount=amount;
            entryBy=eBy;
            feeDate = date;
            printTime = pTime;
            slipNumber = slipNo;
            // The value returned here must equal one of the strings Window_Loaded compares
            // against, with the same case and spacing. An empty string counts as full page, and
            // any other value makes the window show an error instead of a receipt.
            printStyle = validationMasterClass.getFeePrintStyle();
        }

        /// <summary>
        /// Leaves every field at its initializer. Because printStyle stays "none", Window_Loaded
        /// shows the wrong-style message and certiimage stays null. The Print button then does
        /// nothing, not even close the window.
        /// </summary>
        public windowFeeReceiptPrint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chooses the layout from printStyle using exact, case-sensitive comparisons. For example,
        /// "Duplicate" turns the office copy on and draws both halves. "Half Page" turns it off and
        /// draws only the top half. "Full Page" or an empty string draws one large receipt.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A null printStyle matches neither test, because null is not equal to the empty
            // string, so it ends in the message branch below.
            if (printStyle == "Full Page" || printStyle == "")
            {
                fullprint();
            }
            else if (printStyle == "Half Page")
            {
                // Must be set before halfPrint runs, because halfPrint reads the flag while
                // drawing.
                isOfficeCopyNeeded = false;
                halfPrint();
            }
            else if (printStyle == "Duplicate")
            {
                // Written even though the field starts true, so this branch does not depend on the
                // initializer.
                isOfficeCopyNeeded = true;
                halfPrint();
            }
            else
            {
                // Nothing is rendered, so certiimage stays null.
                MessageBox.Show("Wrong Print Style is Used");
            }
            
            

        }
        /// <summary>
        /// Draws a single receipt that uses the whole page: the centre header, a rule at y 200,
        /// nine label rows, the signature line, a rule at y 1000 and the note below it. Every
        /// element is placed at fixed coordinates, and nothing is measured or moved to fit longer
        /// texts. It ends by handing the result to certiimage and imgBoxFee.
        /// </summary>
        private void fullprint() {
            System.Windows.Media.Imaging.BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage();
            // BitmapImage properties are set between BeginInit and EndInit, and EndInit starts the
            // load from UriSource. The pack URI points at a file that is part of the application
            // rather than a path on disk.
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(@"pack://application:,,,/images/fee Receipt bg.jpg");
            bitmap.EndInit();
            // RenderOpen starts new content for the shared visual, discarding what this window or
            // another instance drew before. The using block closes the context at its end, and
            // only then does the visual hold the new drawing. That is why certiimage is built
            // after the block.
            using (DrawingContext dc = visual.RenderOpen())
            {

                // Drawn first so every later element sits on top of it. It is drawn at the
                // bitmap's own Width and Height in device-independent units, which follow from the
                // image's pixel size and DPI. The rest of the layout assumes it starts at the
                // origin.
                dc.DrawImage(bitmap, new System.Windows.Rect(0, 0, bitmap.Width, bitmap.Height));
                // RightToLeft flow makes x 750 the right edge of the text. These header lines are
                // therefore right-aligned at that x whatever their length, and a long name extends
                // to the left.
                dc.DrawText(new FormattedText(validationMasterClass.getCentreFullName(), 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new 
                    Typeface("Calibri"), 30, Brushes.Black), new System.Windows.Point(750, 15));
                dc.DrawText(new FormattedText(validationMasterClass.getCentreAddress(), 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new 
                    Typeface("Calibri"), 20, Brushes.Black), new System.Windows.Point(750, 50));
                // The two contact values are joined with a comma. If they are empty, the comma and
                // the "Contact: " prefix are still drawn.
                dc.DrawText(new FormattedText("Contact: "+validationMasterClass.getCentreCont1()+", "+validationMasterClass.getCentreCont2(), 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new 
                    Typeface("Calibri"), 20, Brushes.Black), new System.Windows.Point(750, 70));
                dc.DrawText(new FormattedText(validationMasterClass.getCentreWebsite(), 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new 
                    Typeface("Calibri"), 20, Brushes.Black), new System.Windows.Point(750, 90));
                dc.DrawText(new FormattedText(validationMasterClass.getCentreEmail(), 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new 
                    Typeface("Calibri"), 20, Brushes.Black), new System.Windows.Point(750, 110));
                // Left-to-right, so x 330 is where the title starts, not its centre.
                dc.DrawText(new FormattedText("Fee Receipt", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 32, Brushes.Black), new System.Windows.Point(330, 150));
                //headers

                System.Windows.Rect regTitleline = new System.Windows.Rect(new System.Windows.Point(0, 200), new System.Windows.Size(795, 1));
                // A rectangle one unit high with a transparent fill and a one-unit black pen
                // appears as a horizontal rule 795 units wide. Here it sits under the header.
                dc.DrawRectangle(Brushes.Transparent, new System.Windows.Media.Pen(Brushes.Black, 1), regTitleline);
                System.Windows.Rect regFeeline = new System.Windows.Rect(new System.Windows.Point(0, 1000), new System.Windows.Size(795, 1));
                // The second rule at y 1000 separates the signature area from the closing note at
                // y 1050.
                dc.DrawRectangle(Brushes.Transparent, new System.Windows.Media.Pen(Brushes.Black, 1), regFeeline);                

                // Rows use three fixed columns: labels at x 100, colons at x 300 and values at x
                // 400, and all three share the row's y. Rows start at y 250 and step by 50, so
                // Name is at 250 and Entry By at 550. Moving a row means changing its label, colon
                // and value calls together.
                dc.DrawText(new FormattedText("Name", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 250));
                dc.DrawText(new FormattedText("Father Name", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 300));
                dc.DrawText(new FormattedText("Address", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 350));
                dc.DrawText(new FormattedText("Course", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 400));
                dc.DrawText(new FormattedText("Date", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 450));
                dc.DrawText(new FormattedText("Time", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 500));
                dc.DrawText(new FormattedText("Entry By", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 550));
                // Receipt No. and Amount use size 25 instead of 18 in all three columns. Their
                // rows still step by 50, to 600 and 650.
                dc.DrawText(new FormattedText("Receipt No.", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(100, 600));
                dc.DrawText(new FormattedText("Amount", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(100, 650));
                // Colons sit at x 300 whatever the label width, so a label more than 200 units
                // wide at x 100 would run into them.
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 250));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 300));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 350));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 400));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 450));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 500));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 550));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(300, 600));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(300, 650));
                // Values come straight from the constructor arguments. No MaxTextWidth is set, so
                // a value stays on one line unless it contains a line break, and a long address
                // runs on to the right instead of wrapping.
                dc.DrawText(new FormattedText(stuName, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 250));
                dc.DrawText(new FormattedText(stuFname, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 300));
                dc.DrawText(new FormattedText(stuAddress, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 350));
                dc.DrawText(new FormattedText(stuCourse, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 400));
                dc.DrawText(new FormattedText(feeDate, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 450));
                // Drawn as received; the window adds no clock value of its own.
                dc.DrawText(new FormattedText(printTime, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 500));
                dc.DrawText(new FormattedText(entryBy, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 550));
                dc.DrawText(new FormattedText(slipNumber, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(400, 600));
                // The amount is a string drawn exactly as given, with no currency symbol or number
                // formatting added.
                dc.DrawText(new FormattedText(stuAmount, 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(400, 650));
                // Placed at (500, 850), between the last value row at 650 and the rule at 1000.
                dc.DrawText(new FormattedText("Authorised Signatory", 
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new 
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(500, 850));
                // The only text below the lower rule, starting at the same x 100 as the labels.
                dc.DrawText(new FormattedText("Note: Fee once submitted is not refundable in any circumtances",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 1050));

            }
            // Built only after the using block has closed the context, because visual.Drawing
            // holds the new content only after that close.
            certiimage = new DrawingImage(visual.Drawing);
            // imgBoxFee shows the same object that Button_Click prints, so the preview matches the
            // printed page.
            imgBoxFee.Source = certiimage;
        }

        /// <summary>
        /// Draws a compact receipt in the top part of the page. When isOfficeCopyNeeded is set, it
        /// adds a second copy below it, titled as the office copy. Header fonts shrink to 20 and 10
        /// and rows step by 30 instead of 50. The result goes to certiimage and imgBoxFee, just as
        /// in fullprint.
        /// </summary>
        private void halfPrint()
        {
            System.Windows.Media.Imaging.BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(@"pack://application:,,,/images/fee Receipt bg.jpg");
            bitmap.EndInit();
            // The same shared visual as in fullprint: its earlier content is replaced, and the new
            // drawing is complete only once the using block ends.
            using (DrawingContext dc = visual.RenderOpen())
            {

                // Same background at its natural size. The compact layout is drawn over the full
                // image, so the background is not cut to the upper half.
                dc.DrawImage(bitmap, new System.Windows.Rect(0, 0, bitmap.Width, bitmap.Height));
                dc.DrawText(new FormattedText(validationMasterClass.getCentreFullName(),
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                    Typeface("Calibri"), 20, Brushes.Black), new System.Windows.Point(750, 15));
                dc.DrawText(new FormattedText(validationMasterClass.getCentreAddress(),
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                    Typeface("Calibri"), 10, Brushes.Black), new System.Windows.Point(750, 40));
                // Unlike fullprint, no "Contact: " prefix is added here, only the two values
                // joined by a comma.
                dc.DrawText(new FormattedText(validationMasterClass.getCentreCont1() + ", " + validationMasterClass.getCentreCont2(),
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                    Typeface("Calibri"), 10, Brushes.Black), new System.Windows.Point(750, 55));
                dc.DrawText(new FormattedText(validationMasterClass.getCentreWebsite(),
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                    Typeface("Calibri"), 10, Brushes.Black), new System.Windows.Point(750, 70));
                dc.DrawText(new FormattedText(validationMasterClass.getCentreEmail(),
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                    Typeface("Calibri"), 10, Brushes.Black), new System.Windows.Point(750, 85));
                // The title sits at y 90, above the rule at y 130 that separates the header from
                // the rows.
                dc.DrawText(new FormattedText("Fee Receipt",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 26, Brushes.Black), new System.Windows.Point(330, 90));
                //headers

                System.Windows.Rect regTitleline = new System.Windows.Rect(new System.Windows.Point(0, 130), new System.Windows.Size(795, 1));
                dc.DrawRectangle(Brushes.Transparent, new System.Windows.Media.Pen(Brushes.Black, 1), regTitleline);

                // Uses the same three columns as fullprint (100, 300 and 400), but rows start at y
                // 150 and step by 30. Name is at 150, Father Name at 180, and so on up to Entry By
                // at 330.
                dc.DrawText(new FormattedText("Name",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 150));
                dc.DrawText(new FormattedText("Father Name",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 180));
                dc.DrawText(new FormattedText("Address",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 210));
                dc.DrawText(new FormattedText("Course",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 240));
                dc.DrawText(new FormattedText("Date",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 270));
                dc.DrawText(new FormattedText("Time",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 300));
                dc.DrawText(new FormattedText("Entry By",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 330));
                // The two larger rows use a 40-unit step instead of 30, so Receipt No. is at 370
                // and Amount at 410, which leaves room for the size-25 text.
                dc.DrawText(new FormattedText("Receipt No.",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(100, 370));
                dc.DrawText(new FormattedText("Amount",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(100, 410));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 150));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 180));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 210));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 240));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 270));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 300));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 330));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(300, 370));
                dc.DrawText(new FormattedText(":",
                   System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                   Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(300, 410));
                dc.DrawText(new FormattedText(stuName,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 150));
                dc.DrawText(new FormattedText(stuFname,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 180));
                dc.DrawText(new FormattedText(stuAddress,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 210));
                dc.DrawText(new FormattedText(stuCourse,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 240));
                dc.DrawText(new FormattedText(feeDate,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 270));
                dc.DrawText(new FormattedText(printTime,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 300));
                dc.DrawText(new FormattedText(entryBy,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 330));
                dc.DrawText(new FormattedText(slipNumber,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(400, 370));
                dc.DrawText(new FormattedText(stuAmount,
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(400, 410));
                // The signatory sits at x 600 and the note starts at x 30, ten units lower. Both
                // close the top copy above the y 570 divider that the office copy draws.
                dc.DrawText(new FormattedText("Authorised Signatory",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(600, 520));
                dc.DrawText(new FormattedText("Note: Fee once submitted is not refundable in any circumtances",
                    System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                    Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(30, 530));

                // The office copy repeats the top copy shifted down by 570 units. Header 15
                // becomes 585, title 90 becomes 660, rule 130 becomes 700, and rows 150 to 410
                // become 720 to 980. The signatory and note move by 560 instead, to 1080 and 1090.
                // When the flag is false, the lower half stays blank and no divider is drawn.
                if (isOfficeCopyNeeded)
                {
                    // The rule at 570 divides the two copies; the one at 700 is the office copy's
                    // header rule.
                    System.Windows.Rect regFeeline = new System.Windows.Rect(new System.Windows.Point(0, 570), new System.Windows.Size(795, 1));
                    dc.DrawRectangle(Brushes.Transparent, new System.Windows.Media.Pen(Brushes.Black, 1), regFeeline);
                    System.Windows.Rect regOfficeline = new System.Windows.Rect(new System.Windows.Point(0, 700), new System.Windows.Size(795, 1));
                    dc.DrawRectangle(Brushes.Transparent, new System.Windows.Media.Pen(Brushes.Black, 1), regOfficeline);
                    dc.DrawText(new FormattedText(validationMasterClass.getCentreFullName(),
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                        Typeface("Calibri"), 20, Brushes.Black), new System.Windows.Point(750, 585));
                    dc.DrawText(new FormattedText(validationMasterClass.getCentreAddress(),
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                        Typeface("Calibri"), 10, Brushes.Black), new System.Windows.Point(750, 610));
                    dc.DrawText(new FormattedText(validationMasterClass.getCentreCont1() + ", " + validationMasterClass.getCentreCont2(),
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                        Typeface("Calibri"), 10, Brushes.Black), new System.Windows.Point(750, 625));
                    dc.DrawText(new FormattedText(validationMasterClass.getCentreWebsite(),
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                        Typeface("Calibri"), 10, Brushes.Black), new System.Windows.Point(750, 640));
                    dc.DrawText(new FormattedText(validationMasterClass.getCentreEmail(),
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new
                        Typeface("Calibri"), 10, Brushes.Black), new System.Windows.Point(750, 655));
                    // Differs from the top title only by the "(Office)" suffix. The rows below
                    // draw the same fields, so both halves show the same data.
                    dc.DrawText(new FormattedText("Fee Receipt (Office)",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 26, Brushes.Black), new System.Windows.Point(330, 660));
                    //headers
                    dc.DrawText(new FormattedText("Name",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 720));
                    dc.DrawText(new FormattedText("Father Name",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 750));
                    dc.DrawText(new FormattedText("Address",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 780));
                    dc.DrawText(new FormattedText("Course",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 810));
                    dc.DrawText(new FormattedText("Date",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 840));
                    dc.DrawText(new FormattedText("Time",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 870));
                    dc.DrawText(new FormattedText("Entry By",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(100, 900));
                    dc.DrawText(new FormattedText("Receipt No.",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(100, 940));
                    dc.DrawText(new FormattedText("Amount",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(100, 980));
                    // Colons and values keep the x 300 and x 400 columns of the top copy, so the
                    // two halves line up vertically.
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 720));
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 750));
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 780));
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 810));
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 840));
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 870));
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(300, 900));
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(300, 940));
                    dc.DrawText(new FormattedText(":",
                       System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                       Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(300, 980));
                    // These rows draw the fields a second time instead of reusing the top half. A
                    // change to a row in the top copy must be repeated here.
                    dc.DrawText(new FormattedText(stuName,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 720));
                    dc.DrawText(new FormattedText(stuFname,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 750));
                    dc.DrawText(new FormattedText(stuAddress,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 780));
                    dc.DrawText(new FormattedText(stuCourse,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 810));
                    dc.DrawText(new FormattedText(feeDate,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 840));
                    dc.DrawText(new FormattedText(printTime,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 870));
                    dc.DrawText(new FormattedText(entryBy,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(400, 900));
                    dc.DrawText(new FormattedText(slipNumber,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(400, 940));
                    dc.DrawText(new FormattedText(stuAmount,
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 25, Brushes.Black), new System.Windows.Point(400, 980));
                    // At 1080 and 1090 these are the lowest elements of the half-page layout,
                    // below everything fullprint places.
                    dc.DrawText(new FormattedText("Authorised Signatory",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(600, 1080));
                    dc.DrawText(new FormattedText("Note: Fee once submitted is not refundable in any circumtances",
                        System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new
                        Typeface("Calibri"), 18, Brushes.Black), new System.Windows.Point(30, 1090));
                   }

            }
            // Taken after the using block closes, as in fullprint, so the preview and the printed
            // page include the office copy whenever it was drawn.
            certiimage = new DrawingImage(visual.Drawing);
            imgBoxFee.Source = certiimage;
        }

        /// <summary>
        /// Prints the receipt the window is previewing. It draws certiimage into a new
        /// DrawingVisual, presets A4 portrait on the dialog's print ticket, prints only when the
        /// user confirms, and then closes the window.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Returning here also skips the Close call at the end, so after a wrong print style
            // the window stays open.
            if (certiimage == null) return;

            // A visual of its own, holding only certiimage, is what gets printed; the static
            // visual is never handed to the printer.
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();
            // The rectangle starts at the origin and uses the image's own width and height, so the
            // receipt prints at the size it was laid out, without scaling. For a DrawingImage,
            // these values come from the bounds of its drawing.
            drawingContext.DrawImage(certiimage,
                        new System.Windows.Rect { Width = certiimage.Width, Height = certiimage.Height });
            // Closing the context commits the drawing to drawingVisual, and that must happen
            // before the visual is printed.
            drawingContext.Close();
            System.Windows.Controls.PrintDialog printDlg = new System.Windows.Controls.PrintDialog();          
            // Set before ShowDialog, so the dialog opens with portrait orientation and A4 paper
            // preselected. The user can still change both in the dialog.
            printDlg.PrintTicket.PageOrientation=System.Printing.PageOrientation.Portrait;
            PageMediaSize pageSize = new PageMediaSize ( PageMediaSizeName.ISOA4);
            printDlg.PrintTicket.PageMediaSize = pageSize;
            // ShowDialog returns a nullable bool. Only true, which comes from the user confirming,
            // leads to printing; cancelling gives false.
            if (printDlg.ShowDialog() == true)
            {
                //print the visual
                printDlg.PrintVisual(drawingVisual, "My Image");
            }
            // Runs whether the user printed or cancelled, so cancelling the dialog still closes
            // the receipt window, and it must be opened again to print.
            this.Close();
        }
    }
}
