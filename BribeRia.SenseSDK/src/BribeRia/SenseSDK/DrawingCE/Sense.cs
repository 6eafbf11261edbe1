using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Drawing;

namespace BribeRia.SenseSDK.DrawingCE
{
    public sealed class Sense
    {
        //
        // SENSEMOUSE GLOBAL VARIABLES
        //
        public static int SenseMouse_ThreadSleep = 100;

        //
        // Represents the minimum amount of movement the mouse pointer can travel between minor mouse events to trigger a sensor movement (VGA).
        //
        public static int SenseMouse_MinimumMovement_VGA = 15;

        //
        // Represents the minimum amount of movement the mouse pointer can travel between minor mouse events to trigger a sensor movement (QVGA).
        //
        public static int SenseMouse_MinimumMovement_QVGA = 10;

        //
        // SENSEMARGINS GLOBAL VARIABLES
        //
        public static int SenseMargins_LeftRight_VGA = 10;
        public static int SenseMargins_LeftRight_QVGA = 5;

        //
        // SENSEFONTNAMES GLOBAL VARIABLES
        // 
        // These font name global variables are used to store the custom font used by panels and controls.
        //
        public static string SenseFontNames_Large = "Helvetica LT 35 Thin";
        public static string SenseFontNames_Medium = "Helvetica Neue OTS";
        public static string SenseFontNames_Small = SenseFontNames_Medium;
        public static string SenseFontNames_Header = SenseFontNames_Large;
        public static string SenseFontNames_Divider = SenseFontNames_Medium;
        public static string SenseFontNames_Panel_Large = SenseFontNames_Medium;
        public static string SenseFontNames_Panel_Small = SenseFontNames_Medium;
        public static string SenseFontNames_Panel_OnOff = SenseFontNames_Medium;

        //
        // SENSEFONTSIZES GLOBAL VARIABLES
        // 
        // These font size global variables are used to store the default font sizes used for controls and panel layouts.
        //
        public static float SenseFontSizes_FS = 30;
        public static float SenseFontSizes_Large = 13;
        public static float SenseFontSizes_Medium_Plus = 11;
        public static float SenseFontSizes_Medium = 9;
        public static float SenseFontSizes_Small = 7;
        public static float SenseFontSizes_Header = SenseFontSizes_Large;
        public static float SenseFontSizes_Divider = 8;
        public static float SenseFontSizes_Panel_Large = SenseFontSizes_Medium;
        public static float SenseFontSizes_Panel_Small = SenseFontSizes_Small;
        public static float SenseFontSizes_Panel_OnOff = SenseFontSizes_Small;

        //
        // SENSECOLORS GLOBAL VARIABLES
        // 
        // These color global variables are used to define colors used by other controls and the universal metro style.
        // Changing the colors here will affect the appearance of other controls but won't change their image assets.
        //
        public static Color SenseColors_List_Background = Color.FromArgb(239, 235, 239);

        //
        // SENSEFONTCOLORS GLOBAL VARIABLES
        //
        public static Color SenseFontColors_Dark = Color.Black;
        public static Color SenseFontColors_MediumDark = Color.FromArgb(49, 48, 49);
        public static Color SenseFontColors_Disabled = Color.FromArgb(128, 128, 128);
        public static Color SenseFontColors_DarkBackground = Color.White;

        //
        // SENSEFONTCOLORS > LISTS GLOBAL VARIABLES
        // 
        // These font color global variables are used to style the scroll indicator of lists.
        //
        public static Color SenseFontColors_List_Scroll_Indicator = Sense.SenseFontColors_Disabled;

        //
        // SENSEFONTCOLORS > HEADERS GLOBAL VARIABLES
        // 
        // These font color global variables are used to style headers, such as the headers that appear at the top of the application.
        //
        public static Color SenseFontColors_Header = Sense.SenseFontColors_Dark;

        //
        // SENSEFONTCOLORS > DIVIDER GLOBAL VARIABLES
        // 
        // These font color global variables are used to style dividers, which are purely text.
        //
        public static Color SenseFontColors_Divider = Sense.SenseFontColors_DarkBackground;

        //
        // SENSEFONTCOLORS > PANELS GLOBAL VARIABLES
        // 
        // These font color global variables are used to style panel layout fonts on both active and pressed states.
        //
        public static Color SenseFontColors_Panel_Large = Sense.SenseFontColors_Dark;
        public static Color SenseFontColors_Panel_Large_Disabled = Sense.SenseFontColors_Disabled;
        public static Color SenseFontColors_Panel_Large_Pressed = Sense.SenseFontColors_DarkBackground;
        public static Color SenseFontColors_Panel_Small = Sense.SenseFontColors_MediumDark;
        public static Color SenseFontColors_Panel_Small_Disabled = Sense.SenseFontColors_Disabled;
        public static Color SenseFontColors_Panel_Small_Pressed = Sense.SenseFontColors_DarkBackground;
        public static Color SenseFontColors_Panel_OnOff = Sense.SenseFontColors_MediumDark;
        public static Color SenseFontColors_Panel_OnOff_Disabled = Sense.SenseFontColors_Disabled;
        public static Color SenseFontColors_Panel_OnOff_Pressed = Sense.SenseFontColors_DarkBackground;

        //
        // SENSEPANELS GLOBAL VARIABLES
        //
        // These panel global variables are used to define the default width and height of Sense Panels. Sense Panels
        // have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) but don't have a
        // set height. Panels can be sized to accommodate textboxes, but its not recommended that this be done.
        //
        public static int SensePanels_Width_VGA = 480;
        public static int SensePanels_Width_QVGA = 240;
        public static int SensePanels_Height_VGA = 75;
        public static int SensePanels_Height_QVGA = 37;

        //
        // SENSEPANELS > CHECKBOX PANELS GLOBAL VARIABLES
        //
        // These panel global variables are used to define the default height of Sense Checkbox Panels. Sense checkbox
        // Panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and are
        // designed to be as compact and streamlined as possible, but can hold more complex stackings of primary and
        // secondary text.
        //
        public static int SensePanels_Checkbox_Height_VGA = Sense.SensePanels_Height_VGA;
        public static int SensePanels_Checkbox_Height_QVGA = Sense.SensePanels_Height_QVGA;

        //
        // SENSEPANELS > COMBO PANELS GLOBAL VARIABLES
        //
        // These panel global variables are used to define the default height of Sense Combo Box Panels. Sense Combo box
        // controls have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and are
        // extremely compact and perfect for statically sized UI's. However, for smaller screens, over using Sense Combo Box
        // panels in your UI can lead to the need of scrolling, which Sense isn't built to handle gracefully.
        //
        public static int SensePanels_Combo_Height_VGA = 96;
        public static int SensePanels_Combo_Height_QVGA = 48;

        //
        // SENSEPANELS > DIVIDER PANELS GLOBAL VARIABLES
        // 
        // These panel global variables are used to define the default height of Sense Divider Panels. Sense Divider
        // Panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and they
        // are the only Sense Panel panel type that only contains text.
        //
        public static int SensePanels_Divider_Height_VGA = 32;
        public static int SensePanels_Divider_Height_QVGA = 16;

        //
        // SENSEPANELS > DEFAULT PANELS GLOBAL VARIABLES
        //
        // These panel global variables are used to define the default height of Sense Default Panels. Sense Default 
        // Panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and
        // are designed to be as compact and streamlined as possible, but can hold more complex stackings of primary
        // and secondary text.
        //
        public static int SensePanels_Default_Height_VGA = Sense.SensePanels_Height_VGA;
        public static int SensePanels_Default_Height_QVGA = Sense.SensePanels_Height_QVGA;

        //
        // SENSEPANELS > MORE PANELS GLOBAL VARIABLES
        // 
        // These panel global variables are used to define the default height of Sense More Panels. Sense More Panels
        // have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and are designed
        // to be as compact and streamlined as possible, but can hold more complex stackings of primary and secondary
        // text. By default, more panels differ from default panels in that they contain an arrow indicator just that
        // their right border and will register that indicator as a hit.
        //
        public static int SensePanels_More_Height_VGA = Sense.SensePanels_Height_VGA;
        public static int SensePanels_More_Height_QVGA = Sense.SensePanels_Height_QVGA;

        //
        // SENSEPANELS > NUMERIC PANELS GLOBAL VARIABLES
        // 
        // These panel global variables are used to define the default height of Sense Numeric Panels. Sense Numeric
        // Panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and
        // are designed to be as compact and streamlined as possible, but can hold more complex stackings of primary
        // and secondary text. By default, numeric panels differ from default panels in that they contain a numeric
        // spinner on their right border.
        //
        public static int SensePanels_Numeric_Height_VGA = Sense.SensePanels_Height_VGA;
        public static int SensePanels_Numeric_Height_QVGA = 39;

        //
        // SENSEPANELS > ON / OFF PANELS GLOBAL VARIABLES
        // 
        // These panel global variables are used to define the default height of Sense On and Off Panels. Sense On
        // and Off Panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional)
        // and are designed to be as compact and streamlined as possible, but can hold more complex stackings of
        // primary and secondary text. By default, on/off panels differ from default panels in that they contain an
        // on/off switch on their right border.
        //
        public static int SensePanels_OnOff_Height_VGA = Sense.SensePanels_Height_VGA;
        public static int SensePanels_OnOff_Height_QVGA = Sense.SensePanels_Height_QVGA;

        //
        // SENSEPANELS > RADIO PANELS GLOBAL VARIABLES
        // 
        // These panel global variables are used to define the default height of Sense Radio Panels. Sense Radio
        // Panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and
        // are designed to be as compact and streamlined as possible, but can hold more complex stackings of primary
        // and secondary text.
        //
        public static int SensePanels_Radio_Height_VGA = Sense.SensePanels_Height_VGA;
        public static int SensePanels_Radio_Height_QVGA = Sense.SensePanels_Height_QVGA;

        //
        // SENSEPANELS > TEXTBOX PANELS GLOBAL VARIABLES
        // 
        // These panel global variables are used to define the default height of Sense Textbox Panels. Sense Textbox
        // Panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and
        // are are extremely compact and perfect for statically sized UI's. However, for smaller screens, over using
        // Sense Textbox panels in your UI can lead to the need of scrolling, which Sense isn't built to handle
        // gracefully.
        //
        public static int SensePanels_Textbox_Height_VGA = 96;
        public static int SensePanels_Textbox_Height_QVGA = 48;

        //
        // SENSEPANELS > TRACKBAR PANELS GLOBAL VARIABLES
        // 
        // These panel global variables are used to define the default height of Sense Trackbar Panels. Sense Trackbar
        // Panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) and
        // are designed to be as compact and streamlined as possible, but can hold more complex stackings of
        // primary and secondary text.
        //
        public static int SensePanels_Trackbar_Height_VGA = Sense.SensePanels_Height_VGA;
        public static int SensePanels_Trackbar_Height_QVGA = Sense.SensePanels_Height_QVGA;

        //
        // SENSECONTROLS GLOBAL VARIABLES
        //
        // These control global variables are used to store container information for Sense Controls. Sense Controls
        // have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) but don't have
        // a set height. Sense Control heights should always be 25% more than the underlying image so that focus / click
        // events don't fail and it looks prettier.
        //
        public static int SenseControls_Image_Margin_VGA = 5;
        public static int SenseControls_Image_Margin_QVGA = 2;

        //
        // SENSECONTROLS > BUTTON GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense Button controls. Sense
        // Button controls have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional)
        // their heights are also uniform for both QVGA and VGA defined here.
        //
        public static int SenseControls_Button_Image_Height_VGA = 57;
        public static int SenseControls_Button_Image_Height_QVGA = 28;
        public static int SenseControls_Button_Image_Width_VGA = 40;
        public static int SenseControls_Button_Image_Width_QVGA = 20;

        //
        // SENSECONTROLS > CHECKBOX PANELS GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense Checkbox panels. Sense
        // panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) their heights
        // are also uniform for both QVGA and VGA defined here.
        //
        public static int SenseControls_Checkbox_Image_Height_VGA = 37;
        public static int SenseControls_Checkbox_Image_Height_QVGA = 19;
        public static int SenseControls_Checkbox_Image_Width_VGA = 43;
        public static int SenseControls_Checkbox_Image_Width_QVGA = 22;

        //
        // SENSECONTROLS > COMBO PANELS GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense Combo panels. Sense
        // panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) their heights
        // are also uniform for both QVGA and VGA defined here.
        //
        public static int SenseControls_Combo_Image_Height_VGA = 57;
        public static int SenseControls_Combo_Image_Height_QVGA = 28;
        public static int SenseControls_Combo_Image_Width_VGA = 40;
        public static int SenseControls_Combo_Image_Width_QVGA = 20;
        public static int SenseControls_Combo_Dropdown_Top_Offset_VGA = -3;
        public static int SenseControls_Combo_Dropdown_Top_Offset_QVGA = -1;
        public static int SenseControls_Combo_Dropdown_Margin_VGA = 5;
        public static int SenseControls_Combo_Dropdown_Margin_QVGA = 3;
        public static int SenseControls_Combo_Dropdown_Item_Height_VGA = 56;
        public static int SenseControls_Combo_Dropdown_Item_Height_QVGA = 28;
        public static int SenseControls_Combo_Dropdown_Item_HeightOffset_VGA = 9;
        public static int SenseControls_Combo_Dropdown_Item_HeightOffset_QVGA = 4;

        //
        // SENSECONTROLS > HEADERS GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense Header controls.
        // Sense Header Controls have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional)
        // and can't be resized on the Y axis.
        //
        public static int SenseControls_Header_Image_Height_VGA = 50;
        public static int SenseControls_Header_Image_Height_QVGA = 25;

        //
        // SENSECONTROLS > NUMERIC PANELS GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense Numeric panels.
        // Sense panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional)
        // their heights are also uniform for both QVGA and VGA defined here.
        //
        public static int SenseControls_Numeric_Image_Height_VGA = 70;
        public static int SenseControls_Numeric_Image_Height_QVGA = 35;
        public static int SenseControls_Numeric_Image_Width_VGA = 78;
        public static int SenseControls_Numeric_Image_Width_QVGA = 39;
        public static int SenseControls_NumericFS_Image_Height_VGA = 168;
        public static int SenseControls_NumericFS_Image_Height_QVGA = 84;
        public static int SenseControls_NumericFS_Image_Width_VGA = 186;
        public static int SenseControls_NumericFS_Image_Width_QVGA = 93;

        //
        // SENSECONTROLS > ON / OFF PANELS GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense on/off controls. Sense
        // panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) their heights
        // are also uniform for both QVGA and VGA defined here.
        //
        public static int SenseControls_OnOff_Image_Height_VGA = 68;
        public static int SenseControls_OnOff_Image_Height_QVGA = 35;
        public static int SenseControls_OnOff_Image_Width_VGA = 96;
        public static int SenseControls_OnOff_Image_Width_QVGA = 48;

        //
        // SENSECONTROLS > RADIO BUTTON GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense Radio panels. Sense
        // panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional) their heights
        // are also uniform for both QVGA and VGA defined here.
        //
        public static int SenseControls_Radio_Image_Height_VGA = 32;
        public static int SenseControls_Radio_Image_Height_QVGA = 18;
        public static int SenseControls_Radio_Image_Width_VGA = 31;
        public static int SenseControls_Radio_Image_Width_QVGA = 18;

        //
        // SENSECONTROLS > LISTS GLOBAL VARIABLES
        //
        // These control global variables are used to store the width of the indicators used in lists. Sense
        // supports up and down scrolling indicators for lists that extend beyond the the current view port. To
        // configure the indicator colors, please refer to the color options above.
        //
        public static int SenseControls_Scroll_Indicator_Width_VGA = 5;
        public static int SenseControls_Scroll_Indicator_Width_QVGA = 3;

        //
        // SENSECONTROLS > TEXTBOX PANELS GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense Textbox panels.
        // Sense panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional)
        // their heights are also uniform for both QVGA and VGA defined here.
        //
        public static int SenseControls_Textbox_Image_Height_VGA = 50;
        public static int SenseControls_Textbox_Image_Height_QVGA = 26;
        public static int SenseControls_Textbox_Image_Width_VGA = 100;
        public static int SenseControls_Textbox_Image_Width_QVGA = 52;

        //
        // SENSECONTROLS > TRACKBAR GLOBAL VARIABLES
        //
        // These control global variables are used to store container hieghts and widths for Sense Trackbar panels.
        // Sense panels have a fixed width (both QVGA and VGA screens have a uniform view port, this is intentional)
        // their heights are also uniform for both QVGA and VGA defined here.
        //
        public static int SenseControls_Trackbar_Image_Height_VGA = 32;
        public static int SenseControls_Trackbar_Image_Height_QVGA = 16;
        public static int SenseControls_Trackbar_Image_Width_VGA = 60;
        public static int SenseControls_Trackbar_Image_Width_QVGA = 30;

        /// <summary>
        /// Returns a boolean value indicating whether or not the control at the root of the form is being hosted in design mode.
        /// </summary>
        /// <param name="ctrl">The control to verify.</param>
        /// <returns>True if the control is being hosted in the form designer, false if otherwise.</returns>
        public static bool IsDesignerHosted(Control ctrl)
        {
            return Sense.IsControlDesignerHosted(ctrl);
        }

        /// <summary>
        /// Walks up the parent chain, so a child control reports design mode when any ancestor's
        /// site is in design mode; reaching a null parent ends the walk with false.
        /// </summary>
        private static bool IsControlDesignerHosted(Control ctrl)
        {
            if (ctrl != null)
            {
                if (ctrl.Site != null)
                {
                    return ctrl.Site.DesignMode || Sense.IsControlDesignerHosted(ctrl.Parent);
                }
                else
                {
                    return Sense.IsControlDesignerHosted(ctrl.Parent);
                }
            }
            return false;
        }

        #region Font Methods
        /// <summary>
        /// A class of static methods that render custom fonts to the graphics object.
        /// </summary>
        public sealed class SenseFont
        {
            /// <summary>
            /// Instantiate a font object for use in desigining fonts within the UI.
            /// </summary>
            /// <returns>The font object to be instantiated.</returns>
            public static Font GetControlFont()
            {
                return new Font(Sense.SenseFontNames_Medium, Sense.SenseFontSizes_Medium, FontStyle.Regular);
            }

            /// <summary>
            /// Instantiate a font object for use in desigining fonts within the UI.
            /// </summary>
            /// <returns>The font object to be instantiated.</returns>
            public static Font GetHeaderFont()
            {
                return new Font(Sense.SenseFontNames_Header, Sense.SenseFontSizes_Header, FontStyle.Regular);
            }

            /// <summary>
            /// Instantiate a font object for use in desigining fonts within the UI.
            /// </summary>
            /// <returns>The font object to be instantiated.</returns>
            public static Font GetPanelDividerFont()
            {
                return new Font(Sense.SenseFontNames_Divider, Sense.SenseFontSizes_Divider, FontStyle.Regular);
            }

            /// <summary>
            /// Instantiate a font object for use in desigining fonts within the UI.
            /// </summary>
            /// <returns>The font object to be instantiated.</returns>
            public static Font GetPanelNumericFont()
            {
                return new Font(Sense.SenseFontNames_Panel_Large, Sense.SenseFontSizes_Medium_Plus, FontStyle.Regular);
            }

            /// <summary>
            /// Instantiate a font object for use in desigining fonts within the UI.
            /// </summary>
            /// <returns>The font object to be instantiated.</returns>
            public static Font GetPanelNumericFSFont()
            {
                return new Font(Sense.SenseFontNames_Panel_Large, Sense.SenseFontSizes_FS, FontStyle.Regular);
            }

            /// <summary>
            /// Instantiate a font object for use in desigining fonts within the UI.
            /// </summary>
            /// <returns>The font object to be instantiated.</returns>
            public static Font GetPanelPrimaryFont()
            {
                return new Font(Sense.SenseFontNames_Panel_Large, Sense.SenseFontSizes_Panel_Large, FontStyle.Regular);
            }

            /// <summary>
            /// Instantiate a font object for use in desigining fonts within the UI.
            /// </summary>
            /// <returns>The font object to be instantiated.</returns>
            public static Font GetPanelSecondaryFont()
            {
                return new Font(Sense.SenseFontNames_Panel_Small, Sense.SenseFontSizes_Panel_Small, FontStyle.Regular);
            }

            /// <summary>
            /// Instantiate a font object for use in desigining fonts within the UI.
            /// </summary>
            /// <returns>The font object to be instantiated.</returns>
            public static Font GetPanelOnOffFont()
            {
                return new Font(Sense.SenseFontNames_Panel_OnOff, Sense.SenseFontSizes_Panel_OnOff, FontStyle.Regular);
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawControlText(Graphics g, String s, Rectangle r, Boolean e)
            {
                using (Font font = Sense.SenseFont.GetControlFont())
                {
                    using (Brush brush = new SolidBrush(e ? Sense.SenseFontColors_Dark : Sense.SenseFontColors_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Center;
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawLabelControlText(Graphics g, String s, Rectangle r, HorizontalAlignment ta, Boolean e)
            {
                using (Font font = Sense.SenseFont.GetControlFont())
                {
                    using (Brush brush = new SolidBrush(e ? Sense.SenseFontColors_Dark : Sense.SenseFontColors_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            switch (ta)
                            {
                                case HorizontalAlignment.Left:
                                    {
                                        sf.Alignment = StringAlignment.Near;
                                        break;
                                    }
                                case HorizontalAlignment.Center:
                                    {
                                        sf.Alignment = StringAlignment.Center;
                                        break;
                                    }
                                case HorizontalAlignment.Right:
                                    {
                                        sf.Alignment = StringAlignment.Far;
                                        break;
                                    }
                            }
                            SizeF size = g.MeasureString(s, font);
                            // Lines are estimated from the single-line width plus one spare row,
                            // not measured wrapped; e.g. width 250 into 100 gives ceil(251/100)+1
                            // = 4.
                            int rows = (int)Math.Ceiling((size.Width + 1) / r.Width) + 1;                           
                            // The block is centred by shrinking the rectangle evenly top and
                            // bottom; when the estimate is taller than the box the offset is
                            // clamped to 0 so the text keeps the full rectangle.
                            int rowOff = (int)((r.Height - (rows * size.Height)) / 2);
                            if (rowOff < 0)
                            {
                                rowOff = 0;
                            }
                            // Width and height are cut by one pixel so text is not clipped against
                            // the right and bottom edge.
                            g.DrawString(s, font, brush, new Rectangle(r.X, r.Y + rowOff, r.Width - 1, r.Height - 1 - (2 * rowOff)), sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            public static void DrawMessageBoxCaptionText(Graphics g, String s, Rectangle r)
            {
                using (Font font = Sense.SenseFont.GetHeaderFont())
                {
                    using (Brush brush = new SolidBrush(Sense.SenseFontColors_Divider))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.LineAlignment = StringAlignment.Center;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            public static void DrawHeaderControlText(Graphics g, String s, Rectangle r)
            {
                using (Font font = Sense.SenseFont.GetHeaderFont())
                {
                    using (Brush brush = new SolidBrush(Sense.SenseFontColors_Header))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.LineAlignment = StringAlignment.Center;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            public static void DrawPanelDividerText(Graphics g, String s, Rectangle r)
            {
                using (Font font = Sense.SenseFont.GetPanelDividerFont())
                {
                    using (Brush brush = new SolidBrush(Sense.SenseFontColors_Divider))
                    {

                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Center;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            // Rectangle is a value copy, so inflating it here does not change the
                            // caller's rectangle.
                            r.Inflate(-Resolution.LRMargin, 0);
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawPanelNumericText(Graphics g, String s, Rectangle r, Boolean e)
            {
                using (Font font = Sense.SenseFont.GetPanelNumericFont())
                {
                    using (Brush brush = new SolidBrush(e ? Sense.SenseFontColors_Panel_Large : Sense.SenseFontColors_Panel_Large_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Center;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            r.Inflate(-Resolution.LRMargin, 0);
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawPanelPrimaryText(Graphics g, String s, Rectangle r, Int32 tW, Int32 cW, Boolean sT, Boolean e, Boolean p)
            {
                using (Font font = Sense.SenseFont.GetPanelPrimaryFont())
                {
                    using (Brush brush = new SolidBrush(p ? Sense.SenseFontColors_Panel_Large_Pressed : e ? Sense.SenseFontColors_Panel_Large : Sense.SenseFontColors_Panel_Large_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            // With secondary text the primary line uses the top half and sits at
                            // its bottom edge, so the two lines meet at the middle.
                            sf.LineAlignment = sT ? StringAlignment.Far : StringAlignment.Center;
                            // The text is inset from both sides by the thumbnail width tW, the
                            // margin (once when there is no thumbnail, twice around one) and the
                            // right-hand control width cW; e.g. tW 40, margin 10, cW 60: inset 120
                            // each side.
                            r.Inflate(-(tW + (Resolution.LRMargin * ((tW.Equals(0) ? 1 : 2))) + cW), 0);
                            if (sT)
                            {
                                r.Height = r.Height / 2;
                            }
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawPanelSecondaryText(Graphics g, String s, Rectangle r, Int32 tW, Int32 cW, Boolean pT, Boolean e, Boolean p)
            {
                using (Font font = Sense.SenseFont.GetPanelSecondaryFont())
                {
                    using (Brush brush = new SolidBrush(p ? Sense.SenseFontColors_Panel_Small_Pressed : e ? Sense.SenseFontColors_Panel_Small : Sense.SenseFontColors_Panel_Small_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = pT ? StringAlignment.Near : StringAlignment.Center;
                            // Same horizontal inset as the primary text, so both lines start at
                            // the same x.
                            r.Inflate(-(tW + (Resolution.LRMargin * ((tW.Equals(0) ? 1 : 2))) + cW), 0);
                            if (pT)
                            {
                                r.Height = r.Height / 2;
                                // Under primary text the secondary line takes the lower half,
                                // pushed down 4 pixels on VGA or 2 on QVGA as a gap.
                                r.Y = r.Y + (r.Height + (Resolution.ScreenIsVGA ? 4 : 2));
                            }
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawNumericControlText(Graphics g, String s, Rectangle r, Boolean e)
            {
                using (Font font = Sense.SenseFont.GetPanelNumericFont())
                {
                    using (Brush brush = new SolidBrush(e ? Sense.SenseFontColors_Panel_Large : Sense.SenseFontColors_Panel_Large_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Center;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            r.Inflate(-Resolution.LRMargin, 0);
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawNumericFSControlText(Graphics g, String s, Rectangle r, Boolean e)
            {
                using (Font font = Sense.SenseFont.GetPanelNumericFSFont())
                {
                    using (Brush brush = new SolidBrush(e ? Sense.SenseFontColors_Panel_Large : Sense.SenseFontColors_Panel_Large_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Center;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            // The full-screen spinner uses a fixed inset of 18 pixels on VGA and 9
                            // on QVGA instead of the margin.
                            r.Inflate(-(Resolution.ScreenIsVGA ? 18 : 9), 0);
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawOnOffControlDesignerText(Graphics g, Rectangle r, Boolean e)
            {
                using (Font font = Sense.SenseFont.GetPanelOnOffFont())
                {
                    using (Brush brush = new SolidBrush(e ? Sense.SenseFontColors_Panel_OnOff : Sense.SenseFontColors_Panel_OnOff_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Near;
                            r.Inflate(-3, 0);
                            // The labels sit 14 pixels above the bottom edge in the designer; at
                            // runtime the offset depends on resolution.
                            r.Y = r.Bottom - 14;
                            g.DrawString("Off", font, brush, r, sf);
                            sf.Alignment = StringAlignment.Far;
                            g.DrawString("On", font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            public static void DrawOnOffControlText(Graphics g, Rectangle r, Boolean e, Boolean p)
            {
                DrawOnOffPanelText(g, r, e, p);
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            public static void DrawOnOffPanelText(Graphics g, Rectangle r, Boolean e, Boolean p)
            {
                using (Font font = Sense.SenseFont.GetPanelOnOffFont())
                {
                    using (Brush brush = new SolidBrush(p ? Sense.SenseFontColors_Panel_OnOff_Pressed : e ? Sense.SenseFontColors_Panel_OnOff : Sense.SenseFontColors_Panel_OnOff_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Near;
                            r.Inflate(-Resolution.LRMargin, 0);
                            // Off is drawn left-aligned and On right-aligned in the same
                            // rectangle, under the switch image; the offset is 26 pixels on VGA
                            // and 12 on QVGA.
                            r.Y = r.Bottom - (Resolution.ScreenIsVGA ? 26 : 12);
                            g.DrawString("Off", font, brush, r, sf);
                            sf.Alignment = StringAlignment.Far;
                            g.DrawString("On", font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawComboPanelLabelText(Graphics g, String s, Rectangle r, Boolean e)
            {
                using (Font font = Sense.SenseFont.GetPanelOnOffFont())
                {
                    using (Brush brush = new SolidBrush(e ? Sense.SenseFontColors_Panel_Large : Sense.SenseFontColors_Panel_Large_Disabled))
                    {
                        r.Inflate(-Resolution.LRMargin, -Resolution.LRMargin);
                        // Drawn at a point rather than a rectangle, so the label does not wrap or
                        // clip.
                        g.DrawString(s, font, brush, r.X, r.Y);
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawTextboxPanelLabelText(Graphics g, String s, Rectangle r, Boolean e)
            {
                using (Font font = Sense.SenseFont.GetPanelOnOffFont())
                {
                    using (Brush brush = new SolidBrush(e ? Sense.SenseFontColors_Panel_Large : Sense.SenseFontColors_Panel_Large_Disabled))
                    {
                        r.Inflate(-Resolution.LRMargin, -Resolution.LRMargin);
                        g.DrawString(s, font, brush, r.X, r.Y);
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            public static void DrawButtonControlText(Graphics g, String s, Rectangle r, Boolean e, Boolean p)
            {
                using (Font font = Sense.SenseFont.GetControlFont())
                {
                    using (Brush brush = new SolidBrush(p ? Sense.SenseFontColors_Panel_Large_Pressed : e ? Sense.SenseFontColors_Panel_Large : Sense.SenseFontColors_Panel_Large_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.LineAlignment = StringAlignment.Center;
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawComboControlText(Graphics g, String s, Rectangle r, Boolean e, Boolean p)
            {
                using (Font font = Sense.SenseFont.GetControlFont())
                {
                    using (Brush brush = new SolidBrush(p ? Sense.SenseFontColors_Panel_Large_Pressed : e ? Sense.SenseFontColors_Panel_Large : Sense.SenseFontColors_Panel_Large_Disabled))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            r.Inflate(-Resolution.LRMargin, 0);
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Center;
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }

            /// <summary>
            /// A common, generic method of drawing fonts to a graphics object.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="s">The text to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle that bounds where the string is going to be drawn.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            public static void DrawComboControlDropdownText(Graphics g, String s, Rectangle r, Boolean p)
            {
                using (Font font = Sense.SenseFont.GetPanelPrimaryFont())
                {
                    using (Brush brush = new SolidBrush(p ? Sense.SenseFontColors_Panel_Large_Pressed : Sense.SenseFontColors_Panel_Large))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Near;
                            sf.LineAlignment = StringAlignment.Center;
                            r.Inflate(-Resolution.LRMargin, 0);
                            g.DrawString(s, font, brush, r, sf);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// A static class that handles resources for varying screen resolutions
        /// </summary>
        public static class ResourceFactory
        {
            /// <summary>
            /// Each resource set is created on first use and kept for the process lifetime; the
            /// lazy check is not locked, so it assumes calls come from the UI thread.
            /// </summary>
            private static SenseSDK.Resources.QVGA.Images resQVGA;
            private static SenseSDK.Resources.VGA.Images resVGA;

            /// <summary>
            /// Gets the QVGA resources file for runtime execution.
            /// </summary>
            /// <returns>The QVGA resources file for runtime execution.</returns>
            public static SenseSDK.Resources.QVGA.Images GetQVGAImaging()
            {
                if (resQVGA == null)
                {
                    resQVGA = new SenseSDK.Resources.QVGA.Images();
                }
                return resQVGA;
            }

            /// <summary>
            /// Gets the VGA resources file for runtime execution.
            /// </summary>
            /// <returns>The VGA resources file for runtime execution.</returns>
            public static SenseSDK.Resources.VGA.Images GetVGAImaging()
            {
                if (resVGA == null)
                {
                    resVGA = new SenseSDK.Resources.VGA.Images();
                }
                return resVGA;
            }
        }

        /// <summary>
        /// A class of static methods that render custom images to the graphics object.
        /// </summary>
        public sealed class SenseImage
        {
            /// <summary>
            /// Fetch an image from the application's underlying resources.
            /// </summary>
            /// <param name="resource">The name of the resource to retrieve.</param>
            /// <returns>The embedded image.</returns>
            public static Image GetImageFromResource(String resource)
            {
                // The resource set is picked from the screen resolution on each call; the same
                // name resolves to a VGA or QVGA image.
                if (Resolution.ScreenIsVGA)
                {
                    // The stream is disposed once the Bitmap has been built from it, so the Bitmap
                    // must not depend on the stream staying open.
                    using (System.IO.Stream assemblyStream = Sense.ResourceFactory.GetVGAImaging().GetImageFromResource(resource))
                    {
                        return new Bitmap(assemblyStream);
                    }
                }
                else
                {
                    using (System.IO.Stream assemblyStream = Sense.ResourceFactory.GetQVGAImaging().GetImageFromResource(resource))
                    {
                        return new Bitmap(assemblyStream);
                    }
                }
            }

            /// <summary>
            /// Fetch an image from the application's underlying resources.
            /// </summary>
            /// <param name="resource">The name of the resource to retrieve.</param>
            /// <returns>The embedded image.</returns>
            public static Microsoft.Drawing.IImage GetIImageFromResource(String resource)
            {
                Microsoft.Drawing.IImage i;
                if (Resolution.ScreenIsVGA)
                {
                    using (System.IO.MemoryStream assemblyStream = Sense.ResourceFactory.GetVGAImaging().GetIImageFromResource(resource))
                    {
                        // BufferDisposalFlagNone leaves the buffer to managed code; Length is used
                        // rather than the buffer size because GetBuffer can return a larger array
                        // than the data.
                        Microsoft.Drawing.ImagingFactory.GetImaging().CreateImageFromBuffer(assemblyStream.GetBuffer(), ((UInt32)(assemblyStream.Length)), Microsoft.Drawing.BufferDisposalFlag.BufferDisposalFlagNone, out i);
                    }
                }
                else
                {
                    using (System.IO.MemoryStream assemblyStream = Sense.ResourceFactory.GetQVGAImaging().GetIImageFromResource(resource))
                    {
                        Microsoft.Drawing.ImagingFactory.GetImaging().CreateImageFromBuffer(assemblyStream.GetBuffer(), ((UInt32)(assemblyStream.Length)), Microsoft.Drawing.BufferDisposalFlag.BufferDisposalFlagNone, out i);
                    }
                }
                return i;
            }

            /// <summary>
            /// Gets the size of an image.
            /// </summary>
            /// <param name="iimg">The image to measure.</param>
            /// <returns>The size of the image.</returns>
            public static Size GetIImageSize(Microsoft.Drawing.IImage iimg)
            {
                Microsoft.Drawing.ImageInfo ii = new Microsoft.Drawing.ImageInfo();
                iimg.GetImageInfo(out ii);
                return new Size((int)ii.Width, (int)ii.Height);
            }

            #region Panel buildout resources
            /// <summary>
            /// Resolves the y size of the panel combo control so it is sensitive to screen resolution.
            /// </summary>
            /// <param name="r">The rectangle of available space.</param>
            public static Rectangle ResolvePanelComboRect(Rectangle r)
            {
                // The combo box is shifted left of the margin by 2 on VGA or 1 on QVGA and sits a
                // margin above the bottom of the panel; e.g. VGA panel 96 high: y = 96 - 57 - 10 =
                // 29.
                int x = Resolution.LRMargin - (Resolution.ScreenIsVGA ? 2 : 1);
                int width = r.Width - (Resolution.LRMargin - (Resolution.ScreenIsVGA ? 4 : 2)); 
                int height = Resolution.ScreenIsVGA ? Sense.SenseControls_Combo_Image_Height_VGA : Sense.SenseControls_Combo_Image_Height_QVGA;
                int y = r.Bottom - height - Resolution.LRMargin;
                return new Rectangle(x, y, width, height);
            }

            /// <summary>
            /// Resolves the y size of the panel textbox control so it is sensitive to screen resolution.
            /// </summary>
            /// <param name="r">The rectangle of available space.</param>
            public static Rectangle ResolvePanelTextboxRect(Rectangle r)
            {
                int x = Resolution.LRMargin;
                int width = r.Width - x;
                int height = Resolution.ScreenIsVGA ? Sense.SenseControls_Textbox_Image_Height_VGA : Sense.SenseControls_Textbox_Image_Height_QVGA;
                // The textbox is placed a margin from the left and a margin above the bottom: e.g.
                // VGA r.Bottom 96: y = 96 - 50 - 10 = 36.
                int y = r.Bottom - height - x;
                return new Rectangle(x, y, width, height);
            }

            /// <summary>
            /// Resolves the y size of the panel trackbar control so it is sensitive to screen resolution.
            /// </summary>
            /// <param name="r">The rectangle of available space.</param>
            public static Rectangle ResolvePanelTrackbarRect(Rectangle r)
            {
                // The track starts at a quarter of the panel width and is centred in the third
                // quarter of the height; e.g. VGA height 75: padding 37, y = 37 + 18 - 16 = 39.
                int padding = r.Height / 2;
                int x = r.Width / 4;
                int trackX = x;
                int trackWidth = r.Width - trackX - Resolution.LRMargin;
                int trackHeight = Resolution.ScreenIsVGA ? Sense.SenseControls_Trackbar_Image_Height_VGA : Sense.SenseControls_Trackbar_Image_Height_QVGA;
                int trackY = r.Y + padding + ((padding/2) - (Resolution.ScreenIsVGA ? Sense.SenseControls_Trackbar_Image_Height_VGA : Sense.SenseControls_Trackbar_Image_Height_QVGA)/2);
                return new Rectangle(trackX, trackY, trackWidth, trackHeight);
            }
            #endregion

            #region Transparent Drawing Methods

            /// <summary>
            /// Draws an image with transparency.
            /// </summary>
            public static void DrawTransparentImage(Graphics g, Image i, Rectangle r)
            {
                g.DrawImageTransparent(i, r);
            }

            #endregion

            #region Header Buildout Resources

            /// <summary>
            /// Draws the design time transparent header control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawHeaderControlDesignerImage(Graphics g, Rectangle r)
            {
                using (Image i = Sense.SenseImage.GetImageFromResource("bg_header"))
                {
                    g.DrawImageTransparent(i, r);
                }
            }

            /// <summary>
            /// Draws the runtime transparent header control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            public static void DrawHeaderControlImage(Graphics g, Int32 x, Int32 y)
            {
                using (Image i = Sense.SenseImage.GetImageFromResource("bg_header"))
                {
                    g.DrawImage(i, x, y);
                }
            }

            /// <summary>
            /// Draws the scroll indicator that appears when a list's y size bounds exceed the client size bounds.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="rect">The rectangle representing the available space.</param>
            public static void DrawScrollIndicator(Graphics g, Rectangle rect)
            {
                using (Brush brush = new SolidBrush(Sense.SenseFontColors_List_Scroll_Indicator))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            #endregion

            #region Panel buildout resources

            /// <summary>
            /// Draws the selected panel item background.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawPanelItemSelectedImage(Graphics g, Rectangle r)
            {
                using (Image i = Sense.SenseImage.GetImageFromResource("item_selected"))
                {
                    g.DrawImage(i, r, new Rectangle(0, 0, i.Width, i.Height), GraphicsUnit.Pixel);
                }
            }

            /// <summary>
            /// Draws the panel list divider.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="x">The x position of the divider.</param>
            /// <param name="y">The y position of the divider.</param>
            public static void DrawPanelDividerImage(Graphics g, Int32 x, Int32 y)
            {
                using (Image i = Sense.SenseImage.GetImageFromResource("bg_divider"))
                {
                    g.DrawImage(i, x, y);
                }
            }

            /// <summary>
            /// Draws the panel thumbnail image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="img">The image to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawPanelThumbnailImage(Graphics g, Image img, Rectangle r)
            {
                // This method centers any product's thumbnail image, of any specified size 
                // (which we shouldn't have to deal with) in the panel control.
                if (img != null)
                {
                    // Thumbnails are vertically centred and drawn at their own size at the margin;
                    // a null image draws nothing.
                    Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (img.Height / 2d)));
                    DrawTransparentImage(g, img, new Rectangle(Resolution.LRMargin, y+r.Y, img.Width, img.Height));
                }
            }

            /// <summary>
            /// Draws the panel thumbnail image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="iimg">The image to be drawn to the graphics object.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawPanelThumbnailIImage(Graphics g, Microsoft.Drawing.IImage iimg, Rectangle r)
            {
                // This method centers any product's thumbnail image, of any specified size 
                // (which we shouldn't have to deal with) in the panel control.
                if (iimg != null)
                {
                    Size s = Sense.SenseImage.GetIImageSize(iimg);
                    Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (s.Height / 2d)));
                    g.DrawImageAlphaChannel(iimg, new Rectangle(Resolution.LRMargin, y + r.Y, s.Width, s.Height));
                }
            }

            /// <summary>
            /// Draws the radio design time image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static void DrawRadioControlDesignerImage(Graphics g, Boolean e, Boolean v)
            {
                String resource = String.Format("radio_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off");
                using (Image i = Sense.SenseImage.GetImageFromResource(resource))
                {
                    g.DrawImage(i, 0, 0);
                }
            }

            /// <summary>
            /// Draws the radio runtime image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static Int32 DrawRadioControlImage(Graphics g, Rectangle r, Boolean e, Boolean v)
            {
                String resource = String.Format("radio_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(resource);
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (s.Height / 2d)));
                g.DrawImageAlphaChannel(iimg, new Rectangle(0, y + r.Y, s.Width, s.Height));
                return s.Width;
            }

            /// <summary>
            /// Draws the radio panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static Rectangle DrawPanelRadioImage(Graphics g, Rectangle r, Boolean e, Boolean v)
            {
                String resource = String.Format("radio_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(resource);
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (s.Height / 2d)));
                // Right-side indicators are inset 25 pixels on VGA and 20 on QVGA from the panel
                // width; the returned rectangle is used as the hit area.
                Int32 x = r.Width - s.Width - (Resolution.ScreenIsVGA ? 25 : 20);
                Int32 rY = y + r.Y;
                g.DrawImageAlphaChannel(iimg, new Rectangle(x, rY, s.Width, s.Height));
                return new Rectangle(x, rY, s.Width, s.Height);
            }

            /// <summary>
            /// Draws the checkbox design time image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static void DrawCheckboxControlDesignerImage(Graphics g, Boolean e, Boolean v)
            {
                String resource = String.Format("checkbox_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off");
                using (Image i = Sense.SenseImage.GetImageFromResource(resource))
                {
                    g.DrawImage(i, 0, 0);
                }
            }

            /// <summary>
            /// Draws the checkbox runtime image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static Int32 DrawCheckboxControlImage(Graphics g, Rectangle r, Boolean e, Boolean v)
            {
                String resource = String.Format("checkbox_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(resource);
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (s.Height / 2d)));
                g.DrawImageAlphaChannel(iimg, new Rectangle(0, y + r.Y, s.Width, s.Height));
                return s.Width;
            }

            /// <summary>
            /// Draws the checkbox panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static Rectangle DrawPanelCheckboxImage(Graphics g, Rectangle r, Boolean e, Boolean v)
            {
                String resource = String.Format("checkbox_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(resource);
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (s.Height / 2d)));
                Int32 x = r.Width - s.Width - (Resolution.ScreenIsVGA ? 25 : 20);
                Int32 rY = y + r.Y;
                g.DrawImageAlphaChannel(iimg, new Rectangle(x, rY, s.Width, s.Height));
                return new Rectangle(x, rY, s.Width, s.Height);
            }

            /// <summary>
            /// Draws the numeric panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawNumericControlDesignerImage(Graphics g, Rectangle r, Boolean e)
            {
                // The format string has no placeholder, so the same base image is used whether
                // enabled or disabled.
                String resource = String.Format("numeric_up_down_base_small", e ? "enabled" : "disabled");
                using (Image i = Sense.SenseImage.GetImageFromResource(resource))
                {
                    g.DrawImageTransparent(i, r);
                }
            }

            /// <summary>
            /// Draws the numeric panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawNumericFSControlDesignerImage(Graphics g, Rectangle r, Boolean e)
            {
                String resource = String.Format("numeric_up_down_base_large", e ? "enabled" : "disabled");
                using (Image i = Sense.SenseImage.GetImageFromResource(resource))
                {
                    g.DrawImageTransparent(i, r);
                }
            }

            /// <summary>
            /// Draws the numeric panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawNumericControlImage(Graphics g, Rectangle r, Boolean e, Boolean u, Boolean d)
            {
                String rName = String.Format("numeric_up_down_base_small", e ? "enabled" : "disabled");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(rName);
                g.DrawImageAlphaChannel(iimg, r);
                if (u || d)
                {
                    // Up and down share one x; the down image is drawn one image height below the
                    // up image, so up and down halves are stacked in the base image.
                    rName = String.Format("numeric_up_down_{0}_pressed_small", u ? "up" : d ? "down" : "");
                    iimg = Sense.SenseImage.GetIImageFromResource(rName);
                    Size s = Sense.SenseImage.GetIImageSize(iimg);
                    // Offsets 46/23 (small) and 111/55 (large) place the pressed overlay over the
                    // arrow half of the base image.
                    Int32 x = r.X + (Resolution.ScreenIsVGA ? 46 : 23);
                    Int32 y = r.Y + (Resolution.ScreenIsVGA ? 4 : 2) + (d ? s.Height : 0);
                    g.DrawImageAlphaChannel(iimg, new Rectangle(x, y, s.Width, s.Height));
                }
            }

            /// <summary>
            /// Draws the numeric panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawNumericFSControlImage(Graphics g, Rectangle r, Boolean e, Boolean u, Boolean d)
            {
                String rName = String.Format("numeric_up_down_base_large", e ? "enabled" : "disabled");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(rName);
                g.DrawImageAlphaChannel(iimg, r);
                if (u || d)
                {
                    rName = String.Format("numeric_up_down_{0}_pressed_large", u ? "up" : d ? "down" : "");
                    iimg = Sense.SenseImage.GetIImageFromResource(rName);
                    Size s = Sense.SenseImage.GetIImageSize(iimg);
                    Int32 x = r.X + (Resolution.ScreenIsVGA ? 111 : 55);
                    Int32 y = r.Y + (Resolution.ScreenIsVGA ? 11 : 5) + (d ? s.Height : 0);
                    g.DrawImageAlphaChannel(iimg, new Rectangle(x, y, s.Width, s.Height));
                }
            }

            /// <summary>
            /// Draws the on off control image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static void DrawOnOffControlDesignerImage(Graphics g, Rectangle r, Boolean e, Boolean v)
            {
                String resource = String.Format("on_off_switch{0}{1}", e ? "_enabled" : "_disabled", v ? "_on" : "_off");
                using (Image i = Sense.SenseImage.GetImageFromResource(resource))
                {
                    g.DrawImageTransparent(i, r);
                }
            }

            /// <summary>
            /// Draws the on off control image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static void DrawOnOffControlImage(Graphics g, Rectangle r, Boolean e, Boolean p, Boolean v)
            {
                // The pressed image has no on or off variant, so the state suffix is dropped while
                // pressed.
                String resource = String.Format("on_off_switch{0}{1}", p ? "_pressed" : e ? "_enabled" : "_disabled", p ? "" : v ? "_on" : "_off");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(resource);
                g.DrawImageAlphaChannel(iimg, r);
            }

            /// <summary>
            /// Draws the on off panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            /// <param name="v">Indicates whether or not the control is turned on or off.</param>
            public static Rectangle DrawPanelOnOffImage(Graphics g, Rectangle r, Boolean e, Boolean p, Boolean v)
            {
                String resource = String.Format("on_off_switch{0}{1}", p ? "_pressed" : e ? "_enabled" : "_disabled", p ? "" : v ? "_on" : "_off");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(resource);
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (s.Height / 2d)));
                Int32 x = r.Width - s.Width - Resolution.LRMargin;
                Int32 rY = y + r.Y;
                g.DrawImageAlphaChannel(iimg, new Rectangle(x, rY, s.Width, s.Height));
                return new Rectangle(x, rY, s.Width, s.Height);
            }

            /// <summary>
            /// Draws the numeric panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static Rectangle DrawPanelNumericImageBase(Graphics g, Rectangle r, Boolean e)
            {
                String rName = String.Format("numeric_up_down_base_small");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(rName);
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (s.Height / 2d)));
                Int32 x = r.Width - s.Width - Resolution.LRMargin;
                Int32 rY = y + r.Y;
                g.DrawImageAlphaChannel(iimg, new Rectangle(x, rY, s.Width, s.Height));
                return new Rectangle(x, rY, s.Width, s.Height);
            }

            /// <summary>
            /// Draws the numeric panel image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="u">Indicates whether or not this method is invoked so that we can draw the on state.</param>
            /// <param name="d">Indicates whether or not this method is invoked so that we can draw the off state.</param>
            public static void DrawPanelNumericImageState(Graphics g, Rectangle r, Boolean u, Boolean d)
            {
                if (u || d)
                {
                    String rName = String.Format("numeric_up_down_{0}_pressed_small", u ? "up" : d ? "down" : "");
                    Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(rName);
                    Size s = Sense.SenseImage.GetIImageSize(iimg);
                    Int32 x = r.X + (Resolution.ScreenIsVGA ? 46 : 23);
                    Int32 y = r.Y + (Resolution.ScreenIsVGA ? 4 : 2) + (d ? s.Height : 0);
                    g.DrawImageAlphaChannel(iimg ,new Rectangle(x, y, s.Width, s.Height));
                }
            }

            /// <summary>
            /// Draw the more arrow indicator.
            /// </summary>
            public static Rectangle DrawPanelMoreImage(Graphics g, Rectangle r)
            {
                String rName = String.Format("pivot_right");
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(rName);
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Int32 y = (Int32)Math.Round((double)((r.Height / 2d) - (s.Height / 2d)));
                Int32 x = r.Width - s.Width - (Resolution.ScreenIsVGA ? 25 : 20);
                Int32 rY = y + r.Y;
                g.DrawImageAlphaChannel(iimg, new Rectangle(x, rY, s.Width, s.Height));
                return new Rectangle(x, rY, s.Width, s.Height);
            }

            /// <summary>
            /// Draws the panel separator line.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawPanelSeparatorImage(Graphics g, Rectangle r)
            {
                using (Image i = Sense.SenseImage.GetImageFromResource("dotted_line"))
                {
                    g.DrawImage(i, r.X, r.Bottom - 1);
                }
            }
            #endregion

            #region Button buildout resources

            /// <summary>
            /// Draws the design time image for the button control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawButtonControlDesignerImage(Graphics g, Rectangle r)
            {
                using (Image i = Sense.SenseImage.GetImageFromResource("combo_left"))
                {
                    g.DrawImage(i, r.X, r.Y);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource("combo_right"))
                {
                    g.DrawImage(i, r.Width - 10, r.Y);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource("combo_middle_designer"))
                {
                    // The designer middle is a one-pixel-wide strip drawn once per column between
                    // the 10-pixel end caps.
                    for (Int32 k = 10; k < r.Width - 10; k++)
                    {
                        g.DrawImage(i, k, r.Y);
                    }
                }
            }

            /// <summary>
            /// Draws the image for the button control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            /// <param name="f">Indicates whether or not the control has focus.</param>
            public static void DrawButtonControlImage(Graphics g, Rectangle r, Boolean e, Boolean p, Boolean f)
            {
                // The HDC is taken for the IImage draws; it must be released before any further
                // Graphics call on g.
                IntPtr hdc = g.GetHdc();
                // Draw Left Image
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(String.Format("combo_left{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                // IImage.Draw reads this Rectangle as left, top, right, bottom, so the width and
                // height slots hold right and bottom coordinates.
                Rectangle r1 = new Rectangle(r.X, r.Y, s.Width + r.X, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Right Image
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("combo_right{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
                r1 = new Rectangle(r.Width - s.Width, r.Y, r.Width, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Middle Image
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("combo_middle{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
                Size m = Sense.SenseImage.GetIImageSize(iimg);
                r1 = new Rectangle(r.X + s.Width, r.Y, r.Width - s.Width, m.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Release Hdc
                g.ReleaseHdc(hdc);
            }
            #endregion
    
            #region Combo buildout resources

            /// <summary>
            /// Draws the design time image for the combo box control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawComboControlDesignerImage(Graphics g, Rectangle r)
            {
                using (Image i = Sense.SenseImage.GetImageFromResource("combo_left"))
                {
                    g.DrawImage(i, r.X, r.Y);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource("combo_right"))
                {
                    g.DrawImage(i, r.Width - 10, r.Y);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource("combo_arrow"))
                {
                    g.DrawImage(i, r.Width - 20, r.Y);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource("combo_middle_designer"))
                {
                    for (Int32 k = 10; k < r.Width - 20; k++)
                    {
                        g.DrawImage(i, k, r.Y);
                    }
                }
            }

            /// <summary>
            /// Draws the image for the combo box control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            /// <param name="d">Indicates whether or not the combo box is dropped down.</param>
            /// <param name="f">Indicates whether or not the control has focus.</param>
            public static Rectangle DrawComboControlImage(Graphics g, Rectangle r, Boolean e, Boolean f, Boolean p, Boolean d)
            {
                IntPtr hdc = g.GetHdc();
                // Draw Dropdown
                if (d)
                {
                    // Left
                    Microsoft.Drawing.IImage i = Sense.SenseImage.GetIImageFromResource("dropdown_left_mid");
                    Size s = Sense.SenseImage.GetIImageSize(i);
                    Rectangle r1 = new Rectangle(r.X, r.Bottom - 5, r.X + s.Width, r.Bottom);
                    i.Draw(hdc, ref r1, IntPtr.Zero);
                    // Right
                    i = Sense.SenseImage.GetIImageFromResource("dropdown_right_mid");
                    s = Sense.SenseImage.GetIImageSize(i);
                    r1 = new Rectangle(r.Width - s.Width, r.Bottom - 5, r.Width, r.Bottom);
                    i.Draw(hdc, ref r1, IntPtr.Zero);
                    // Middle
                    g.ReleaseHdc(hdc);
                    using (Brush brush = new SolidBrush(Color.White))
                    {
                        g.FillRectangle(brush, new Rectangle(r.X + s.Width, r.Bottom - 5, r.Width - (s.Width*2) - r.X, 5));
                    }
                    hdc = g.GetHdc();
                }
                // Draw Left Image
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(String.Format("combo_left{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
                Size ss = Sense.SenseImage.GetIImageSize(iimg);
                Rectangle rr = new Rectangle(r.X, r.Y, ss.Width + r.X, ss.Height + r.Y);
                iimg.Draw(hdc, ref rr, IntPtr.Zero);
                // Draw Right Image
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("combo_right{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
                rr = new Rectangle(r.Width - ss.Width, r.Y, r.Width, ss.Height + r.Y);
                iimg.Draw(hdc, ref rr, IntPtr.Zero);
                // Draw Arrow Image
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("combo_arrow{0}{1}", d ? "_up" : "", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
                // The arrow sits in a cap-wide slot just left of the right cap, and the middle
                // stretches between the left cap and that slot.
                rr = new Rectangle(r.Width - (ss.Width*2), r.Y, r.Width - ss.Width, ss.Height + r.Y);
                iimg.Draw(hdc, ref rr, IntPtr.Zero);
                // Draw Middle Image
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("combo_middle{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
                Size m = Sense.SenseImage.GetIImageSize(iimg);
                rr = new Rectangle(r.X + ss.Width, r.Y, r.Width - (ss.Width*2), m.Height + r.Y);
                iimg.Draw(hdc, ref rr, IntPtr.Zero);
                // Release Hdc
                g.ReleaseHdc(hdc);
                // The resolved rectangle is returned so panels can use it as the hit area.
                return r;
            }

            /// <summary>
            /// Draws the image for the combo box control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="f">Indicates whether or not the control has focus.</param>
            /// <param name="p">Indicates whether or not the control has been pressed.</param>
            /// <param name="d">Indicates whether or not the combo box is dropped down.</param>
            public static Rectangle DrawPanelComboImage(Graphics g, Rectangle r, Boolean e, Boolean f, Boolean p, Boolean d)
            {
                // Resolve the y axis and add it to the provided rectangle to locate where to draw the initial control
                return Sense.SenseImage.DrawComboControlImage(g, Sense.SenseImage.ResolvePanelComboRect(r), e, f, p, d);
            }

            /// <summary>
            /// Draws the combo box dropdown control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawDropdownControlImage(Graphics g, Rectangle r)
            {
                IntPtr hdc = g.GetHdc();
                // Draw Right Image
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource("dropdown_right_bottom");
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Rectangle r1 = new Rectangle(r.Width - s.Width, r.Bottom - s.Height, r.Width, r.Bottom);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Left Image
                iimg = Sense.SenseImage.GetIImageFromResource("dropdown_left_bottom");
                r1 = new Rectangle(r.X, r.Bottom - s.Height, s.Width + r.X, r.Bottom);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Divider
                Int32 lw = s.Width;
                Int32 mh = s.Height;
                Int32 rx = r.Width - s.Width;
                Int32 rm = r.Bottom - s.Height;

                // Draw Left Mid Image
                iimg = Sense.SenseImage.GetIImageFromResource("dropdown_left_mid");
                s = Sense.SenseImage.GetIImageSize(iimg);
                r1 = new Rectangle(r.X, r.Y, r.X + s.Width, rm);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Right Mid Image
                iimg = Sense.SenseImage.GetIImageFromResource("dropdown_right_mid");
                s = Sense.SenseImage.GetIImageSize(iimg);
                r1 = new Rectangle(r.Width - s.Width, r.Y, r.Width, rm);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Mid Bottom Image
                iimg = Sense.SenseImage.GetIImageFromResource("dropdown_mid_bottom");
                r1 = new Rectangle(lw, rm, rx, r.Bottom);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Release HDC
                g.ReleaseHdc(hdc);

                // Mid Top
                using (Brush brush = new SolidBrush(Color.White))
                {
                    // The white interior is filled after the HDC is released because Graphics
                    // calls are not allowed while it is held.
                    g.FillRectangle(brush, new Rectangle(r.X + s.Width, 0, r.Width - (s.Width * 2), r.Height - mh));
                }
            }
            #endregion

            #region Textbox buildout resources

            /// <summary>
            /// Draws the design time image for the textbox control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static void DrawTextboxControlDesignerImage(Graphics g, Rectangle r)
            {
                // The designer draws each 10x10 corner piece scaled down to 6x6 pixels.
                Int32 pw = 6;
                Int32 ph = 6;
                using (Image i = Sense.SenseImage.GetImageFromResource("inputbox_left_top"))
                {
                    g.DrawImage(i, new Rectangle(r.X, r.Y, pw, ph), new Rectangle(0, 0, 10, 10), GraphicsUnit.Pixel);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource("inputbox_right_top"))
                {
                    g.DrawImage(i, new Rectangle(r.Width-pw, r.Y, pw, ph), new Rectangle(0, 0, 10, 10), GraphicsUnit.Pixel);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource("inputbox_right_bottom"))
                {
                    g.DrawImage(i, new Rectangle(r.Width-pw, r.Bottom-ph, pw, ph), new Rectangle(0, 0, 10, 10), GraphicsUnit.Pixel);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource("inputbox_left_bottom"))
                {
                    g.DrawImage(i, new Rectangle(r.X, r.Bottom - ph, pw, ph), new Rectangle(0, 0, 10, 10), GraphicsUnit.Pixel);
                }
                // Draw Left Mid
                using (Image i = Sense.SenseImage.GetImageFromResource("inputbox_left_mid"))
                {
                    for (Int32 k = ph; k < r.Height-ph; k++)
                    {
                        g.DrawImage(i, new Rectangle(r.X, k, pw, ph), new Rectangle(0, 0, 10, 1), GraphicsUnit.Pixel);
                    }
                }
                // Draw Right Mid
                using (Image i = Sense.SenseImage.GetImageFromResource("inputbox_right_mid"))
                {
                    for (Int32 k = ph; k < r.Height-ph+1; k++)
                    {
                        g.DrawImage(i, new Rectangle(r.Width-ph, k, pw, ph), new Rectangle(0, 0, 10, 1), GraphicsUnit.Pixel);
                    }
                }
                // Draw Mid Top
                using (Image i = Sense.SenseImage.GetImageFromResource("inputbox_mid_top"))
                {
                    for (Int32 k = pw; k < r.Width-pw; k++)
                    {
                        g.DrawImage(i, new Rectangle(k, r.Y, pw, ph), new Rectangle(0, 0, 1, 10), GraphicsUnit.Pixel);
                    }
                }
                // Draw Mid Bottom
                using (Image i = Sense.SenseImage.GetImageFromResource("inputbox_mid_bottom"))
                {
                    for (Int32 k = pw; k < r.Width - pw; k++)
                    {
                        g.DrawImage(i, new Rectangle(k, r.Bottom-ph, pw, ph), new Rectangle(0, 0, 1, 10), GraphicsUnit.Pixel);
                    }
                }
                // Middle (Drag for real)
                r.Inflate(-pw, -ph);
                using (Brush brush = new SolidBrush(Color.White))
                {
                    g.FillRectangle(brush, r);
                }
            }

            /// <summary>
            /// Draws the image for the textbox control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static Point DrawTextboxControlImage(Graphics g, Rectangle r)
            {
                IntPtr hdc = g.GetHdc();
                // Draw Top Left
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource("inputbox_left_top");
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Rectangle r1 = new Rectangle(r.X, r.Y, s.Width + r.X, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Top Right
                iimg = Sense.SenseImage.GetIImageFromResource("inputbox_right_top");
                r1 = new Rectangle(r.Width - s.Width, r.Y, r.Width, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Bottom Right
                iimg = Sense.SenseImage.GetIImageFromResource("inputbox_right_bottom");
                r1 = new Rectangle(r.Width - s.Width, r.Bottom - s.Height, r.Width, r.Bottom);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Bottom Left
                iimg = Sense.SenseImage.GetIImageFromResource("inputbox_left_bottom");
                r1 = new Rectangle(r.X, r.Bottom - s.Height, s.Width + r.X, r.Bottom);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Divider
                Int32 lw = r.X + s.Width;
                Int32 mh = r.Y + s.Height;
                Int32 rx = r.Width - s.Width;
                Int32 rm = r.Bottom - s.Height;

                // Draw Left Mid
                iimg = Sense.SenseImage.GetIImageFromResource("inputbox_left_mid");
                r1 = new Rectangle(r.X, mh, lw, rm);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Right Mid
                iimg = Sense.SenseImage.GetIImageFromResource("inputbox_right_mid");
                r1 = new Rectangle(rx, mh, r.Width, rm);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Mid Top
                iimg = Sense.SenseImage.GetIImageFromResource("inputbox_mid_top");
                r1 = new Rectangle(lw, r.Y, rx, mh);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Mid Bottom
                iimg = Sense.SenseImage.GetIImageFromResource("inputbox_mid_bottom");
                r1 = new Rectangle(lw, rm, rx, r.Bottom);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                g.ReleaseHdc(hdc);
                // Middle (Drag for real)
                r.Inflate(-s.Width, -s.Height);
                if (!(r.X.Equals(0)))
                {
                    r.Width -= s.Width;
                }
                using (Brush brush = new SolidBrush(Color.White))
                {
                    g.FillRectangle(brush, r);
                }
                // Returns where the text caret or edit area should start: inside the top-left
                // corner, 3 pixels lower on VGA or 1 on QVGA.
                return new Point(lw, mh + (Resolution.ScreenIsVGA ? 3 : 1));
            }

            /// <summary>
            /// Draws the panel textbx image.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            public static Point DrawPanelTextboxImage(Graphics g, Rectangle r)
            {
                return Sense.SenseImage.DrawTextboxControlImage(g, Sense.SenseImage.ResolvePanelTextboxRect(r));
            }
            #endregion

            #region Trackbar buildout resources

            /// <summary>
            /// Draws the desgin time image for the trackbar control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">The current value of the control.</param>
            public static void DrawTrackbarControlDesignerImage(Graphics g, Rectangle r, Boolean e, Int32 v)
            {
                using (Image i = Sense.SenseImage.GetImageFromResource(String.Format("trackbar_bg_left{0}", e ? "_enabled" : "_disabled")))
                {
                    g.DrawImage(i, r.X, r.Y);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource(String.Format("trackbar_bg_right{0}", e ? "_enabled" : "_disabled")))
                {
                    g.DrawImage(i, r.Width, r.Y);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource(String.Format("trackbar_bg_mid{0}", "_designer")))
                {
                    for (Int32 k = r.X + 5; k < r.Width; k++)
                    {
                        g.DrawImage(i, k, r.Y);
                    }
                }
                // Value is a percentage of the track width; e.g. width 200, v 50: vw = 100 - 3 =
                // 97.
                Int32 vw = (Int32)(r.Width * ((float)(v / 100f))) - 3;
                using (Image i = Sense.SenseImage.GetImageFromResource(String.Format("trackbar_fill_left{0}", e ? "_enabled" : "_disabled")))
                {
                    g.DrawImage(i, r.X, r.Y);
                }
                using (Image i = Sense.SenseImage.GetImageFromResource(String.Format("trackbar_fill_mid{0}", e ? "_enabled" : "_disabled")))
                {
                    for (Int32 k = i.Width - 1; k < vw; k++)
                    {
                        g.DrawImage(i, k, r.Y);
                    }
                }
                using (Image i = Sense.SenseImage.GetImageFromResource(String.Format("trackbar_button{0}", e ? "_enabled" : "_disabled")))
                {
                    // The thumb is nudged 3 pixels right below 50 and 3 left above 50 so it stays
                    // inside the track ends.
                    g.DrawImage(i, (vw += (v < 50 ? 3 : v > 50 ? -3 : 0)), r.Y);
                }
            }

            /// <summary>
            /// Draws the base runtime image for the trackbar control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawTrackbarControlImageBase(Graphics g, Rectangle r, Boolean e)
            {
                // Draw Edges
                IntPtr hdc = g.GetHdc();
                // Draw State Left
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(String.Format("trackbar_bg_left{0}", e ? "_enabled" : "_disabled"));
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Rectangle r1 = new Rectangle(r.X, r.Y, s.Width + r.X, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw State Right
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("trackbar_bg_right{0}", e ? "_enabled" : "_disabled"));
                r1 = new Rectangle(r.Right - s.Width, r.Y, r.Right, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw State Middle
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("trackbar_bg_mid{0}", e ? "_enabled" : "_disabled"));
                r1 = new Rectangle(r.X + s.Width, r.Y, r.Right - s.Width, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // Draw Value Left
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("trackbar_fill_left{0}", e ? "_enabled" : "_disabled"));
                r1 = new Rectangle(r.X, r.Y, s.Width + r.X, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                g.ReleaseHdc(hdc);
            } 
            
            /// <summary>
            /// Draws the value runtime image for the trackbar control.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            /// <param name="v">The current value of the control.</param>
            public static Rectangle DrawTrackbarControlImageValue(Graphics g, Rectangle r, Boolean e, Int32 v)
            {
                // The fill width is value percent of the track minus half the trackbar image
                // height, clamped at 0; e.g. VGA width 300, v 50: 150 - 16 = 134.
                Int32 vw = (Int32)(r.Width * ((float)(v / 100f))) - ((Resolution.ScreenIsVGA ? Sense.SenseControls_Trackbar_Image_Height_VGA : Sense.SenseControls_Trackbar_Image_Height_QVGA)/2);
                if (vw < 0) { vw = 0; }
                // Draw Value Middle
                IntPtr hdc = g.GetHdc();
                // Draw Fill
                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource(String.Format("trackbar_fill_mid{0}", e ? "_enabled" : "_disabled"));
                Size s = Sense.SenseImage.GetIImageSize(iimg);
                Rectangle r1 = new Rectangle(r.X + s.Width, r.Y, r.X + s.Width + vw, s.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                // On VGA the thumb is pulled 3 pixels left; the shifted rectangle is returned for
                // hit testing.
                r.Offset(-(Resolution.ScreenIsVGA ? 3 : 0), 0);
                iimg = Sense.SenseImage.GetIImageFromResource(String.Format("trackbar_button{0}", e ? "_enabled" : "_disabled"));
                Size ss = Sense.SenseImage.GetIImageSize(iimg);
                r1 = new Rectangle(r.X + vw - 5, r.Y, r.X + vw - 5 + ss.Width, ss.Height + r.Y);
                iimg.Draw(hdc, ref r1, IntPtr.Zero);
                g.ReleaseHdc(hdc);
                return r;
            }

            /// <summary>
            /// Draws the base image for the trackbar panel.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static void DrawPanelTrackbarImageBase(Graphics g, Rectangle r, Boolean e)
            {
                Sense.SenseImage.DrawTrackbarControlImageBase(g, Sense.SenseImage.ResolvePanelTrackbarRect(r), e);
            }

            /// <summary>
            /// Draws the value image for the trackbar panel.
            /// </summary>
            /// <param name="g">The graphics object to be drawn to.</param>
            /// <param name="r">The rectangle representing the available space.</param>
            /// <param name="e">Indicates whether or not the control being drawn is enabled.</param>
            public static Rectangle DrawPanelTrackbarImageValue(Graphics g, Rectangle r, Boolean e, Int32 v)
            {
                return Sense.SenseImage.DrawTrackbarControlImageValue(g, Sense.SenseImage.ResolvePanelTrackbarRect(r), e, v);
            }
            #endregion
        }

        /// <summary>
        /// A class of static methods that handle the SenseAboutBox within the UI.
        /// </summary>
        public sealed class SenseAboutBox
        {
            /// <summary>
            /// The result is static, so concurrent or nested about boxes share it; it is never
            /// reset, so a second call returns the previous result if the box closes without a tap.
            /// </summary>
            private static DialogResult _dr;

            /// <summary>
            /// Show the modal about box for the SenseSDK.
            /// </summary>
            /// <returns>A dialog result of OK when the user taps the about box or a dialog result of Abort if the system shuts down while the about box is being rendered.</returns>
            public static DialogResult Show()
            {
                // Instantiate and display the translucent form
                using (ITranslucentForm translucentForm = new ITranslucentForm())
                {
                    // Layout is suspended while the fixed 240x320 base size is set, then the form
                    // is maximised to cover the whole screen.
                    translucentForm.SuspendLayout();
                    translucentForm.AutoScaleMode = AutoScaleMode.Dpi;
                    translucentForm.ClientSize = new System.Drawing.Size(240, 320);
                    translucentForm.ControlBox = false;
                    translucentForm.FormBorderStyle = FormBorderStyle.None;
                    translucentForm.Location = new Point(0, 0);
                    translucentForm.MinimizeBox = false;
                    translucentForm.Name = "SenseAboutBox";
                    translucentForm.WindowState = FormWindowState.Maximized;
                    translucentForm.ResumeLayout(false);
                    translucentForm.OnRender += new ITranslucentForm.OnRenderEventHandler(OnRender);
                    translucentForm.OnSenseClick += new ITranslucentForm.OnMouseClickEventHandler(OnSenseClick);
                    translucentForm.ShowDialog();
                }
                return _dr;
            }

            /// <summary>
            /// Any tap anywhere closes the about box with OK.
            /// </summary>
            private static void OnSenseClick(Object sender)
            {
                _dr = DialogResult.OK;
                (sender as Form).Close();
            }

            private static void OnRender(Graphics g)
            {
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                Int32 h = screen.Height;
                Int32 w = Screen.PrimaryScreen.Bounds.Width;
                Int32 hp = h / 2;

                Microsoft.Drawing.IImage iimg = Sense.SenseImage.GetIImageFromResource("about");
                Size s = Sense.SenseImage.GetIImageSize(iimg);

                // QVGA
                if (!Resolution.ScreenIsVGA)
                {
                    // The about image is stored at VGA size and halved on QVGA screens; drawing
                    // scales it into the smaller rectangle.
                    s.Width = s.Width / 2;
                    s.Height = s.Height / 2;
                }

                // Draw the banner
                Int32 x = (Int32)Math.Round((double)((w / 2d) - ((double)s.Width / 2)));
                // The banner is centred in the upper quarter: e.g. h 640, hp 320, image 100 high:
                // y = 160 - 50 = 110.
                Int32 y = (Int32)Math.Round((double)((hp / 2d) - ((double)s.Height / 2)));

                g.DrawImageAlphaChannel(iimg, new Rectangle(x, y, s.Width, s.Height));

                using(Font f = new Font("Helvetica Neue OTS", 5.5f, FontStyle.Regular))
                {
                    String line2 = "Version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    SizeF line2Size = g.MeasureString(line2, f);
                    // The version line starts halfway down the banner, right-aligned 10 pixels in
                    // from its right edge.
                    Rectangle r = new Rectangle(x, y + (s.Height / 2) + 5, s.Width - 10, (int)line2Size.Height);
                    using (Brush brush = new SolidBrush(Color.White))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Far;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            g.DrawString(line2, f, brush, r, sf);
                        }
                    }
                }

                using (Font f = new Font("Helvetica Neue OTS", 7, FontStyle.Regular))
                {
                    String line3 = "Copyright ©2009-2010 Northwind Labs";
                    SizeF line3Size = g.MeasureString(line3, f);
                    Rectangle r1 = new Rectangle(Resolution.LRMargin, hp - (int)line3Size.Height, w - Resolution.LRMargin * 2, (int)line3Size.Height);
                    using (Brush brush = new SolidBrush(Color.White))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            g.DrawString(line3, f, brush, r1, sf);
                        }
                    }

                    String line4 = "All Rights Reserved.";
                    SizeF line4Size = g.MeasureString(line4, f);
                    Rectangle r2 = new Rectangle(Resolution.LRMargin, hp, w - Resolution.LRMargin * 2, (int)line4Size.Height);
                    using (Brush brush = new SolidBrush(Color.White))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.FormatFlags = StringFormatFlags.NoWrap;
                            g.DrawString(line4, f, brush, r2, sf);
                        }
                    }
                }

                using (Font f = new Font("Helvetica Neue OTS", 6, FontStyle.Regular))
                {
                    String line5 = "WARNING: This software SDK is protected by copyright law and international treaties. Unauthorized duplication or distribution of this SDK, or any portion of it, may result in severe civil or criminal penalties, and will be prosecuted to the maximum extent possible under the law.";
                    SizeF line5a = g.MeasureString(line5, f);

                    // Rows of warning text are estimated from the single-line width; rowOff then
                    // centres that block in the lower half, e.g. hp 320, 4 rows of 10: rowOff 140.
                    int rows = (int)Math.Ceiling((line5a.Width + 1) / (w - Resolution.LRMargin * 2));
                    int rowOff = (int)((hp - rows * line5a.Height) / 2);

                    // The rectangle is shrunk by rowOff on both sides so the wrapped text sits
                    // vertically centred.
                    Rectangle r3 = new Rectangle(Resolution.LRMargin, hp + rowOff, w - Resolution.LRMargin * 2 - 1, hp - 1 - 2 * rowOff);
                    using (Brush brush = new SolidBrush(Color.White))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            g.DrawString(line5, f, brush, r3, sf);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A class of static methods that handle the message box within the UI.
        /// </summary>
        public sealed class SenseMessageBox
        {
            public enum SenseMessageBoxButtons
            {
                OK = 0,
                OKCancel = 1,
                RetryCancel = 2,
                YesNo = 3,
            }

            private static DialogResult _dr = DialogResult.None;
            private static Rectangle _rectB1 = Rectangle.Empty;
            private static Rectangle _rectB2 = Rectangle.Empty;
            private static String _message;
            private static String _caption;
            private static SenseMessageBoxButtons _buttons;
            private static String _textB1 = String.Empty;
            private static String _textB2 = String.Empty;
            private static Boolean _pressedB1 = false;
            private static Boolean _pressedB2 = false;

            /// <summary>
            /// Button face is drawn into an off-screen bitmap first and then copied in one step, so
            /// the white fill, image and text appear together without flicker.
            /// </summary>
            private static void _drawButton(Graphics g, Rectangle r, Int32 x, Int32 y, Microsoft.Drawing.IImage i, String s, Boolean p)
            {
                using (Bitmap bitmap = new Bitmap(r.Width, r.Height))
                {
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        // Draw bg
                        using (Brush brush = new SolidBrush(Color.White))
                        {
                            // The white fill gives the alpha-blended button image an opaque
                            // background, since the bitmap starts empty.
                            gfx.FillRectangle(brush, r);
                        }
                        // Draw button with its image
                        gfx.DrawImageAlphaChannel(i, r);
                        // Draw text over the button
                        Sense.SenseFont.DrawButtonControlText(gfx, s, r, true, p);
                    }
                    g.DrawImage(bitmap, x, y);
                }
            }

            /// <summary>
            /// Show the modal message box for the SenseSDK.
            /// </summary>
            /// <param name="Message">The message text to be displayed in the message box.</param>
            /// <param name="Caption">The caption text to be displayed in the message box.</param>
            /// <param name="Buttons">The buttons to be displayed in the message box.</param>
            /// <returns>A dialog result based on what the user pressed in the message box.</returns>
            public static DialogResult Show(String Message, String Caption, SenseMessageBoxButtons Buttons)
            {
                // Resolve what we need to do
                _dr = DialogResult.None;
                // Caption, message, button texts, hit rectangles and pressed flags are static, so
                // only one message box can be open at a time; every field is reset here because a
                // previous call leaves its values behind.
                _message = Message;
                _caption = Caption;
                _buttons = Buttons;
                _rectB1 = Rectangle.Empty;
                _rectB2 = Rectangle.Empty;
                _pressedB1 = false;
                _pressedB2 = false;
                // Each button set fills both texts; for OK the second text is empty and no second
                // button rectangle is ever laid out, so _rectB2 stays empty and can never be hit.
                if (_buttons.Equals(SenseMessageBoxButtons.OK))
                {
                    _textB1 = "OK";
                    _textB2 = "";
                }
                if (_buttons.Equals(SenseMessageBoxButtons.OKCancel))
                {
                    _textB1 = "OK";
                    _textB2 = "Cancel";
                }
                if (_buttons.Equals(SenseMessageBoxButtons.RetryCancel))
                {
                    _textB1 = "Retry";
                    _textB2 = "Cancel";
                }
                if (_buttons.Equals(SenseMessageBoxButtons.YesNo))
                {
                    _textB1 = "Yes";
                    _textB2 = "No";
                }
                // Instantiate and display the translucent form
                using (ITranslucentForm translucentForm = new ITranslucentForm())
                {
                    translucentForm.SuspendLayout();
                    translucentForm.AutoScaleMode = AutoScaleMode.Dpi;
                    translucentForm.ClientSize = new System.Drawing.Size(240, 320);
                    translucentForm.ControlBox = false;
                    translucentForm.FormBorderStyle = FormBorderStyle.None;
                    translucentForm.Location = new Point(0, 0);
                    translucentForm.MinimizeBox = false;
                    translucentForm.Name = "SenseMessageBox";
                    translucentForm.WindowState = FormWindowState.Maximized;
                    translucentForm.ResumeLayout(false);
                    translucentForm.OnRender += new ITranslucentForm.OnRenderEventHandler(OnRender);
                    translucentForm.OnSenseMouseDown += new ITranslucentForm.OnMouseDownEventHandler(OnSenseMouseDown);
                    translucentForm.OnSenseMouseUp += new ITranslucentForm.OnMouseUpEventHandler(OnSenseMouseUp);
                    // ShowDialog blocks until a handler closes the form, so _dr read below is
                    // whatever the mouse-up handler set, or None if the form closed some other
                    // way.
                    translucentForm.ShowDialog();
                }
                return _dr;
            }

            private static void OnSenseMouseDown(Object sender, Int32 x, Int32 y)
            {
                // A press only marks and repaints a button; the result is decided on release, so
                // sliding off a button before lifting cancels the choice.
                switch (_buttons)
                {
                    case SenseMessageBoxButtons.OK:
                        {
                            if (_rectB1.Contains(x, y))
                            {
                                _pressedB1 = true;
                                // The pressed look is painted straight onto the form rather than
                                // through a full re-render, which would rebuild the whole
                                // translucent frame.
                                using (Graphics g = (sender as Form).CreateGraphics())
                                {
                                    _drawButton(g, 
                                                new Rectangle(0, 0, _rectB1.Width, _rectB1.Height),
                                                _rectB1.X, 
                                                _rectB1.Y, 
                                                Sense.SenseImage.GetIImageFromResource("msgbox_button_pressed"),
                                                _textB1,
                                                _pressedB1);
                                }
                            }
                            break;
                        }
                    default:
                        {
                            if (_rectB1.Contains(x, y))
                            {
                                _pressedB1 = true;
                                using (Graphics g = (sender as Form).CreateGraphics())
                                {
                                    _drawButton(g,
                                                new Rectangle(0, 0, _rectB1.Width, _rectB1.Height),
                                                _rectB1.X,
                                                _rectB1.Y,
                                                Sense.SenseImage.GetIImageFromResource("msgbox_button_pressed"),
                                                _textB1,
                                                _pressedB1);
                                }
                            }
                            else if (_rectB2.Contains(x, y))
                            {
                                _pressedB2 = true;
                                using (Graphics g = (sender as Form).CreateGraphics())
                                {
                                    _drawButton(g,
                                                new Rectangle(0, 0, _rectB2.Width, _rectB2.Height),
                                                _rectB2.X,
                                                _rectB2.Y,
                                                Sense.SenseImage.GetIImageFromResource("msgbox_button_pressed"),
                                                _textB2,
                                                _pressedB2);
                                }
                            }
                            break;
                        }
                }
            }

            /// <summary>
            /// The pressed flag is cleared and the normal image redrawn before the hit test, so the
            /// button is shown released even when the finger lifts outside it.
            /// </summary>
            private static void OnSenseMouseUp(Object sender, Int32 x, Int32 y)
            {
                if (_pressedB1)
                {
                    _pressedB1 = false;
                    using (Graphics g = (sender as Form).CreateGraphics())
                    {
                        _drawButton(g,
                                    new Rectangle(0, 0, _rectB1.Width, _rectB1.Height),
                                    _rectB1.X,
                                    _rectB1.Y,
                                    Sense.SenseImage.GetIImageFromResource("msgbox_button"),
                                    _textB1,
                                    _pressedB1);
                    }
                }
                else if (_pressedB2)
                {
                    _pressedB2 = false;
                    using (Graphics g = (sender as Form).CreateGraphics())
                    {
                        _drawButton(g,
                                    new Rectangle(0, 0, _rectB2.Width, _rectB2.Height),
                                    _rectB2.X,
                                    _rectB2.Y,
                                    Sense.SenseImage.GetIImageFromResource("msgbox_button"),
                                    _textB2,
                                    _pressedB2);
                    }
                }
                // DoEvents lets the released button image reach the screen before the form may
                // close below.
                System.Windows.Forms.Application.DoEvents();
                switch (_buttons)
                {
                    case SenseMessageBoxButtons.OK:
                        {
                            if (_rectB1.Contains(x, y))
                            {
                                _dr = DialogResult.OK;
                            }
                            break;
                        }
                    default:
                        {
                            // Button one maps to OK, Retry or Yes and button two to Cancel, Cancel
                            // or No, matching the texts set in Show.
                            if (_rectB1.Contains(x, y))
                            {
                                if (_buttons.Equals(SenseMessageBoxButtons.OKCancel))
                                {
                                    _dr = DialogResult.OK;
                                }
                                else if (_buttons.Equals(SenseMessageBoxButtons.RetryCancel))
                                {
                                    _dr = DialogResult.Retry;
                                }
                                else if (_buttons.Equals(SenseMessageBoxButtons.YesNo))
                                {
                                    _dr = DialogResult.Yes;
                                }
                            }
                            else if (_rectB2.Contains(x, y))
                            {
                                if (_buttons.Equals(SenseMessageBoxButtons.OKCancel))
                                {
                                    _dr = DialogResult.Cancel;
                                }
                                else if (_buttons.Equals(SenseMessageBoxButtons.RetryCancel))
                                {
                                    _dr = DialogResult.Cancel;
                                }
                                else if (_buttons.Equals(SenseMessageBoxButtons.YesNo))
                                {
                                    _dr = DialogResult.No;
                                }
                            }
                            break;
                        }
                }
                // A release outside both buttons leaves _dr at None and the box open.
                if (!_dr.Equals(DialogResult.None))
                {
                    (sender as Form).Close();
                }
            }

            private static void OnRender(Graphics g)
            {
                // The msgbox images carry a border of this many pixels (15 on VGA, 7 on QVGA); it
                // is used both as a horizontal inset and to pull the caption and buttons inside
                // the frame.
                Int32 sbh = Resolution.ScreenIsVGA ? 15 : 7;
                Int32 H = Screen.PrimaryScreen.Bounds.Height;
                Int32 W = Screen.PrimaryScreen.Bounds.Width;
                Microsoft.Drawing.IImage iimgt = Sense.SenseImage.GetIImageFromResource("msgbox_top");
                Size it = Sense.SenseImage.GetIImageSize(iimgt);
                Microsoft.Drawing.IImage iimgm = Sense.SenseImage.GetIImageFromResource("msgbox_mid");
                Size im = Sense.SenseImage.GetIImageSize(iimgm);
                Microsoft.Drawing.IImage iimgb = Sense.SenseImage.GetIImageFromResource("msgbox_bottom");
                Size ib = Sense.SenseImage.GetIImageSize(iimgb);
                // The frame is centred on the width of the bottom image; top and mid images are
                // drawn at the same x, so all three must share one width.
                Int32 x = W / 2 - ib.Width / 2;
                // Text is inset by the border, the frame offset and the margin on each side; e.g.
                // W 480, image width 440, margin 10: x 20, wPadding 45, wRes 390.
                Int32 wPadding = sbh + x + Resolution.LRMargin;
                Int32 wRes = W - wPadding * 2;
                // Determine Y Padding
                SizeF size;
                using(Font f = Sense.SenseFont.GetControlFont())
                {
                    size = g.MeasureString(_message, f);
                }
                // Rows estimates wrapped lines from the single-line width, plus one spare row;
                // e.g. width 700 into 390 gives ceil(701/390)+1 = 3 rows.
                Int32 rows = (int)Math.Ceiling((size.Width+1) / wRes) + 1;
                // Two extra rows of height pad the message above and below, so mHeight for 3 rows
                // of 20 is 100.
                Int32 mHeight = (int)((rows + 2) * size.Height);
                // The whole frame (top, stretched mid and bottom) is centred vertically on the
                // screen.
                Int32 yTop = H / 2 - ((mHeight + it.Height + ib.Height) / 2);
                Int32 yTopText = yTop + it.Height;
                Int32 yBottom = yTopText + mHeight;

                // Draw top, mid and bottom images
                g.DrawImageAlphaChannel(iimgt, new Rectangle(x, yTop, it.Width, it.Height));
                // Only the mid image is stretched to the message height; top and bottom keep their
                // own size.
                g.DrawImageAlphaChannel(iimgm, new Rectangle(x, yTopText, im.Width, mHeight));
                g.DrawImageAlphaChannel(iimgb, new Rectangle(x, yBottom, ib.Width, ib.Height));
                // Draw message box title
                Sense.SenseFont.DrawMessageBoxCaptionText(g, _caption, new Rectangle(wPadding, yTop + sbh, wRes, it.Height - sbh));
                Sense.SenseFont.DrawLabelControlText(g, _message, new Rectangle(wPadding, yTopText, wRes, mHeight), HorizontalAlignment.Center, true);
                // Draw Control Boxes Based on type
                Microsoft.Drawing.IImage iimgbtn = Sense.SenseImage.GetIImageFromResource("msgbox_button");
                Microsoft.Drawing.IImage iimgbtn_pressed = Sense.SenseImage.GetIImageFromResource("msgbox_button_pressed");
                Size sbtn = Sense.SenseImage.GetIImageSize(iimgbtn);
                // Buttons are centred in the bottom image minus its lower border; e.g. bottom 80,
                // border 15, button 50: yBottom + 32 - 25.
                Int32 btnY = yBottom + (ib.Height - sbh) / 2 - sbtn.Height / 2;
                switch (_buttons)
                {
                    case SenseMessageBoxButtons.OK:
                        {
                            // A single OK button sits at the screen centre.
                            _rectB1 = new Rectangle((W / 2) - (sbtn.Width / 2), btnY, sbtn.Width, sbtn.Height);
                            // The hit rectangles are rebuilt on every render, so the mouse
                            // handlers test against the layout last painted; before the first
                            // paint they are empty and nothing hits.
                            _drawButton(g, new Rectangle(0, 0, _rectB1.Width, _rectB1.Height), _rectB1.X, _rectB1.Y, (_pressedB1 ? iimgbtn_pressed : iimgbtn), _textB1, _pressedB1);
                            break;
                        }
                    default:
                        {
                            // Two buttons sit symmetrically at a quarter of the inner frame width
                            // either side of centre; e.g. W 480, x 20, sbh 15: x1 = (240-35)/2 =
                            // 102.
                            Int32 x1 = ((W / 2) - x - sbh) / 2;
                            _rectB1 = new Rectangle((W / 2) - x1 - (sbtn.Width / 2), btnY, sbtn.Width, sbtn.Height);
                            _drawButton(g, new Rectangle(0, 0, _rectB1.Width, _rectB1.Height), _rectB1.X, _rectB1.Y, (_pressedB1 ? iimgbtn_pressed : iimgbtn), _textB1, _pressedB1);
                            _rectB2 = new Rectangle((W / 2) + x1 - (sbtn.Width / 2), btnY, sbtn.Width, sbtn.Height);
                            _drawButton(g, new Rectangle(0, 0, _rectB2.Width, _rectB2.Height), _rectB2.X, _rectB2.Y, (_pressedB2 ? iimgbtn_pressed : iimgbtn), _textB2, _pressedB2);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// A class of static methods that handle the number box within the UI.
        /// </summary>
        public sealed class SenseNumericBox
        {
            private static DialogResult _dr = DialogResult.None;
            private static Rectangle _rectB1 = Rectangle.Empty;
            private static Rectangle _rectB2 = Rectangle.Empty;
            private static String _textB1 = "OK";
            private static String _textB2 = "Cancel";
            private static SenseNumericFSControl _numCtrl;
            private static String _caption;
            private static Boolean _pressedB1 = false;
            private static Boolean _pressedB2 = false;

            /// <summary>
            /// Same off-screen button drawing as the message box: white fill, alpha image, text,
            /// then one copy to the form.
            /// </summary>
            private static void _drawButton(Graphics g, Rectangle r, Int32 x, Int32 y, Microsoft.Drawing.IImage i, String s, Boolean p)
            {
                using (Bitmap bitmap = new Bitmap(r.Width, r.Height))
                {
                    using (Graphics gfx = Graphics.FromImage(bitmap))
                    {
                        // Draw bg
                        using (Brush brush = new SolidBrush(Color.White))
                        {
                            gfx.FillRectangle(brush, r);
                        }
                        // Draw button with its image
                        gfx.DrawImageAlphaChannel(i, r);
                        // Draw text over the button
                        Sense.SenseFont.DrawButtonControlText(gfx, s, r, true, p);
                    }
                    g.DrawImage(bitmap, x, y);
                }
            }

            /// <summary>
            /// Show the modal numerc box for the SenseSDK.
            /// </summary>
            /// <param name="Caption">The caption text to be displayed in the numeric box.</param>
            /// <param name="Min">The minimum value of the numeric box.</param>
            /// <param name="Max">The maximum value of the numeric box.</param>
            /// <param name="Value">The current value of the numeric box.</param>
            /// <returns>A dialog result based on what the user pressed in th numeric box.</returns>
            public static DialogResult Show(String Caption, Int32 Min, Int32 Max, ref Int32 Value)
            {
                // All dialog state is static and reset per call, so only one numeric box can be
                // open at a time.
                _dr = DialogResult.None;
                _caption = Caption;
                _rectB1 = Rectangle.Empty;
                _rectB2 = Rectangle.Empty;
                _pressedB1 = false;
                _pressedB2 = false;
                // A new control is created per call; its value is read back after the dialog
                // closes and written to the ref argument whatever the result, so callers must
                // check the returned result before trusting Value.
                _numCtrl = new SenseNumericFSControl();
                // Instantiate and display the translucent form
                using (ITranslucentForm translucentForm = new ITranslucentForm())
                {
                    translucentForm.SuspendLayout();
                    translucentForm.AutoScaleMode = AutoScaleMode.Dpi;
                    translucentForm.ClientSize = new System.Drawing.Size(240, 320);
                    translucentForm.ControlBox = false;
                    translucentForm.FormBorderStyle = FormBorderStyle.None;
                    translucentForm.Location = new Point(0, 0);
                    translucentForm.MinimizeBox = false;
                    translucentForm.Name = "SenseMessageBox";
                    translucentForm.WindowState = FormWindowState.Maximized;
                    translucentForm.ResumeLayout(false);
                    translucentForm.OnRender += new ITranslucentForm.OnRenderEventHandler(OnRender);
                    translucentForm.OnSenseMouseDown += new ITranslucentForm.OnMouseDownEventHandler(OnSenseMouseDown);
                    translucentForm.OnSenseMouseUp += new ITranslucentForm.OnMouseUpEventHandler(OnSenseMouseUp);
                    _numCtrl.Minimum = Min;
                    _numCtrl.Maximum = Max;
                    _numCtrl.Value = Value;
                    // The control stays hidden until the first render has placed it inside the
                    // frame, so it never flashes at its provisional centre position.
                    _numCtrl.Visible = false;
                    _numCtrl.Location =
                        new Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - _numCtrl.Width / 2,
                                  System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2 - _numCtrl.Height / 2);
                    translucentForm.Controls.Add(_numCtrl);
                    translucentForm.ShowDialog();
                }
                // Value is copied back even on Cancel or None; the caller decides from the result
                // whether to keep it.
                Value = _numCtrl.Value;
                return _dr;
            }

            /// <summary>
            /// Show the modal numerc box for the SenseSDK.
            /// </summary>
            /// <param name="Caption">The caption text to be displayed in the numeric box.</param>
            /// <param name="Value">The current value of the numeric box.</param>
            /// <returns>A dialog result based on what the user pressed in th numeric box.</returns>
            public static DialogResult Show(String Caption, ref Int32 Value)
            {
                // Without bounds the range is 0 to 99.
                return SenseNumericBox.Show(Caption, 0, 99, ref Value);
            }

            private static void OnSenseMouseDown(Object sender, Int32 x, Int32 y)
            {
                if (_rectB1.Contains(x, y))
                {
                    _pressedB1 = true;
                    using (Graphics g = (sender as Form).CreateGraphics())
                    {
                        _drawButton(g,
                                    new Rectangle(0, 0, _rectB1.Width, _rectB1.Height),
                                    _rectB1.X,
                                    _rectB1.Y,
                                    Sense.SenseImage.GetIImageFromResource("msgbox_button_pressed"),
                                    _textB1,
                                    _pressedB1);
                    }
                }
                else if (_rectB2.Contains(x, y))
                {
                    _pressedB2 = true;
                    using (Graphics g = (sender as Form).CreateGraphics())
                    {
                        _drawButton(g,
                                    new Rectangle(0, 0, _rectB2.Width, _rectB2.Height),
                                    _rectB2.X,
                                    _rectB2.Y,
                                    Sense.SenseImage.GetIImageFromResource("msgbox_button_pressed"),
                                    _textB2,
                                    _pressedB2);
                    }
                }
            }

            private static void OnSenseMouseUp(Object sender, Int32 x, Int32 y)
            {
                if (_pressedB1)
                {
                    _pressedB1 = false;
                    using (Graphics g = (sender as Form).CreateGraphics())
                    {
                        _drawButton(g,
                                    new Rectangle(0, 0, _rectB1.Width, _rectB1.Height),
                                    _rectB1.X,
                                    _rectB1.Y,
                                    Sense.SenseImage.GetIImageFromResource("msgbox_button"),
                                    _textB1,
                                    _pressedB1);
                    }
                }
                else if (_pressedB2)
                {
                    _pressedB2 = false;
                    using (Graphics g = (sender as Form).CreateGraphics())
                    {
                        _drawButton(g,
                                    new Rectangle(0, 0, _rectB2.Width, _rectB2.Height),
                                    _rectB2.X,
                                    _rectB2.Y,
                                    Sense.SenseImage.GetIImageFromResource("msgbox_button"),
                                    _textB2,
                                    _pressedB2);
                    }
                }
                System.Windows.Forms.Application.DoEvents();
                // Button one is always OK and button two Cancel; a release elsewhere leaves the
                // box open.
                if (_rectB1.Contains(x, y))
                {
                    _dr = DialogResult.OK;
                }
                else if (_rectB2.Contains(x, y))
                {
                    _dr = DialogResult.Cancel;
                }
                if (!_dr.Equals(DialogResult.None))
                {
                    (sender as Form).Close();
                }
            }

            private static void OnRender(Graphics g)
            {
                Int32 sbh = Resolution.ScreenIsVGA ? 15 : 7;
                Int32 H = Screen.PrimaryScreen.Bounds.Height;
                Int32 W = Screen.PrimaryScreen.Bounds.Width;
                Microsoft.Drawing.IImage iimgt = Sense.SenseImage.GetIImageFromResource("msgbox_top");
                Size it = Sense.SenseImage.GetIImageSize(iimgt);
                Microsoft.Drawing.IImage iimgm = Sense.SenseImage.GetIImageFromResource("msgbox_mid");
                Size im = Sense.SenseImage.GetIImageSize(iimgm);
                Microsoft.Drawing.IImage iimgb = Sense.SenseImage.GetIImageFromResource("msgbox_bottom");
                Size ib = Sense.SenseImage.GetIImageSize(iimgb);
                Int32 x = W / 2 - ib.Width / 2;
                // Determine Y Padding
                Int32 numH = (Resolution.ScreenIsVGA ? Sense.SenseControls_NumericFS_Image_Height_VGA : Sense.SenseControls_NumericFS_Image_Height_QVGA) + ((Resolution.ScreenIsVGA ? Sense.SenseMargins_LeftRight_VGA : Sense.SenseMargins_LeftRight_QVGA) * 3);
                Int32 yTop = H / 2 - ((numH + it.Height + ib.Height) / 2);
                Int32 wPadding = sbh + x + Resolution.LRMargin;
                Int32 wRes = W - wPadding * 2;
                Int32 yTopText = yTop + it.Height;
                Int32 yBottom = yTopText + numH;

                // Draw top, mid and bottom images
                g.DrawImageAlphaChannel(iimgt, new Rectangle(x, yTop, it.Width, it.Height));
                g.DrawImageAlphaChannel(iimgm, new Rectangle(x, yTopText, im.Width, numH));
                g.DrawImageAlphaChannel(iimgb, new Rectangle(x, yBottom, ib.Width, ib.Height));
                // Draw message box title
                Sense.SenseFont.DrawMessageBoxCaptionText(g, _caption, new Rectangle(wPadding, yTop + sbh, wRes, it.Height - sbh));
                // Draw Control Panels
                _numCtrl.Location = new Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - _numCtrl.Width / 2, yTopText + numH / 2 - _numCtrl.Height / 2);
                // Draw Control Boxes Based on type
                Microsoft.Drawing.IImage iimgbtn = Sense.SenseImage.GetIImageFromResource("msgbox_button");
                Microsoft.Drawing.IImage iimgbtn_pressed = Sense.SenseImage.GetIImageFromResource("msgbox_button_pressed");
                Size sbtn = Sense.SenseImage.GetIImageSize(iimgbtn);
                Int32 btnY = yBottom + (ib.Height - sbh) / 2 - sbtn.Height / 2;
                // Same symmetric button layout as the message box: a quarter of the inner frame
                // width either side of centre.
                Int32 x1 = (W / 2 - x - sbh) / 2;
                _rectB1 = new Rectangle((W / 2) - x1 - (sbtn.Width / 2), btnY, sbtn.Width, sbtn.Height);
                _drawButton(g, new Rectangle(0, 0, _rectB1.Width, _rectB1.Height), _rectB1.X, _rectB1.Y, (_pressedB1 ? iimgbtn_pressed : iimgbtn), _textB1, _pressedB1);
                _rectB2 = new Rectangle((W / 2) + x1 - (sbtn.Width / 2), btnY, sbtn.Width, sbtn.Height);
                _drawButton(g, new Rectangle(0, 0, _rectB2.Width, _rectB2.Height), _rectB2.X, _rectB2.Y, (_pressedB2 ? iimgbtn_pressed : iimgbtn), _textB2, _pressedB2);
                // Made visible only after its location is set, on the first render and afterwards.
                _numCtrl.Visible = true;
            }
        }
    }
}
