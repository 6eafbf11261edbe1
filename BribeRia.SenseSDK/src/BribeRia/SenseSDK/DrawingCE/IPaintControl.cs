/*
 * Lets outside code drive a control's background and foreground painting.
 */
using System.Windows.Forms;

namespace BribeRia.SenseSDK.DrawingCE
{
    public interface IPaintControl
    {
        void InvokePaint(PaintEventArgs e);
        void InvokePaintBackground(PaintEventArgs e);
    }
}
