/*
 * Fixed image sizes, margins and offsets for each kind of control, each given once as a VGA member
 * and once as a QVGA member. The QVGA value is mostly about half the VGA one, for example 57 and
 * 28 for the button image height, but each pair is listed separately rather than computed.
 */
namespace BribeRia.SenseSDK.DrawingCE
{
    public enum SenseControls
    {
        // base
        Image_Margin_VGA = 5,
        Image_Margin_QVGA = 2,

        // button
        Button_Image_Height_VGA = 57,
        Button_Image_Width_VGA = 40,
        Button_Image_Height_QVGA = 28,
        Button_Image_Width_QVGA = 20,

        // checkbox
        Checkbox_Image_Height_VGA = 37,
        Checkbox_Image_Width_VGA = 43,
        Checkbox_Image_Height_QVGA = 19,
        Checkbox_Image_Width_QVGA = 22,

        // combo
        Combo_Image_Height_VGA = 57,
        /// <summary>
        /// Combo sizes equal the button sizes (57, 40, 28, 20), and other members repeat values
        /// too, so turning an int back into a member name, as Enum.ToString does, may give either
        /// name.
        /// </summary>
        Combo_Image_Width_VGA = 40,
        Combo_Image_Height_QVGA = 28,
        Combo_Image_Width_QVGA = 20,

        // combo dropdown
        Combo_Dropdown_Top_Offset_VGA = -3,
        /// <summary>
        /// These top offsets are the only negative members; casting them to int keeps the sign.
        /// </summary>
        Combo_Dropdown_Top_Offset_QVGA = -1,
        Combo_Dropdown_Margin_VGA = 5,
        Combo_Dropdown_Margin_QVGA = 3,
        Combo_Dropdown_Item_Height_VGA = 56,
        Combo_Dropdown_Item_HeightOffset_VGA = 9,
        Combo_Dropdown_Item_Height_QVGA = 28,
        Combo_Dropdown_Item_HeightOffset_QVGA = 4,

        // header
        Header_Image_Height_VGA = 50,
        Header_Image_Height_QVGA = 25,

        // numeric
        Numeric_Image_Height_VGA = 70,
        Numeric_Image_Width_VGA = 78,
        Numeric_Image_Height_QVGA = 35,
        Numeric_Image_Width_QVGA = 39,

        // numeric full screen
        NumericFS_Image_Height_VGA = 168,
        NumericFS_Image_Width_VGA = 186,
        NumericFS_Image_Height_QVGA = 84,
        NumericFS_Image_Width_QVGA = 93,

        // onoff
        OnOff_Image_Height_VGA = 68,
        OnOff_Image_Width_VGA = 96,
        OnOff_Image_Height_QVGA = 35,
        OnOff_Image_Width_QVGA = 48,

        // radio
        Radio_Image_Height_VGA = 32,
        Radio_Image_Width_VGA = 31,
        /// <summary>
        /// The QVGA radio image is 18 by 18, not half of the VGA 32 by 31, so QVGA sizes cannot be
        /// got by halving VGA ones.
        /// </summary>
        Radio_Image_Height_QVGA = 18,
        Radio_Image_Width_QVGA = 18,

        // scroll
        Scroll_Image_Height_VGA = 215,
        Scroll_Image_Width_VGA = 132,
        Scroll_Image_Height_QVGA = 108,
        Scroll_Image_Width_QVGA = 66,
        Scroll_Indicator_Width_VGA = 5,
        Scroll_Indicator_Width_QVGA = 3,

        // textbox
        Textbox_Image_Height_VGA = 50,
        Textbox_Image_Width_VGA = 20,
        Textbox_Image_Height_QVGA = 26,
        Textbox_Image_Width_QVGA = 10,

        // time full screen
        TimeFS_Image_Height_VGA = 168,
        TimeFS_Image_Width_VGA = 438,
        TimeFS_Image_Height_QVGA = 84,
        TimeFS_Image_Width_QVGA = 219,

        // trackbar
        Trackbar_Image_Height_VGA = 32,
        Trackbar_Image_Width_VGA = 60,
        Trackbar_Image_Height_QVGA = 16,
        Trackbar_Image_Width_QVGA = 30


    }
}
