/*
 * Draws a message-box button from resource images: the normal or pressed image plus the button
 * text. These are painted into a cached bitmap, and mouse down and mouse up discard it so the next
 * paint shows the new state. The control takes the size of its normal image and stores a
 * DialogResult value for callers to read.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Drawing;
using BribeRia.SenseSDK.DrawingCE;
using static BribeRia.SenseSDK.DrawingCE.SenseAPIs;

namespace BribeRia.SenseSDK
{
  internal class _msgBoxButtonControl : Control
  {
    private Bitmap _bitmap;
    private Graphics _graphics;
    private bool _showPressed;
    private IImage _iimg;
    private IImage _iimgPressed;
    private DialogResult _dr;

    /// <summary>
    /// The normal image is picked by Enabled at construction time; later changes to Enabled do not
    /// swap it.
    /// </summary>
    public _msgBoxButtonControl()
    {
      ModuleInitialization.Initializer.Initialize();

      _iimg = SenseImage.GetIImageFromResource(string.Format("{0}{1}", "msgbox_button", Enabled ? "" : "_disabled"));
      _iimgPressed = SenseImage.GetIImageFromResource("msgbox_button_pressed");
      Size = SenseImage.GetIImageSize(_iimg);
    }

    /// <summary>
    /// Images are released on Dispose, and by the finalizer for a button that was never disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _destroyBufferGraphics();
        SenseImage.ReleaseIImage(_iimg);
        SenseImage.ReleaseIImage(_iimgPressed);
        _iimg = null;
        _iimgPressed = null;
      }
      base.Dispose(disposing);
    }

    ~_msgBoxButtonControl()
    {
      _destroyBufferGraphics();
      SenseImage.ReleaseIImage(_iimg);
      SenseImage.ReleaseIImage(_iimgPressed);
      _iimg = null;
      _iimgPressed = null;
    }

    #region HELPERS

    private void _createBufferGraphics()
    {
      _bitmap = new Bitmap(Width, Height);
      _graphics = Graphics.FromImage(_bitmap);
    }

    private void _destroyBufferGraphics()
    {
      if (_graphics != null)
      {
        _graphics.Dispose();
        _graphics = null;
      }
      if (_bitmap != null)
      {
        _bitmap.Dispose();
        _bitmap = null;
      }
    }
    #endregion HELPERS

    #region PROPERTIES

    public DialogResult DialogResult
    {
      get { return _dr; }
      set { _dr = value; }
    }

    #endregion PROPERTIES

    #region OVERRIDES

    /// <summary>
    /// Disabled buttons ignore presses. Dropping the bitmap makes the next OnPaint redraw with the
    /// pressed image.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (!Enabled)
        return;
      _showPressed = true;
      _destroyBufferGraphics();
      Invalidate();
    }

    /// <summary>
    /// Dropping the bitmap here makes the next paint use the normal image again.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (!Enabled)
        return;
      _showPressed = false;
      _destroyBufferGraphics();
      Invalidate();
    }

    /// <summary>
    /// Any exception while drawing is caught and ignored, and the control is then not painted on
    /// that pass.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      try
      {
        if (_bitmap == null)
        {
          Rectangle rect = new Rectangle(0, 0, Width, Height);

          _createBufferGraphics();
          _graphics.Clear(SenseColors.MsgBox_Background);

          _graphics.DrawImageAlphaChannel(_showPressed ? _iimgPressed : _iimg, rect);

          SenseFont.MessageBox.Draw.ButtonText(_graphics, Text, rect, true, _showPressed);
        }
        e.Graphics.DrawImage(_bitmap, 0, 0);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Left empty, so the base class paints no background; OnPaint covers the whole control with
    /// the bitmap.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }
    #endregion OVERRIDES
  }
}
