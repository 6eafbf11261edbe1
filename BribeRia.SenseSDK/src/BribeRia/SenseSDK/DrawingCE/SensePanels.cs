/*
 * Default and per-control panel heights, plus scroll item sizes, for VGA and QVGA.
 */
namespace BribeRia.SenseSDK.DrawingCE
{
    public enum SensePanels
    {
        /// <summary>
        /// 480 and 240 match the portrait widths of VGA and QVGA screens.
        /// </summary>
        Default_Width_VGA = 480,
        Default_Height_VGA = 75,
        Default_Width_QVGA = 240,
        Default_Height_QVGA = 37,
        Button_Height_VGA = 96,
        Button_Height_QVGA = 48,
        Checkbox_Height_VGA = 75,
        Checkbox_Height_QVGA = 37,
        Combo_Height_VGA = 96,
        Combo_Height_QVGA = 48,
        Divider_Height_VGA = 32,
        Divider_Height_QVGA = 16,
        More_Height_VGA = 75,
        More_Height_QVGA = 37,
        Numeric_Height_VGA = 75,
        /// <summary>
        /// The Numeric and Time QVGA heights are 39, not the 37 used by the other 75-pixel VGA
        /// panels, so read each control's own pair rather than assuming one.
        /// </summary>
        Numeric_Height_QVGA = 39,
        OnOff_Height_VGA = 75,
        OnOff_Height_QVGA = 37,
        Radio_Height_VGA = 75,
        Radio_Height_QVGA = 37,
        Scroll_Item_Height_VGA = 72,
        Scroll_Item_Width_VGA = 132,
        Scroll_Item_Height_QVGA = 36,
        Scroll_Item_Width_QVGA = 66,
        Textbox_Height_VGA = 96,
        Textbox_Height_QVGA = 48,
        Time_Height_VGA = 75,
        Time_Height_QVGA = 39,
        Trackbar_Height_VGA = 75,
        Trackbar_Height_QVGA = 37

    }
}
