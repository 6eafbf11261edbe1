/*
 * Implements a list row for SenseListControl that shows an optional thumbnail, two lines of text,
 * a separator and a time value, and can let the user pick a new time. The static parts of the row
 * are painted once into an off-screen bitmap sized to ClientRectangle. That bitmap is kept until a
 * property or the pressed state changes; then it is dropped and the owning list is asked, through
 * RequestAction with an action string, to repaint. The time digits are drawn onto the target
 * Graphics on every render, outside the cached bitmap. Mouse down, move and up form a tap that
 * movement can cancel, and a completed tap either opens a time dialog or raises OnClick.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Drawing;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;
using static BribeRia.SenseSDK.DrawingCE.SenseAPIs;

namespace BribeRia.SenseSDK
{
  /// <summary>
  /// A new row has an empty ClientRectangle until the list lays it out, and every repainting setter
  /// returns early while it is empty, so changes made before layout only update the field.
  /// </summary>
  public class SensePanelTimeItem : SenseListControl.ISenseListItem, IDisposable
  {
    public delegate void ClickEventHandler(object Sender);
    public delegate void TimeChangedEventHandler(object Sender, Time Time);

    public event ClickEventHandler OnClick;
    public event TimeChangedEventHandler OnTimeChanged;
    public event SenseListControl.RequestActionHandler RequestAction;
    public event SenseListControl.RequestParentHandler RequestParent;

    private bool _disposed;
    /// <summary>
    /// A null _bitmap tells OnRender to rebuild the cache, which is why the setters call
    /// _destroyBufferGraphics instead of drawing.
    /// </summary>
    private Bitmap _bitmap;
    private Graphics _graphics;
    private bool _autoShowDialog;
    private bool _buttonAnimation;
    private bool _enabled;
    private int _height;
    private Image _image;
    private IImage _iimage;
    private Size _imageSize;
    private int _index;
    private string _labelText;
    /// <summary>
    /// Holds the press position, or (-1, -1) when no tap is in progress; OnMouseMove resets it when
    /// the pointer drifts, so OnMouseUp then treats the gesture as no tap.
    /// </summary>
    private Point _mouseDown;
    /// <summary>
    /// Largest distance in pixels, on either axis, the pointer may move from the press point before
    /// the tap is abandoned.
    /// </summary>
    private int _mouseMin;
    private string _name;
    private Rectangle _rect;
    /// <summary>
    /// Time image area in bitmap coordinates, as returned by the last rebuild; OnRender shifts it
    /// by the row's origin before drawing the digits.
    /// </summary>
    private Rectangle _rectTime;
    private bool _showSeparator;
    private bool _showPressed;
    private object _tag;
    private string _text1;
    private string _text2;
    private Time _time;
    private bool _visible;
    private int _width;

    #region CONSTRUCTORS
    /// <summary>
    /// Defaults use VGA or QVGA sizes chosen from the screen resolution, start the time at the
    /// current local time, and make the row enabled, visible and animated with a separator.
    /// </summary>
    public SensePanelTimeItem()
    {
      ModuleInitialization.Initializer.Initialize();
      _buttonAnimation = true;
      _enabled = true;
      _height = Resolution.ScreenIsVGA ? (int)SensePanels.Time_Height_VGA : (int)SensePanels.Time_Height_QVGA;
      _imageSize = Size.Empty;
      _index = -1;
      _labelText = string.Empty;
      _mouseDown = new Point(-1, -1);
      _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
      _name = string.Empty;
      _rect = Rectangle.Empty;
      _rectTime = Rectangle.Empty;
      _showSeparator = true;
      _text1 = string.Empty;
      _text2 = string.Empty;
      _visible = true;
      _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
      _time = new Time(DateTime.Now);
    }

    /// <summary>
    /// Takes the same defaults as the parameterless constructor and stores the given name.
    /// </summary>
    public SensePanelTimeItem(string Name)
    {
      ModuleInitialization.Initializer.Initialize();
      _buttonAnimation = true;
      _enabled = true;
      _height = Resolution.ScreenIsVGA ? (int)SensePanels.Time_Height_VGA : (int)SensePanels.Time_Height_QVGA;
      _imageSize = Size.Empty;
      _index = -1;
      _labelText = string.Empty;
      _mouseDown = new Point(-1, -1);
      _mouseMin = Resolution.ScreenIsVGA ? SenseMouse.MinimumMovement_VGA : SenseMouse.MinimumMovement_QVGA;
      _name = string.Empty;
      _rect = Rectangle.Empty;
      _rectTime = Rectangle.Empty;
      _showSeparator = true;
      _text1 = string.Empty;
      _text2 = string.Empty;
      _visible = true;
      _width = Resolution.ScreenIsVGA ? (int)SensePanels.Default_Width_VGA : (int)SensePanels.Default_Width_QVGA;
      _name = Name;
      _time = new Time(DateTime.Now);
    }
    #endregion
    #region DISPOSE
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// When disposing is false nothing is released and the object is only marked disposed; once
    /// _disposed is set, later calls release nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          if (_image != null)
          {
            _image.Dispose();
            _image = null;
          }
          if (_iimage != null)
          {
            SenseAPIs.SenseImage.ReleaseIImage(_iimage);
            _iimage = null;
          }
          _destroyBufferGraphics();
        }
      }
      _disposed = true;
    }
    #endregion
    #region NOTIFIER
    private void _notifyClick()
    {
      if (OnClick != null)
        OnClick(this);
    }

    private void _notifyTimeChanged(Time Time)
    {
      if (OnTimeChanged != null)
        OnTimeChanged(this, Time);
    }

    /// <summary>
    /// The handler of RequestAction interprets the action string; this class sends INVALIDATE,
    /// INVALIDATE_VISIBILITY and NAME_CHANGE.
    /// </summary>
    private void _notifyRequestAction(string action)
    {
      if (RequestAction != null)
        RequestAction(this, new SenseListControl.RequestActionEventArgs(action));
    }

    /// <summary>
    /// Returns the target of the RequestParent handler cast to SenseListControl, or null when no
    /// handler is attached or the target is of another type.
    /// </summary>
    private SenseListControl _requestParent()
    {
      SenseListControl ret = null;

      if (RequestParent != null)
      {
        ret = RequestParent.Target as SenseListControl;
      }

      return ret;
    }
    #endregion
    #region MEMBER HELPERS
    /// <summary>
    /// Size.Empty marks the cached size as stale, and the thumbnail setters reset it. When both an
    /// Image and an IImage are set, the IImage dimensions win because they are read last. With
    /// neither set the result stays Size.Empty, so each call recomputes it.
    /// </summary>
    private Size _getImageSize()
    {
      if (_imageSize.Equals(Size.Empty))
      {
        _imageSize = Size.Empty;
        if (_image != null)
        {
          _imageSize.Width = _image.Width;
          _imageSize.Height = _image.Height;
        }
        if (_iimage != null)
        {
          ImageInfo imgInfo = new ImageInfo();
          _iimage.GetImageInfo(out imgInfo);

          _imageSize.Width = (int)imgInfo.Width;
          _imageSize.Height = (int)imgInfo.Height;
        }
      }

      return _imageSize;
    }

    /// <summary>
    /// The buffer takes the size of ClientRectangle at the time of the call, not Width and Height.
    /// </summary>
    private void _createBufferGraphics()
    {
      _bitmap = new Bitmap(_rect.Width, _rect.Height);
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
    #endregion
    #region PROPERTIES
    public bool AutoShowDialog
    {
      get { return _autoShowDialog; }
      set { _autoShowDialog = value; }
    }

    public bool ButtonAnimation
    {
      get { return _buttonAnimation; }
      set { _buttonAnimation = value; }
    }

    /// <summary>
    /// A time row has no children: the getter returns null and assigned values are ignored.
    /// </summary>
    public List<SenseListControl.ISenseListItem> Children
    {
      get { return null; }
      set { }
    }

    public Rectangle ClientRectangle
    {
      get { return _rect; }
      set { _rect = value; }
    }

    /// <summary>
    /// Unchanged values are ignored; once the row is laid out, the bitmap is dropped so the text is
    /// redrawn with the new enabled state.
    /// </summary>
    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        if (value != _enabled)
        {
          _enabled = value;
          if (_rect.Equals(Rectangle.Empty))
            return;
          _destroyBufferGraphics();
          _notifyRequestAction("INVALIDATE");
        }
      }
    }

    public int Height
    {
      get { return _height; }
      set
      {
        if (value != _height)
        {
          _height = value;
          if (_rect.Equals(Rectangle.Empty))
            return;
          _destroyBufferGraphics();
          _notifyRequestAction("INVALIDATE");
        }
      }
    }

    public int Index
    {
      get { return _index; }
      set { _index = value; }
    }

    /// <summary>
    /// Unlike the other setters, Name notifies on every assignment, even for an unchanged value or
    /// before layout.
    /// </summary>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        _notifyRequestAction("NAME_CHANGE");
      }
    }

    /// <summary>
    /// Assigning resets the cached size so _getImageSize reads it again; Dispose releases this
    /// IImage. Any assignment repaints, even of the same value.
    /// </summary>
    [CLSCompliant(false)]
    public IImage IThumbnail
    {
      get { return _iimage; }
      set
      {
        _iimage = value;
        _imageSize = Size.Empty;
        if (_rect.Equals(Rectangle.Empty))
          return;
        _destroyBufferGraphics();
        _notifyRequestAction("INVALIDATE");
      }
    }

    public string PrimaryText
    {
      get { return _text1; }
      set
      {
        if (value != _text1)
        {
          _text1 = value;
          if (_rect.Equals(Rectangle.Empty))
            return;
          _destroyBufferGraphics();
          _notifyRequestAction("INVALIDATE");
        }
      }
    }

    public string SecondaryText
    {
      get { return _text2; }
      set
      {
        if (value != _text2)
        {
          _text2 = value;
          if (_rect.Equals(Rectangle.Empty))
            return;
          _destroyBufferGraphics();
          _notifyRequestAction("INVALIDATE");
        }
      }
    }

    public bool ShowSeparator
    {
      get { return _showSeparator; }
      set
      {
        if (value != _showSeparator)
        {
          _showSeparator = value;
          if (_rect.Equals(Rectangle.Empty))
            return;
          _destroyBufferGraphics();
          _notifyRequestAction("INVALIDATE");
        }
      }
    }

    public object Tag
    {
      get { return _tag; }
      set { _tag = value; }
    }

    /// <summary>
    /// The Image assigned here is disposed by Dispose.
    /// </summary>
    public Image Thumbnail
    {
      get { return _image; }
      set
      {
        _image = value;
        _imageSize = Size.Empty;
        if (_rect.Equals(Rectangle.Empty))
          return;
        _destroyBufferGraphics();
        _notifyRequestAction("INVALIDATE");
      }
    }

    /// <summary>
    /// Only a repaint is requested and the cached bitmap is kept, because OnRender draws the digits
    /// outside it. This setter does not raise OnTimeChanged.
    /// </summary>
    public Time Time
    {
      get { return _time; }
      set
      {
        if (value != _time)
        {
          _time = value;
          if (_rect.Equals(Rectangle.Empty))
            return;
          _notifyRequestAction("INVALIDATE");
        }
      }
    }

    /// <summary>
    /// Requests INVALIDATE_VISIBILITY rather than INVALIDATE.
    /// </summary>
    public bool Visible
    {
      get { return _visible; }
      set
      {
        if (value != _visible)
        {
          _visible = value;
          if (_rect.Equals(Rectangle.Empty))
            return;
          _destroyBufferGraphics();
          _notifyRequestAction("INVALIDATE_VISIBILITY");
        }
      }
    }

    public int Width
    {
      get { return _width; }
      set
      {
        if (value != _width)
        {
          _width = value;
          if (_rect.Equals(Rectangle.Empty))
            return;
          _destroyBufferGraphics();
          _notifyRequestAction("INVALIDATE");
        }
      }
    }
    #endregion PROPERTIES
    #region EVENTS
    public void OnHandleCreated()
    {
    }

    public void OnHandleDisposed()
    {
    }

    public void OnGotFocus(int x, int y)
    {
    }

    public void OnLostFocus(int x, int y)
    {
    }

    /// <summary>
    /// cancelScroll is always cleared, so the press never stops the list from scrolling. After
    /// sleeping for SenseMouse.ThreadSleep, the pressed look is shown only if a press position is
    /// held and animation is on.
    /// </summary>
    public void OnMouseDown(int x, int y, ref bool cancelScroll)
    {
      cancelScroll = false;
      if (!_enabled)
        return;
      _mouseDown = new Point(x, y);
      Thread.Sleep(SenseMouse.ThreadSleep);
      if (_mouseDown.X.Equals(-1) || _mouseDown.Y.Equals(-1) || !_buttonAnimation)
        return;
      _showPressed = true;
      _destroyBufferGraphics();
      _notifyRequestAction("INVALIDATE");
    }

    /// <summary>
    /// First clears any pressed look, then, if the tap survived, either opens SenseTimeBox or
    /// raises OnClick. The tap state is reset at the end on every path.
    /// </summary>
    public void OnMouseUp(int x, int y)
    {
      if (_enabled && !_mouseDown.X.Equals(-1) && (!_mouseDown.Y.Equals(-1) && _buttonAnimation && _showPressed))
      {
        _showPressed = false;
        _destroyBufferGraphics();
        _notifyRequestAction("INVALIDATE");
      }

      if (_enabled && !_mouseDown.X.Equals(-1) && !_mouseDown.Y.Equals(-1))
      {
        if (_autoShowDialog)
        {
          // The dialog edits a local copy, so a cancelled dialog leaves _time unchanged;
          // OnTimeChanged fires only after OK and after the repaint request.
          Time time = _time;
          if (SenseTimeBox.Show(ref time) == DialogResult.OK)
          {
            _time = time;
            // As the Time setter does, the list is asked to repaint the new digits.
            _destroyBufferGraphics();
            _notifyRequestAction("INVALIDATE");
            _notifyTimeChanged(_time);
          }
        }
        else
        {
          _notifyClick();
        }
      }
      // Reset even when the row is disabled, so a press that started before disabling cannot
      // complete later.
      _mouseDown = new Point(-1, -1);
      _showPressed = false;
    }

    public void OnMouseMove(int x, int y)
    {
      if (!_enabled)
        return;
      // Since && binds tighter than ||, the tap ends when either axis moves more than _mouseMin.
      // Example: with _mouseMin 5 and a press at (20, 40), a move to (20, 46) is 6 on Y, so the
      // tap ends and any pressed look is cleared; a move to (24, 44) keeps it.
      if (!_mouseDown.X.Equals(-1) && Math.Abs(_mouseDown.X - x) > _mouseMin || !_mouseDown.Y.Equals(-1) && Math.Abs(_mouseDown.Y - y) > _mouseMin)
      {
        _mouseDown = new Point(-1, -1);
        if (_buttonAnimation && _showPressed)
        {
          _showPressed = false;
          _destroyBufferGraphics();
          _notifyRequestAction("INVALIDATE");
        }
      }
    }

    /// <summary>
    /// Rebuilds the cache only when _bitmap is null, drawing background, selection, thumbnails,
    /// separator, text and the time image in that order, so later layers cover earlier ones. The
    /// bitmap is then copied at the row's origin and the digits are drawn over it.
    /// </summary>
    public void OnRender(Graphics g)
    {
      if (_bitmap == null)
      {
        Size imageSize = _getImageSize();
        // Width of the time panel image at this resolution, handed to the text layout as
        // ControlWidth.
        int controlWidth = Resolution.ScreenIsVGA ? (int)SenseImages.Time_Panel_Image_Width_VGA : (int)SenseImages.Time_Panel_Image_Width_QVGA;
        Rectangle rect = new Rectangle(0, 0, _rect.Width, _rect.Height);

        _createBufferGraphics();

        _graphics.Clear(SenseColors.List_Background);

        // Render the SELECTION bitmap
        if (_buttonAnimation && _showPressed)
        {
          SenseAPIs.SenseImage.Panel.Draw.SelectedImage(_graphics, rect);
        }
        // Render the THUMBNAIL bitmap
        if (_image != null)
        {
          SenseAPIs.SenseImage.Panel.Draw.ThumbnailImage(_graphics, _image, imageSize, rect);
        }

        if (_iimage != null)
        {
          SenseAPIs.SenseImage.Panel.Draw.ThumbnailIImage(_graphics, _iimage, imageSize, rect);
        }
        // Draw SEPARATOR bar
        if (_showSeparator)
        {
          SenseAPIs.SenseImage.Panel.Draw.SeparatorImage(_graphics, rect);
        }
        // Render the TEXT
        SenseAPIs.SenseFont.PanelTextLayout ptl = new SenseAPIs.SenseFont.PanelTextLayout(_text1, _text2);

        ptl.PanelRectangle = rect;
        ptl.ThumbnailWidth = imageSize.Width;
        ptl.ControlWidth = controlWidth;
        ptl.Enabled = _enabled;
        ptl.Pressed = _showPressed;

        SenseAPIs.SenseFont.Panel.Draw.PanelText(_graphics, ptl);

        // Render the TIME bitmap
        _rectTime = SenseAPIs.SenseImage.Panel.Draw.TimePanelImage(_graphics, rect);
      }
      g.DrawImage(_bitmap, _rect.X, _rect.Y);

      // Offset works on this local copy, so the stored bitmap-relative rectangle is not shifted on
      // each render.
      Rectangle rectTime = _rectTime;
      rectTime.Offset(_rect.X, _rect.Y);

      SenseAPIs.SenseImage.Panel.Draw.TimePanelNumbers(g, rectTime, _time);
    }

    public void OnResize()
    {
    }
    #endregion
  }
}
