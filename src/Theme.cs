/*
 * Holds the application's shared colour brushes as static fields, each built from fixed RGB
 * values, so any window can paint with the same palette. Each field is one shared, unfrozen
 * SolidColorBrush, so changing its Color or reassigning the field affects every element that reads
 * it afterwards.
 */
using System.Windows.Media;

namespace smartSMS{
    class Theme{

        public static SolidColorBrush AccentColor = new SolidColorBrush(Color.FromRgb(38, 120, 113));
        public static SolidColorBrush MenuOriginalColor = new SolidColorBrush(Color.FromRgb(8, 27, 41));
        public static SolidColorBrush fontLightWhiteColor = new SolidColorBrush(Color.FromRgb(245,245,245));
        public static SolidColorBrush fontLightBlackColor = new SolidColorBrush(Color.FromRgb(12,12,12));

        public static SolidColorBrush menuBGColor = new SolidColorBrush(Color.FromRgb(1, 13, 39));
        public static SolidColorBrush pureWhite = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        public static SolidColorBrush pureBlack = new SolidColorBrush(Color.FromRgb(0, 0, 0));
        public static SolidColorBrush mainWindowBG = new SolidColorBrush(Color.FromRgb(237, 240, 245));
        public static SolidColorBrush mainWindowBGFront = new SolidColorBrush(Color.FromRgb(242, 243, 246));
  
        public static SolidColorBrush picPendingGreen = new SolidColorBrush(Color.FromRgb(205, 37, 0));
    }

}
