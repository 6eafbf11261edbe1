/*
 * Supplies the drawing toolkit behind the Sense controls: static wrappers that open the shared
 * dialogs, a menu that reports its chosen item after a short timer delay, and nested SenseFont and
 * SenseImage helpers that paint text and skinned bitmaps onto a Graphics. Every font property
 * builds a new Font, and every _drawString overload and MeasureString disposes the font it
 * receives, so callers always hand over a fresh font. Image helpers load from a VGA or a QVGA
 * resource set according to Resolution.ScreenIsVGA, draw through a borrowed device context or an
 * alpha-channel helper, and then release each native image. Panel-level painters first fit a
 * rectangle with Panel.Resolve and then hand it to the matching Control-level painter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BribeRia.SenseSDK.DrawingCE {
	using MS = Microsoft.Drawing;

	public sealed partial class SenseAPIs {
		/// <summary>
		/// Walks up the parent chain and returns true as soon as any control on it has a Site in
		/// design mode. A control without a Site is skipped rather than treated as false, so a
		/// plain child inside a designed form still counts as hosted. The walk ends with false when
		/// it runs past the topmost parent, and a null argument returns false at once.
		/// </summary>
		private static bool _isControlDesignerHosted(Control ctrl) {
			if (ctrl != null) {
				if (ctrl.Site != null)	return (ctrl.Site.DesignMode || _isControlDesignerHosted(ctrl.Parent));
				else					return _isControlDesignerHosted(ctrl.Parent);
			}
			return false;
		}
		/// <summary>
		/// Public entry point for the recursive check above. Controls can call it to choose between
		/// the designer painters (the nested Designer classes, which use managed bitmaps) and the
		/// runtime painters.
		/// </summary>
		public static bool IsDesignerHosted(Control SenseControl) {
			return _isControlDesignerHosted(SenseControl);
		}

		#region SenseAbout Class

		/// <summary>
		/// Static front for the shared about dialog held in SenseDialogs; it adds no state of its
		/// own and returns whatever DialogResult that dialog reports.
		/// </summary>
		public sealed class SenseAboutBox {
			public static DialogResult Show() {
				return SenseDialogs._senseAboutBox.Show();
			}
		}

		#endregion

		#region SenseCalendar Class
		
		public sealed class SenseCalendarBox {
			/// <summary>
			/// Value is passed by reference so the calendar dialog can read the starting date and
			/// write the chosen date back into it; the caller should check the returned
			/// DialogResult before relying on the new value.
			/// </summary>
			public static DialogResult Show(ref DateTime Value) {
				return SenseDialogs._senseCalendarBox.Show(ref Value);
			}
		}

		#endregion

		#region SenseMessageBox Class

		public sealed class SenseMessageBox {
			/// <summary>
			/// Forwards message, caption and button set unchanged to the shared message box
			/// instance; which buttons appear is decided by SenseMessageBoxButtons in that dialog.
			/// </summary>
			public static DialogResult Show(string Message, string Caption, SenseMessageBoxButtons Buttons) {
				return SenseDialogs._senseMessageBox.Show(Message, Caption, Buttons);
			}
		}

		#endregion

		#region SenseNumericBox Class

		public sealed class SenseNumericBox {
			/// <summary>
			/// Opens the shared numeric entry dialog with the given caption; Value carries the
			/// starting number in and the edited number out by reference.
			/// </summary>
			public static DialogResult Show(string Caption, ref int Value) {
				return SenseDialogs._senseNumericBox.Show(Caption, ref Value);
			}
			/// <summary>
			/// Same dialog with explicit Min and Max passed through; how the bounds limit Value is
			/// decided by _senseNumericBox, not here.
			/// </summary>
			public static DialogResult Show(string Caption, int Min, int Max, ref int Value) {
				return SenseDialogs._senseNumericBox.Show(Caption, Min, Max, ref Value);
			}
		}

		#endregion

		#region SenseTimeBox Class

		public sealed class SenseTimeBox {
			/// <summary>
			/// Value is a Time passed by reference, so the time dialog both reads the starting time
			/// and writes the edited time back into the caller's variable.
			/// </summary>
			public static DialogResult Show(ref Time Value) {
				return SenseDialogs._senseTimeBox.Show(ref Value);
			}
		}

		#endregion

		#region SenseMenu Class

		public sealed partial class SenseMenu : IDisposable {
			/// <summary>
			/// Receives the Name of the menu item that was chosen, not its Caption.
			/// </summary>
			public delegate void ClickEventHandler(string MenuItem);
			/// <summary>
			/// Describes one entry handed to Show. Name is what OnClick reports back, Caption is
			/// the shown text, and ShowSeparator asks the menu dialog for a separator with the
			/// entry.
			/// </summary>
			public struct MenuItem {
				public string	Caption;
				public string	Name;
				public bool		Enabled;
				public bool		ShowSeparator;
				public MenuItem(string Name, string Caption, bool Enabled, bool ShowSeparator) {
					this.Caption		= Caption;
					this.Enabled		= Enabled;
					this.Name			= Name;
					this.ShowSeparator	= ShowSeparator;
				}
			}
			/// <summary>
			/// Guards Dispose so the timer is torn down only once, however often Dispose is called.
			/// </summary>
			private bool _disposed;
			public event ClickEventHandler OnClick;
			/// <summary>
			/// Filled by reference by the menu dialog in Show and read later in the timer tick, so
			/// it is the only link between the dialog closing and the OnClick event.
			/// </summary>
			private string _mnuItem;
			/// <summary>
			/// One-shot timer: Show enables it, and the first Tick disables it again before raising
			/// OnClick.
			/// </summary>
			private Timer _mnuTimer;
			private int _timerInterval;

			/// <summary>
			/// Starts with an empty selection and a 250 ms interval, so OnClick arrives about a
			/// quarter second after the dialog closes with OK. The Tick handler is wired once here
			/// and unwired in Dispose.
			/// </summary>
			public SenseMenu() {
				_mnuItem		= string.Empty;
				_timerInterval	= 250;
				_mnuTimer		= new System.Windows.Forms.Timer();
				_mnuTimer.Interval = _timerInterval;
				_mnuTimer.Tick += new EventHandler(OnMenuTimerTick);
			}

			/// <summary>
			/// Standard dispose pattern: releases the timer and tells the garbage collector no
			/// finalization is needed. Show must not be called after this, because _mnuTimer is
			/// then null.
			/// </summary>
			public void Dispose() {
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			/// <summary>
			/// The Tick handler is detached before the timer is disposed so a pending tick cannot
			/// reach OnMenuTimerTick. Setting _mnuTimer to null marks the timer as gone for any
			/// later call.
			/// </summary>
			private void Dispose(bool disposing) {
				if (!_disposed) {
					if (disposing) {
						if (_mnuTimer != null) {
							_mnuTimer.Tick -= new EventHandler(OnMenuTimerTick);
							_mnuTimer.Dispose();
							_mnuTimer = null;
						}
					}
				}
				// Set on every call, so a second Dispose finds _disposed already true and does
				// nothing.
				_disposed = true;
			}

			/// <summary>
			/// Shows the menu dialog with the given items; on OK the dialog has stored the chosen
			/// item's name in _mnuItem. Nothing is raised directly: the timer is armed instead, so
			/// OnClick runs from a later message-loop pass, after the dialog has gone. On any other
			/// result the timer stays off and no event fires.
			/// </summary>
			public void Show(SenseAPIs.SenseMenu.MenuItem[] MenuItems) {
				if (_senseMenu.Show(MenuItems, ref _mnuItem).Equals(DialogResult.OK)) {
					// Lets pending messages, such as the repaint under the closed dialog, run
					// before the timer is started.
					Application.DoEvents();
					_mnuTimer.Enabled = true;
				}
			}

			/// <summary>
			/// The timer is switched off first so the event is raised once per Show. If nobody
			/// subscribed, the selection is simply dropped.
			/// </summary>
			private void OnMenuTimerTick(object sender, System.EventArgs e) {
				_mnuTimer.Enabled = false;
				if (OnClick != null) OnClick(_mnuItem);
			}
		}

		#endregion

		#region SenseFont Class

		/// <summary>
		/// Groups fonts and text painters by the kind of control they serve. Each Font property
		/// creates a new Font on every read, and the private _drawString overloads dispose the font
		/// they are given, so a font obtained here must either be passed straight to a painter or
		/// disposed by the caller.
		/// </summary>
		public sealed class SenseFont {
			#region Helper Enums and Structs
			/// <summary>
			/// Default lets the painters pick an alignment from whether the other line of text is
			/// present; Top, Middle and Bottom force one.
			/// </summary>
			public enum PanelTextAlignment {
				Default, Top, Middle, Bottom
			}
			/// <summary>
			/// Selects how MenuText and PanelText size the primary text band: Default splits the
			/// panel in half only when secondary text exists, SingleLine measures the text,
			/// HalfPanelHeight and All use fixed shares of the panel height.
			/// </summary>
			public enum PanelTextLineHeight {
				Default, SingleLine, HalfPanelHeight, All
			}
			/// <summary>
			/// Layout input for MenuText and PanelText. The caller fills PanelRectangle and the
			/// optional thumbnail and control widths, and the read-only properties below derive the
			/// text columns and bands from them. PrimaryTextHeight is overwritten inside the
			/// painters, and since this is a struct passed by value, that change stays inside the
			/// painter call.
			/// </summary>
			public struct PanelTextLayout {
				public SenseAPIs.SenseFont.PanelTextAlignment	PrimaryTextVerticalAlignment;
				public SenseAPIs.SenseFont.PanelTextLineHeight	PrimaryTextLineHeight;
				public string									PrimaryText;
				public SenseAPIs.SenseFont.PanelTextAlignment	SecondaryTextVerticalAlignment;
				public string									SecondaryText;
				public int										ThumbnailWidth;
				public int										ControlWidth;
				public bool										Enabled;
				public bool										Pressed;
				public Rectangle								PanelRectangle;
				public int										PrimaryTextHeight;
				/// <summary>
				/// Starts with both alignment and line-height choices at Default, no thumbnail or
				/// trailing control, enabled and not pressed; PanelRectangle is empty until the
				/// caller sets it.
				/// </summary>
				public PanelTextLayout(string PrimaryText, string SecondaryText) {
					PanelRectangle					= Rectangle.Empty;
					this.PrimaryText				= PrimaryText;
					PrimaryTextLineHeight			= PanelTextLineHeight.Default;
					PrimaryTextVerticalAlignment	= PanelTextAlignment.Default;					
					PrimaryTextHeight				= 0;
					this.SecondaryText				= SecondaryText;
					SecondaryTextVerticalAlignment	= PanelTextAlignment.Default;
					ThumbnailWidth					= 0;
					ControlWidth					= 0;
					Enabled							= true;
					Pressed							= false;
				}
				/// <summary>
				/// Null and empty strings count as no text; a string of spaces still counts as text
				/// and is drawn.
				/// </summary>
				public bool HasPrimaryText {
					get { return (PrimaryText != null && !PrimaryText.Equals(string.Empty) && !PrimaryText.Equals("")); }
				}
				public bool HasSecondaryText {
					get { return (SecondaryText != null && !SecondaryText.Equals(string.Empty) && !SecondaryText.Equals("")); }
				}
				/// <summary>
				/// Left edge of the text column relative to the panel: 0 without a thumbnail,
				/// otherwise the thumbnail width plus one LRMargin. With ThumbnailWidth 32 the text
				/// starts at LRMargin + 32.
				/// </summary>
				public int PanelTextLeft {
					get { return (ThumbnailWidth.Equals(0) ? 0 : (Resolution.LRMargin + ThumbnailWidth)); }
				}
				/// <summary>
				/// Width left for text after removing the thumbnail column on the left and, when
				/// ControlWidth is non-zero, that width plus one LRMargin on the right. For a panel
				/// 240 wide with no thumbnail and ControlWidth 50 the result is 240 - (LRMargin +
				/// 50).
				/// </summary>
				public int PanelTextWidth {
					get { return (PanelRectangle.Width - PanelTextLeft - (ControlWidth.Equals(0) ? 0 : (Resolution.LRMargin + ControlWidth))); }
				}
				public int PrimaryTextTop {
					get { return PanelRectangle.Y; }
				}
				/// <summary>
				/// Secondary text sits directly under the primary band, so it moves down as
				/// PrimaryTextHeight grows; with Y 100 and PrimaryTextHeight 30 it starts at 130.
				/// </summary>
				public int SecondaryTextTop {
					get { return (PanelRectangle.Y + PrimaryTextHeight); }
				}
				/// <summary>
				/// The rest of the panel below the primary band; a panel 60 high with a 30 high
				/// primary band leaves 30. It can go negative if PrimaryTextHeight exceeds the
				/// panel height.
				/// </summary>
				public int SecondaryTextHeight {
					get { return (PanelRectangle.Height - PrimaryTextHeight); }
				}
			}
			#endregion
			#region Calendar Properties and methods
			public sealed class Calendar  {
				/// <summary>
				/// Returns a new font on every read; DayText passes it straight to _drawString,
				/// which disposes it.
				/// </summary>
				public static Font DayFont {
					get { return new Font(SenseFontNames.Medium, SenseFontSizes.Medium_Plus, FontStyle.Regular); }
				}
				#region Draw
				public sealed class Draw {
					/// <summary>
					/// Draws a calendar day number centered both ways. Pressed wins over disabled:
					/// p true gives the pressed color even when e is false.
					/// </summary>
					public static void DayText(Graphics g, string s, Rectangle r, bool e, bool p) {
						Color c = p ? SenseColors.Panel_Large_Pressed : e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Calendar.DayFont, c, StringAlignment.Center, StringAlignment.Center, r);
					}
				}
				#endregion
			}
			#endregion
			#region Control Properties and Methods
			/// <summary>
			/// Fonts and painters for controls that are not panel rows. Every painter here picks a
			/// color from the enabled and pressed flags and passes a fresh font to _drawString.
			/// </summary>
			public sealed class Control {
				public static Font DefaultFont {
					get { return new Font(SenseFontNames.Medium, SenseFontSizes.Medium, FontStyle.Regular); }
				}
				public static Font HeaderFont {
					get { return new Font(SenseFontNames.Header, SenseFontSizes.Header, FontStyle.Regular); }
				}
				public static Font LabelFont {
					get { return new Font(SenseFontNames.Panel_Small, SenseFontSizes.Panel_Small, FontStyle.Regular); }
				}
				public static Font NumericFont {
					get { return new Font(SenseFontNames.FS, SenseFontSizes.Medium_Plus, FontStyle.Bold); }
				}
				public static Font OnOffFont {
					get { return new Font(SenseFontNames.Panel_OnOff, SenseFontSizes.Panel_OnOff, FontStyle.Regular); }
				}
				#region Draw
				public sealed class Draw {
					/// <summary>
					/// Centers the caption in the whole rectangle; the color order is pressed, then
					/// enabled, then disabled.
					/// </summary>
					public static void ButtonText(Graphics g, string s, Rectangle r, bool e, bool p) {
						Color c = p ? SenseColors.Panel_Large_Pressed : e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Control.DefaultFont, c, StringAlignment.Center, StringAlignment.Center, r);
					}
					/// <summary>
					/// r is a copy, so shrinking it by LRMargin on both sides only affects this
					/// call; text is left aligned and vertically centered inside the narrowed box.
					/// </summary>
					public static void ComboText(Graphics g, string s, Rectangle r, bool e, bool p) {
						r.Inflate(-Resolution.LRMargin, 0);
						Color color = p ? SenseColors.Panel_Large_Pressed : e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Control.DefaultFont, color, StringAlignment.Near, StringAlignment.Center, r);
					}
					/// <summary>
					/// Unlike ComboText, this takes no enabled flag and uses the panel primary font
					/// rather than the control default font.
					/// </summary>
					public static void ComboDropdownText(Graphics g, string s, Rectangle r, bool p) {
						r.Inflate(-Resolution.LRMargin, 0);
						Color color = p ? SenseColors.Panel_Large_Pressed : SenseColors.Panel_Large;
						_drawString(g, s, SenseAPIs.SenseFont.Panel.PrimaryFont, color, StringAlignment.Near, StringAlignment.Center, r);
					}
					/// <summary>
					/// Left aligned and vertically centered, in the dark color when enabled and the
					/// disabled color otherwise.
					/// </summary>
					public static void DefaultText(Graphics g, string s, Rectangle r, bool e) {
						Color c = e ? SenseColors.Dark : SenseColors.Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Control.DefaultFont, c, StringAlignment.Near, StringAlignment.Center, r);
					}
					/// <summary>
					/// Both alignments are Near, so multi-line text starts at the top-left corner
					/// and wraps downward within r.
					/// </summary>
					public static void MultilinedText(Graphics g, string s, Rectangle r, bool e) {
						Color c = e ? SenseColors.Dark : SenseColors.Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Control.DefaultFont, c, StringAlignment.Near, StringAlignment.Near, r);
					}
					/// <summary>
					/// NoWrap keeps the header on a single line; text wider than r is clipped
					/// rather than wrapped onto a second line.
					/// </summary>
					public static void HeaderText(Graphics g, string s, Rectangle r) {
						Color c = SenseColors.Header;
						_drawString(g, s, SenseAPIs.SenseFont.Control.HeaderFont, c, StringAlignment.Center, StringAlignment.Center, StringFormatFlags.NoWrap, r);
					}
					/// <summary>
					/// Uses the six-argument _drawString, which computes how many lines the text
					/// will wrap to and centers that block vertically by hand. Each
					/// HorizontalAlignment value maps to the matching StringAlignment.
					/// </summary>
					public static void LabelText(Graphics g, string s, Rectangle r, HorizontalAlignment ta, bool e) {
						Color c = e ? SenseColors.Dark : SenseColors.Disabled;
						switch (ta) {
							case HorizontalAlignment.Left:
							_drawString(g, s, SenseAPIs.SenseFont.Control.DefaultFont, c, StringAlignment.Near,	r);
							break;

							case HorizontalAlignment.Center:
							_drawString(g, s, SenseAPIs.SenseFont.Control.DefaultFont, c, StringAlignment.Center,	r);
							break;

							case HorizontalAlignment.Right:
							_drawString(g, s, SenseAPIs.SenseFont.Control.DefaultFont, c, StringAlignment.Far,		r);
							break;
						}
					}
					/// <summary>
					/// The rectangle is narrowed by 9 px per side on VGA and 4 px on QVGA, so the
					/// left-aligned digits keep clear of the frame drawn by the numeric image.
					/// </summary>
					public static void NumericText(Graphics g, string s, Rectangle r, bool e) {
						r.Inflate(-(Resolution.ScreenIsVGA ? 9 : 4), 0);
						Color c = e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Control.NumericFont, c, StringAlignment.Near, StringAlignment.Center, StringFormatFlags.NoWrap, r);
					}
					/// <summary>
					/// Delegates to the panel painter so controls and panel rows draw identical ON
					/// and OFF labels.
					/// </summary>
					public static void OnOffText(Graphics g, Rectangle r, bool e, bool p) {
						SenseAPIs.SenseFont.Panel.Draw.OnOffText(g, r, e, p);
					}
					#region Designer
					public sealed class Designer {
						/// <summary>
						/// Designer variant with fixed pixel offsets and no pressed state. The OFF
						/// label is drawn at the near edge and ON at the far edge of the same
						/// rectangle, both from the localized resources.
						/// </summary>
						public static void OnOffText(Graphics g, Rectangle r, bool e) {
							r.Inflate(-3, 0);
							// Moving Y keeps the height, so the text box now starts 14 px above
							// the old bottom edge and the labels sit near the base of the switch
							// image.
							r.Y = r.Bottom - 14;
							Color c = e ? SenseColors.Panel_OnOff : SenseColors.Panel_OnOff_Disabled;
							_drawString(g, BribeRia.SenseSDK.Localization.ResourceManager.Instance.GetString("OFF"), SenseAPIs.SenseFont.Control.OnOffFont, c, StringAlignment.Near,	StringAlignment.Near, r);
							_drawString(g, BribeRia.SenseSDK.Localization.ResourceManager.Instance.GetString("ON"), SenseAPIs.SenseFont.Control.OnOffFont, c, StringAlignment.Far,	StringAlignment.Near, r);
						}
					} 
					#endregion
				}
				#endregion
			}
			#endregion
			#region FSControl Properties and Methods
			/// <summary>
			/// Fonts and painters for the full-screen numeric and time editors. NumericFont and
			/// TimeFont are built identically, both bold at the FS size.
			/// </summary>
			public sealed class FSControl {
				public static Font NumericFont {
					get { return new Font(SenseFontNames.FS, SenseFontSizes.FS, FontStyle.Bold); }
				}
				public static Font TimeFont {
					get { return new Font(SenseFontNames.FS, SenseFontSizes.FS, FontStyle.Bold); }
				}
				public static Font TimeColonFont {
					get { return new Font(SenseFontNames.Panel_Large, SenseFontSizes.XLarge, FontStyle.Regular); }
				}
				public static Font TimeAmPmFont {
					get { return new Font(SenseFontNames.Panel_Large, SenseFontSizes.FS_Medium, FontStyle.Regular); }
				}
				#region Draw
				public sealed class Draw {
					/// <summary>
					/// Same layout as the control numeric text but with a wider inset, 17 px per
					/// side on VGA and 8 px on QVGA, to match the larger full-screen frame.
					/// </summary>
					public static void NumericText(Graphics g, string s, Rectangle r, bool e) {
						r.Inflate(-(Resolution.ScreenIsVGA ? 17 : 8), 0);
						Color c = e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.FSControl.NumericFont, c, StringAlignment.Near,	StringAlignment.Center, StringFormatFlags.NoWrap, r);
					}
					/// <summary>
					/// Paints hours, minutes, the colon and, unless t is set, the AM and PM
					/// designators at fixed x positions. d selects a compact layout, and v is true
					/// only on VGA when d is false, which doubles most offsets. The colon is
					/// positioned relative to the minutes, so the order of the x updates below
					/// matters.
					/// </summary>
					public static void TimeText(Graphics g, bool d, string h, string m, Time.TimeOfDay a, Rectangle r, bool e, bool t) {
						bool v = (Resolution.ScreenIsVGA & !d);
						Color c = e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						// Starting x for the hours: 18 on VGA, 2 in the d layout, 9 otherwise; the
						// other rectangle values come from r.
						Rectangle rt = r; rt.X = v ? 18 : d ? 2 : 9;
						_drawString(g, h, SenseAPIs.SenseFont.FSControl.TimeFont, c, StringAlignment.Near,	StringAlignment.Center, StringFormatFlags.NoWrap, rt);
						// Minutes are placed 174 px (VGA) or 87 px right of the hours. On QVGA
						// without d: 9 + 87 = 96.
						rt.X = rt.X + (v ? 174 : 87);
						_drawString(g, m, SenseAPIs.SenseFont.FSControl.TimeFont, c, StringAlignment.Near,	StringAlignment.Center, StringFormatFlags.NoWrap, rt);
						// Steps back from the minutes to a narrow colon box: QVGA without d gives
						// 96 - 9 = 87 with width 7, with d gives 89 - 2 = 87, and VGA gives 192 -
						// 19 = 173 with width 15.
						rt.X = rt.X + (v ? -19 : d ? -2 : -9);
						rt.Width = v ? 15 : 7;
						_drawString(g, ":", SenseAPIs.SenseFont.FSControl.TimeColonFont, c, StringAlignment.Center,	StringAlignment.Center, StringFormatFlags.NoWrap, rt);
						// The designators are drawn only when t is false. The active one takes the
						// pressed color so it stands out from the other.
						if (!t) {
							c = (a.Equals(Time.TimeOfDay.AM)) ? SenseColors.Panel_Large_Pressed : SenseColors.Panel_Large;
							// Fixed designator box: x 181 and width 34 on QVGA, doubled on VGA; AM
							// sits at y 20 and PM at y 42 below it.
							rt.X = v ? 362 : 181; rt.Width = v ? 68 : 34; rt.Y = v ? 40 : 20; rt.Height = v ? 45 : 22;
							_drawString(g, DateTimeFormatInfo.CurrentInfo.AMDesignator, SenseAPIs.SenseFont.FSControl.TimeAmPmFont, c, StringAlignment.Center,
								StringAlignment.Center, StringFormatFlags.NoWrap, rt);
							c = (a.Equals(Time.TimeOfDay.PM)) ? SenseColors.Panel_Large_Pressed : SenseColors.Panel_Large;
							rt.Y = v ? 84 : 42;
							_drawString(g, DateTimeFormatInfo.CurrentInfo.PMDesignator, SenseAPIs.SenseFont.FSControl.TimeAmPmFont, c, StringAlignment.Center,
								StringAlignment.Center, StringFormatFlags.NoWrap, rt);
						}
					}
				}
				#endregion
			}
			#endregion
			#region MessageBox Properties and Methods
			/// <summary>
			/// Font and painters for the message box; both are stateless and take the target
			/// rectangle from the dialog.
			/// </summary>
			public sealed class MessageBox {
				public static Font ButtonFont {
					get { return new Font(SenseFontNames.Medium, SenseFontSizes.Medium_Plus, FontStyle.Regular); }
				}
				#region Draw
				public sealed class Draw {
					public static void ButtonText(Graphics g, string s, Rectangle r, bool e, bool p) {
						Color c = p ? SenseColors.Panel_Large_Pressed : e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.MessageBox.ButtonFont, c, StringAlignment.Center, StringAlignment.Center, r);
					}
					/// <summary>
					/// Reuses the control header font but in the divider color, on one line with no
					/// wrapping.
					/// </summary>
					public static void CaptionText(Graphics g, string s, Rectangle r) {
						Color c = SenseColors.Divider;
						_drawString(g, s, SenseAPIs.SenseFont.Control.HeaderFont, c, StringAlignment.Center, StringAlignment.Center, StringFormatFlags.NoWrap, r);
					}
				}
				#endregion
			}
			#endregion
			#region Panel Properties and Methods
			/// <summary>
			/// Fonts and painters for list and settings panel rows. Like the other groups, each
			/// property returns a new Font that the painters dispose after drawing.
			/// </summary>
			public sealed class Panel {
				public static Font	DividerFont {
					get { return new Font(SenseFontNames.Header, SenseFontSizes.Divider, FontStyle.Regular); }
				}
				public static Font MenuFont {
					get { return new Font(SenseFontNames.Panel_Large, SenseFontSizes.Panel_Menu, FontStyle.Regular); }
				}
				public static Font	PrimaryFont {
					get { return new Font(SenseFontNames.Panel_Large, SenseFontSizes.Panel_Large,	FontStyle.Regular); }
				}
				public static Font	ScrollFont {
					get { return new Font(SenseFontNames.Panel_Large, SenseFontSizes.Large_Plus, FontStyle.Bold); }
				}
				public static Font ScrollFontLarge {
					get { return new Font(SenseFontNames.Panel_Large, SenseFontSizes.XXLarge, FontStyle.Regular); }
				}
				public static Font	SecondaryFont {
					get { return new Font(SenseFontNames.Panel_Small, SenseFontSizes.Panel_Small, FontStyle.Regular); }
				}
				#region Draw
				public sealed class Draw {
					/// <summary>
					/// Same output as Control.Draw.ComboText: LRMargin inset, left aligned,
					/// vertically centered, colored by pressed, then enabled, then disabled.
					/// </summary>
					public static void ComboText(Graphics g, string s, Rectangle r, bool e, bool p) {
						r.Inflate(-Resolution.LRMargin, 0);
						Color color = p ? SenseColors.Panel_Large_Pressed : e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Control.DefaultFont, color, StringAlignment.Near, StringAlignment.Center, r);
					}
					/// <summary>
					/// Inset by LRMargin on both sides and drawn on one line in the divider color;
					/// long divider titles are clipped.
					/// </summary>
					public static void DividerText(Graphics g, string s, Rectangle r) {
						r.Inflate(-Resolution.LRMargin, 0);
						_drawString(g, s, SenseAPIs.SenseFont.Panel.DividerFont, SenseColors.Divider, StringAlignment.Near, StringAlignment.Center, StringFormatFlags.NoWrap, r);
					}
					/// <summary>
					/// Shrinks the box by LRMargin on every side; sa sets the vertical placement
					/// while the horizontal alignment stays Near.
					/// </summary>
					public static void LabelText(Graphics g, string s, StringAlignment sa, Rectangle r, bool e) {
						r.Inflate(-Resolution.LRMargin, -Resolution.LRMargin);
						Color c = e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Control.LabelFont, c, StringAlignment.Near,	sa, StringFormatFlags.NoWrap, r);
					}
					public static void NumericText(Graphics g, string s, Rectangle r, bool e) {
						r.Inflate(-(Resolution.ScreenIsVGA ? 9 : 3), 0);
						Color c = e ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
						_drawString(g, s, SenseAPIs.SenseFont.Control.NumericFont, c, StringAlignment.Near,	StringAlignment.Center, StringFormatFlags.NoWrap, r);
					}
					/// <summary>
					/// The label band starts 26 px (VGA) or 12 px above the bottom of r, so the OFF
					/// and ON labels sit at the left and right ends of the lower strip of the
					/// switch.
					/// </summary>
					public static void OnOffText(Graphics g, Rectangle r, bool e, bool p) {
						r.Inflate(-Resolution.LRMargin, 0);
						r.Y = r.Bottom - ((Resolution.ScreenIsVGA) ? 26 : 12);
						Color c = p ? SenseColors.Panel_OnOff_Pressed : e ? SenseColors.Panel_OnOff : SenseColors.Panel_OnOff_Disabled;
						_drawString(g, BribeRia.SenseSDK.Localization.ResourceManager.Instance.GetString("OFF"), SenseAPIs.SenseFont.Control.OnOffFont, c, StringAlignment.Near,	StringAlignment.Near, r);
						_drawString(g, BribeRia.SenseSDK.Localization.ResourceManager.Instance.GetString("ON"), SenseAPIs.SenseFont.Control.OnOffFont, c, StringAlignment.Far,	StringAlignment.Near, r);
					}
					/// <summary>
					/// Draws a menu row's primary and secondary text from a PanelTextLayout. First
					/// it sizes the primary band from PrimaryTextLineHeight, then it lays out each
					/// line from its alignment setting. Secondary text always fills whatever is
					/// left below the primary band. It matches PanelText except for the menu font
					/// and the doubled horizontal inset on the primary line.
					/// </summary>
					public static void MenuText(Graphics g, SenseAPIs.SenseFont.PanelTextLayout ptl) {
						Color c = Color.Empty;
						Rectangle r = Rectangle.Empty;
						if (ptl.HasPrimaryText) {
							c = ptl.Pressed ? SenseColors.Panel_Large_Pressed : ptl.Enabled ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
							// Any value not listed leaves PrimaryTextHeight as the caller set it.
							switch (ptl.PrimaryTextLineHeight) {
								case SenseAPIs.SenseFont.PanelTextLineHeight.Default:
								// With both lines present, a panel 60 high gets a 30 high primary
								// band; with primary text only, the band takes all 60.
								ptl.PrimaryTextHeight = ptl.HasSecondaryText ? ptl.PanelRectangle.Height / 2 : ptl.PanelRectangle.Height;
								break;

								case SenseAPIs.SenseFont.PanelTextLineHeight.SingleLine:
								// The measured font is disposed by the using block. Padding is 2
								// px above and below on QVGA (total 4) and 4 px each on VGA (total
								// 8), so text measuring 18.6 high on QVGA gives (int)(18.6 + 4) =
								// 22.
								using (Font font = SenseAPIs.SenseFont.Panel.MenuFont) {
									ptl.PrimaryTextHeight = (int)(g.MeasureString(ptl.PrimaryText, font).Height + (((Resolution.ScreenIsVGA) ? 4 : 2) * 2));
								}
								break;

								case SenseAPIs.SenseFont.PanelTextLineHeight.HalfPanelHeight:
								ptl.PrimaryTextHeight = ptl.PanelRectangle.Height / 2;
								break;

								case SenseAPIs.SenseFont.PanelTextLineHeight.All:
								ptl.PrimaryTextHeight = ptl.PanelRectangle.Height;
								break;

								default:
								break;
							}
							// Every case builds the same band from the layout properties and
							// differs only in insets and in which _drawString overload places the
							// text vertically.
							switch (ptl.PrimaryTextVerticalAlignment) {
								case SenseAPIs.SenseFont.PanelTextAlignment.Default:
								r = new Rectangle(ptl.PanelTextLeft, ptl.PrimaryTextTop, ptl.PanelTextWidth, ptl.PrimaryTextHeight);
								// Default adds no vertical inset. The line is drawn at the bottom
								// of its band when secondary text follows, so the two lines sit
								// together; otherwise it is centered.
								r.Inflate(-(Resolution.LRMargin * 2), 0);
								_drawString(g, ptl.PrimaryText, SenseAPIs.SenseFont.Panel.MenuFont, c, StringAlignment.Near, (ptl.HasSecondaryText ? StringAlignment.Far : StringAlignment.Center), r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Top:
								r = new Rectangle(ptl.PanelTextLeft, ptl.PrimaryTextTop, ptl.PanelTextWidth, ptl.PrimaryTextHeight);
								// Forced alignments also trim 2 px (QVGA) or 4 px (VGA) from the
								// top and bottom of the band.
								r.Inflate(-(Resolution.LRMargin * 2), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.PrimaryText, SenseAPIs.SenseFont.Panel.MenuFont, c, StringAlignment.Near,	StringAlignment.Near, r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Middle:
								r = new Rectangle(ptl.PanelTextLeft, ptl.PrimaryTextTop, ptl.PanelTextWidth, ptl.PrimaryTextHeight);
								r.Inflate(-(Resolution.LRMargin * 2), -((Resolution.ScreenIsVGA) ? 4 : 2));
								// Middle uses the line-counting overload, which centers the
								// wrapped text block itself instead of relying on StringFormat
								// line alignment.
								_drawString(g, ptl.PrimaryText, SenseAPIs.SenseFont.Panel.MenuFont, c, StringAlignment.Near, r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Bottom:
								r = new Rectangle(ptl.PanelTextLeft, ptl.PrimaryTextTop, ptl.PanelTextWidth, ptl.PrimaryTextHeight);
								r.Inflate(-(Resolution.LRMargin * 2), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.PrimaryText, SenseAPIs.SenseFont.Panel.MenuFont, c, StringAlignment.Near,	StringAlignment.Far, r);
								break;

								default:
								break;
							}
						}
						// Secondary text uses the small-panel colors, again with pressed taking
						// priority over disabled.
						if (ptl.HasSecondaryText) {
							c = ptl.Pressed ? SenseColors.Panel_Small_Pressed : ptl.Enabled ? SenseColors.Panel_Small : SenseColors.Panel_Small_Disabled;
							switch (ptl.SecondaryTextVerticalAlignment) {
								case SenseAPIs.SenseFont.PanelTextAlignment.Default:
								r = new Rectangle(ptl.PanelTextLeft, ptl.SecondaryTextTop, ptl.PanelTextWidth, ptl.SecondaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								// By default the secondary line hugs the top of its band when a
								// primary line sits above it, and is centered in the whole panel
								// when it stands alone.
								_drawString(g, ptl.SecondaryText, SenseAPIs.SenseFont.Panel.SecondaryFont, c, StringAlignment.Near, (ptl.HasPrimaryText ? StringAlignment.Near : StringAlignment.Center), r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Top:
								r = new Rectangle(ptl.PanelTextLeft, ptl.SecondaryTextTop, ptl.PanelTextWidth, ptl.SecondaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.SecondaryText, SenseAPIs.SenseFont.Panel.SecondaryFont, c, StringAlignment.Near, StringAlignment.Near, r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Middle:
								r = new Rectangle(ptl.PanelTextLeft, ptl.SecondaryTextTop, ptl.PanelTextWidth, ptl.SecondaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.SecondaryText, SenseAPIs.SenseFont.Panel.SecondaryFont, c, StringAlignment.Near,	r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Bottom:
								r = new Rectangle(ptl.PanelTextLeft, ptl.SecondaryTextTop, ptl.PanelTextWidth, ptl.SecondaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.SecondaryText, SenseAPIs.SenseFont.Panel.SecondaryFont, c, StringAlignment.Near, StringAlignment.Far, r);
								break;

								default:
								break;
							}
						}
					}
					/// <summary>
					/// Same two-pass layout as MenuText but with PrimaryFont, and with a single
					/// LRMargin inset on the primary line. Changing one method without the other
					/// makes panel rows and menu rows lay out differently.
					/// </summary>
					public static void PanelText(Graphics g, SenseAPIs.SenseFont.PanelTextLayout ptl) {
						Color c = Color.Empty;
						Rectangle r = Rectangle.Empty;
						if (ptl.HasPrimaryText) {
							c = ptl.Pressed ? SenseColors.Panel_Large_Pressed : ptl.Enabled ? SenseColors.Panel_Large : SenseColors.Panel_Large_Disabled;
							switch (ptl.PrimaryTextLineHeight) {
								case SenseAPIs.SenseFont.PanelTextLineHeight.Default:
								ptl.PrimaryTextHeight = ptl.HasSecondaryText ? ptl.PanelRectangle.Height / 2 : ptl.PanelRectangle.Height;
								break;

								case SenseAPIs.SenseFont.PanelTextLineHeight.SingleLine:
								using (Font font = SenseAPIs.SenseFont.Panel.PrimaryFont) {
									ptl.PrimaryTextHeight = (int)(g.MeasureString(ptl.PrimaryText, font).Height + ((Resolution.ScreenIsVGA ? 4 : 2) * 2));
								}
								break;

								case SenseAPIs.SenseFont.PanelTextLineHeight.HalfPanelHeight:
								ptl.PrimaryTextHeight = ptl.PanelRectangle.Height / 2;
								break;

								case SenseAPIs.SenseFont.PanelTextLineHeight.All:
								ptl.PrimaryTextHeight = ptl.PanelRectangle.Height;
								break;

								default:
								break;
							}
							switch (ptl.PrimaryTextVerticalAlignment) {
								case SenseAPIs.SenseFont.PanelTextAlignment.Default:
								r = new Rectangle(ptl.PanelTextLeft, ptl.PrimaryTextTop, ptl.PanelTextWidth, ptl.PrimaryTextHeight);
								r.Inflate(-Resolution.LRMargin, 0);
								_drawString(g, ptl.PrimaryText, SenseAPIs.SenseFont.Panel.PrimaryFont, c, StringAlignment.Near, (ptl.HasSecondaryText ? StringAlignment.Far : StringAlignment.Center), r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Top:
								r = new Rectangle(ptl.PanelTextLeft, ptl.PrimaryTextTop, ptl.PanelTextWidth, ptl.PrimaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.PrimaryText, SenseAPIs.SenseFont.Panel.PrimaryFont, c, StringAlignment.Near,	StringAlignment.Near, r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Middle:
								r = new Rectangle(ptl.PanelTextLeft, ptl.PrimaryTextTop, ptl.PanelTextWidth, ptl.PrimaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.PrimaryText, SenseAPIs.SenseFont.Panel.PrimaryFont, c, StringAlignment.Near, r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Bottom:
								r = new Rectangle(ptl.PanelTextLeft, ptl.PrimaryTextTop, ptl.PanelTextWidth, ptl.PrimaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.PrimaryText, SenseAPIs.SenseFont.Panel.PrimaryFont, c, StringAlignment.Near,	StringAlignment.Far, r);
								break;

								default:
								break;
							}
						}
						if (ptl.HasSecondaryText) {
							c = ptl.Pressed ? SenseColors.Panel_Small_Pressed : ptl.Enabled ? SenseColors.Panel_Small : SenseColors.Panel_Small_Disabled;
							switch (ptl.SecondaryTextVerticalAlignment) {
								case SenseAPIs.SenseFont.PanelTextAlignment.Default:
								r = new Rectangle(ptl.PanelTextLeft, ptl.SecondaryTextTop, ptl.PanelTextWidth, ptl.SecondaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.SecondaryText, SenseAPIs.SenseFont.Panel.SecondaryFont, c, StringAlignment.Near, (ptl.HasPrimaryText ? StringAlignment.Near : StringAlignment.Center), r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Top:
								r = new Rectangle(ptl.PanelTextLeft, ptl.SecondaryTextTop, ptl.PanelTextWidth, ptl.SecondaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.SecondaryText, SenseAPIs.SenseFont.Panel.SecondaryFont, c, StringAlignment.Near,	StringAlignment.Near, r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Middle:
								r = new Rectangle(ptl.PanelTextLeft, ptl.SecondaryTextTop, ptl.PanelTextWidth, ptl.SecondaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.SecondaryText, SenseAPIs.SenseFont.Panel.SecondaryFont, c, StringAlignment.Near, r);
								break;

								case SenseAPIs.SenseFont.PanelTextAlignment.Bottom:
								r = new Rectangle(ptl.PanelTextLeft, ptl.SecondaryTextTop, ptl.PanelTextWidth, ptl.SecondaryTextHeight);
								r.Inflate(-(Resolution.LRMargin), -((Resolution.ScreenIsVGA) ? 4 : 2));
								_drawString(g, ptl.SecondaryText, SenseAPIs.SenseFont.Panel.SecondaryFont, c, StringAlignment.Near,	StringAlignment.Far, r);
								break;

								default:
								break;
							}
						}
					}
					/// <summary>
					/// l selects the large regular scroll font; otherwise the bold scroll font is
					/// used. The text is centered both ways.
					/// </summary>
					public static void ScrollText(Graphics g, string s, Rectangle r, bool l) {
						Color c = SenseColors.MediumDark;
						_drawString(g, s, l ? SenseAPIs.SenseFont.Panel.ScrollFontLarge : SenseAPIs.SenseFont.Panel.ScrollFont, c, StringAlignment.Center, StringAlignment.Center, r);
					}
					/// <summary>
					/// Draws at an explicit point with no layout box, so the text is neither
					/// clipped nor wrapped. The named font family is requested directly rather than
					/// through SenseFontNames.
					/// </summary>
					public static void TimeDesignator(Graphics g, string s, int x, int y) {
						using (Font f = new Font("Arial Narrow", SenseFontSizes.XXSmall, FontStyle.Regular)) {
							using (Brush b = new SolidBrush(SenseColors.Dark)) {
								g.DrawString(s, f, b, x, y);
							}
						}
					}
				}
				#endregion
			}
			#endregion
			#region Helper and Utility Methods
			#region Measure
			/// <summary>
			/// Measures and then disposes f, so the caller must pass a font it does not keep, such
			/// as one of the font properties above.
			/// </summary>
			public static SizeF MeasureString(Graphics g, string s, Font f) {
				SizeF ret = g.MeasureString(s, f);
				f.Dispose(); f = null;
				return ret;
			}
			#endregion
			#region Draw
			/// <summary>
			/// Core painter: v sets horizontal and l vertical alignment inside r, with default
			/// wrapping. f is disposed at the end, so a font passed here must not be used again.
			/// </summary>
			private static void _drawString(Graphics g, string s, Font f, Color c, StringAlignment v, StringAlignment l, Rectangle r) {
				using (Brush brush = new SolidBrush(c)) {
					using (StringFormat sf = new StringFormat()) {
						sf.Alignment = v;
						sf.LineAlignment = l;
						g.DrawString(s, f, brush, r, sf);
					}
				}
				f.Dispose(); f = null;
			}
			/// <summary>
			/// Same as above with explicit StringFormatFlags, used for NoWrap text.
			/// </summary>
			private static void _drawString(Graphics g, string s, Font f, Color c, StringAlignment v, StringAlignment l, StringFormatFlags z, Rectangle r) {
				using (Brush brush = new SolidBrush(c)) {
					using (StringFormat sf = new StringFormat()) {
						sf.Alignment = v;
						sf.LineAlignment = l;
						sf.FormatFlags = z;
						g.DrawString(s, f, brush, r, sf);
					}
				}
				f.Dispose(); f = null;
			}
			/// <summary>
			/// Centers wrapped text vertically by estimate rather than through StringFormat. It
			/// measures the text on one line, works out how many lines of width r.Width it needs,
			/// and moves the box down by half the unused height.
			/// </summary>
			private static void _drawString(Graphics g, string s, Font f, Color c, StringAlignment sa, Rectangle r) {
				using (Brush brush = new SolidBrush(c)) {
					using (StringFormat sf = new StringFormat()) {
						sf.Alignment = sa;
						SizeF size = g.MeasureString(s, f);
						// Line count estimate: text 250 px wide in a box 100 wide gives ceil(251 /
						// 100) = 3. The extra pixel pushes an exact fit, 100 px, over to a second
						// line.
						int lines = (int)Math.Ceiling(((size.Width + 1) / r.Width));
						int yOffset = (int)((r.Height - (lines * size.Height)) / 2);
						// When the text needs more height than r has, the offset becomes zero and
						// the text starts at the top instead of rising above r.
						yOffset = yOffset < 0 ? 0 : yOffset;
						// The box is shrunk by one pixel in width and height and by the offset top
						// and bottom; with offset 10 and height 80 the final box is 59 high
						// starting 10 px down.
						g.DrawString(s, f, brush, new Rectangle(r.X, r.Y + yOffset, r.Width - 1, r.Height - 1 - (2 * yOffset)), sf);
					}
				}
				f.Dispose(); f = null;
			}
			#endregion 
			#endregion
		}

		#endregion

		#region SenseImage Class

		public sealed class SenseImage {
			/// <summary>
			/// Loads a named bitmap from the VGA or QVGA resource set, picked by screen resolution.
			/// Any exception is reported in a message box and null is returned, so callers that
			/// wrap the result in using or draw it get a null.
			/// </summary>
			public static Image GetImageFromResource(string resource) {
				try {
					if (Resolution.ScreenIsVGA) {
						// The VGA branch returns from inside its using block, so the QVGA loader
						// below only runs on QVGA screens.
						using (Stream st = ResourceFactory.GetVGAImaging().GetImageFromResource(
							resource))
							return new Bitmap(st);
					}
					using (Stream st = ResourceFactory.GetQVGAImaging().GetImageFromResource(
						resource))
						return new Bitmap(st);
				}
				catch (Exception e) {
					MessageBox.Show("Error loading image resource! [" + e.Message + "]");
				}
				return null;
			}
			/// <summary>
			/// Loads a resource as a native imaging IImage instead of a Bitmap, for the
			/// alpha-capable drawing calls. On failure the error is shown and null is returned. A
			/// non-null result must be freed with ReleaseIImage.
			/// </summary>
			[CLSCompliant(false)]
			public static MS.IImage GetIImageFromResource(string resource) {
				MS.IImage iimg = null;
				try {
					if (Resolution.ScreenIsVGA) {
						// ms.Length, not the array length, is passed as the size because GetBuffer
						// can return an array larger than the data written to the stream.
						using (MemoryStream ms = ResourceFactory.GetVGAImaging().GetIImageFromResource(
							resource))
							MS.ImagingFactory.GetImaging().CreateImageFromBuffer(ms.GetBuffer(),
								(uint)ms.Length, MS.BufferDisposalFlag.BufferDisposalFlagNone, out iimg);
					}
					else {
						using (MemoryStream ms = ResourceFactory.GetQVGAImaging().GetIImageFromResource(
							resource))
							MS.ImagingFactory.GetImaging().CreateImageFromBuffer(ms.GetBuffer(),
								(uint)ms.Length, MS.BufferDisposalFlag.BufferDisposalFlagNone, out iimg);
					}
				}
				catch (Exception e) {
					MessageBox.Show("Error loading image resource! [" + e.Message + "]");
				}
				return iimg;
			}
			/// <summary>
			/// Creates a native image from a file path; the same error handling applies, and the
			/// caller owns the returned image and frees it with ReleaseIImage.
			/// </summary>
			[CLSCompliant(false)]
			public static MS.IImage LoadIImageFromFile(string file) {
				MS.IImage ret = null;
				try {
					MS.ImagingFactory.GetImaging().CreateImageFromFile(file, out ret);
				}
				catch (Exception e) {
					MessageBox.Show("Error loading image file! [" + e.Message + "]");
				}
				return ret;
			}
			/// <summary>
			/// Reads the pixel size from the image header. A null image, or a failure while
			/// reading, gives Size.Empty, so callers then compute placements as if the image were 0
			/// by 0.
			/// </summary>
			[CLSCompliant(false)]
			public static System.Drawing.Size GetIImageSize(MS.IImage iimg) {
				try {
					if (iimg != null) {
						MS.ImageInfo imageInfo = new MS.ImageInfo();
						iimg.GetImageInfo(out imageInfo);
						return new Size((int)imageInfo.Width, (int)imageInfo.Height);
					}
				}
				catch (Exception e) {
					MessageBox.Show("Error getting image information! [" + e.Message + "]");
				}
				return System.Drawing.Size.Empty;
			}
			/// <summary>
			/// FinalReleaseComObject drops every runtime reference to the COM object at once, so
			/// the image must not be used afterward by this or any other holder. Null is ignored.
			/// </summary>
			[CLSCompliant(false)]
			public static void ReleaseIImage(MS.IImage iimg) {
				try {
					if (iimg != null) Marshal.FinalReleaseComObject(iimg);
				}
				catch (Exception e) {
					MessageBox.Show("Error releasing image memory! [" + e.Message + "]");
				}
			}
			/// <summary>
			/// Skips drawing when either the Graphics or the image is null, and reports drawing
			/// errors in a message box instead of throwing.
			/// </summary>
			public static void DrawTransparentImage(Graphics g, Image i, Rectangle r) {
				try {
					if (g != null && i != null)
						MS.GraphicsExtension.DrawImageTransparent(g, i, r);
				}
				catch (Exception e) {
					MessageBox.Show("Error drawing image! [" + e.Message + "]");
				}
			}
			#region Control Methods
			/// <summary>
			/// Skinned painters for standalone controls. Many borrow the device context with GetHdc
			/// and draw through IImage.Draw; the rectangle passed there holds left, top, right and
			/// bottom edges rather than a size, so its third and fourth values are edge
			/// coordinates. Each image is released once the device context is handed back.
			/// </summary>
			public sealed class Control {
				#region Draw
				public sealed class Draw {
					/// <summary>
					/// Builds a button from left cap, right cap and stretched middle, choosing one
					/// state suffix for all three: pressed, else disabled, else focused, else none.
					/// r is returned unchanged so callers can chain layout.
					/// </summary>
					public static Rectangle ButtonImage(Graphics g, Rectangle r, bool e, bool p, bool f) {
						IntPtr hdc = g.GetHdc();
						MS.IImage left = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("combo_left{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
						System.Drawing.Size left_size = SenseAPIs.SenseImage.GetIImageSize(left);
						// Right edge = r.X + cap width and bottom = r.Y + cap height, following
						// the edge form Draw expects.
						Rectangle rl = new Rectangle(r.X, r.Y, left_size.Width + r.X, left_size.Height + r.Y);
						left.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage right = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("combo_right{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
						// The right cap is placed against r.Width, so this layout treats r.Width
						// as the right edge of the button; with r.X 0 the two agree.
						rl = new Rectangle(r.Width - left_size.Width, r.Y, r.Width, left_size.Height + r.Y);
						right.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage iimage_center = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("combo_middle{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
						System.Drawing.Size iimage_center_size = SenseAPIs.SenseImage.GetIImageSize(iimage_center);
						rl = new Rectangle(r.X + left_size.Width, r.Y, r.Width - left_size.Width, iimage_center_size.Height + r.Y);
						iimage_center.Draw(hdc, ref rl, IntPtr.Zero);

						// The device context is given back before the images are released, and no
						// Graphics method is called while it is out.
						g.ReleaseHdc(hdc);
						SenseAPIs.SenseImage.ReleaseIImage(left);
						SenseAPIs.SenseImage.ReleaseIImage(right);
						SenseAPIs.SenseImage.ReleaseIImage(iimage_center);

						return r;
					}
					/// <summary>
					/// Checkbox image for enabled or disabled, checked or unchecked, drawn at x 0
					/// and centered vertically in r. It returns the image width so the caller can
					/// start its label after the box.
					/// </summary>
					public static int CheckboxImage(Graphics g, Rectangle r, bool e, bool v) {
						MS.IImage iimage = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("checkbox_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off"));
						System.Drawing.Size size = SenseAPIs.SenseImage.GetIImageSize(iimage);
						// Math.Round rounds halves to even: with r.Height 41 and a 20 px image,
						// 20.5 - 10 = 10.5 becomes 10, while 11.5 would become 12.
						int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)size.Height / 2)));
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimage, new Rectangle(0, y + r.Y, size.Width, size.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimage);
						return size.Width;
					}
					/// <summary>
					/// Paints a combo box, optionally with the top of an open dropdown (d) joined
					/// below it. The left cap's size sets the cap width, the arrow slot and the
					/// middle span. The arrow gets an _up variant while the list is open.
					/// </summary>
					public static Rectangle ComboImage(Graphics g, Rectangle r, bool e, bool f, bool p, bool d) {
						MS.IImage iimage;
						System.Drawing.Size size;
						Rectangle rr;
						IntPtr hdc = g.GetHdc();
						// For an open list, the list's side borders are drawn over the bottom 5 px
						// of r and the strip between them is filled white, so the combo and list
						// read as one shape.
						if (d) {
							iimage = SenseAPIs.SenseImage.GetIImageFromResource("dropdown_left_mid");
							size = SenseAPIs.SenseImage.GetIImageSize(iimage);
							rr = new Rectangle(r.X, r.Bottom - 5, r.X + size.Width, r.Bottom);
							iimage.Draw(hdc, ref rr, IntPtr.Zero);
							SenseAPIs.SenseImage.ReleaseIImage(iimage);

							iimage = SenseAPIs.SenseImage.GetIImageFromResource("dropdown_right_mid");
							size = SenseAPIs.SenseImage.GetIImageSize(iimage);
							rr = new Rectangle(r.Width - size.Width, r.Bottom - 5, r.Width, r.Bottom);
							iimage.Draw(hdc, ref rr, IntPtr.Zero);
							SenseAPIs.SenseImage.ReleaseIImage(iimage);

							// The device context is released before FillRectangle and taken again
							// afterward, because the Graphics cannot draw through its own methods
							// while its HDC is out.
							g.ReleaseHdc(hdc);
							using (Brush b = new SolidBrush(System.Drawing.Color.White)) {
								g.FillRectangle(b, new Rectangle(r.X + size.Width, r.Bottom - 5, r.Width - (size.Width * 2) - r.X, 5));
							}
							hdc = g.GetHdc();
						}

						// size now comes from the combo's left cap, replacing the dropdown size,
						// and is reused for the right cap, the arrow slot and the middle below.
						iimage = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("combo_left{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
						size = SenseAPIs.SenseImage.GetIImageSize(iimage);
						rr = new Rectangle(r.X, r.Y, size.Width + r.X, size.Height + r.Y);
						iimage.Draw(hdc, ref rr, IntPtr.Zero);
						SenseAPIs.SenseImage.ReleaseIImage(iimage);

						iimage = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("combo_right{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
						rr = new Rectangle(r.Width - size.Width, r.Y, r.Width, size.Height + r.Y);
						iimage.Draw(hdc, ref rr, IntPtr.Zero);
						SenseAPIs.SenseImage.ReleaseIImage(iimage);

						iimage = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("combo_arrow{0}{1}", d ? "_up" : "", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
						// The arrow takes a slot one cap width wide directly left of the right
						// cap.
						rr = new Rectangle(r.Width - (size.Width * 2), r.Y, r.Width - size.Width, size.Height + r.Y);
						iimage.Draw(hdc, ref rr, IntPtr.Zero);
						SenseAPIs.SenseImage.ReleaseIImage(iimage);

						MS.IImage iimage_center = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("combo_middle{0}", p ? "_pressed" : !e ? "_disabled" : f ? "_focused" : ""));
						System.Drawing.Size iimage_center_size = SenseAPIs.SenseImage.GetIImageSize(iimage_center);
						// The middle spans from the left cap up to the arrow slot, r.Width - 2 *
						// cap width to the right of its start, using the middle image's own
						// height.
						rr = new Rectangle(r.X + size.Width, r.Y, r.Width - (size.Width * 2), iimage_center_size.Height + r.Y);
						iimage_center.Draw(hdc, ref rr, IntPtr.Zero);
						
						g.ReleaseHdc(hdc);
						SenseAPIs.SenseImage.ReleaseIImage(iimage_center);

						return r;
					}
					/// <summary>
					/// Draws the frame of an open dropdown list: bottom corners, side borders down
					/// to the corners, the bottom edge between them, and finally a white interior.
					/// Coordinates use r.Width and r.Bottom as the right and bottom edges.
					/// </summary>
					public static void ComboDropdownImage(Graphics g, Rectangle r) {
						IntPtr hdc = g.GetHdc();
						MS.IImage left = SenseAPIs.SenseImage.GetIImageFromResource("dropdown_right_bottom");
						System.Drawing.Size left_size = SenseAPIs.SenseImage.GetIImageSize(left);
						Rectangle rl = new Rectangle(r.Width - left_size.Width, r.Bottom - left_size.Height, r.Width, r.Bottom);
						left.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage right = SenseAPIs.SenseImage.GetIImageFromResource("dropdown_left_bottom");
						rl = new Rectangle(r.X, r.Bottom - left_size.Height, left_size.Width + r.X, r.Bottom);
						right.Draw(hdc, ref rl, IntPtr.Zero);

						// Saved from the corner size before left_size is reused: x and w bound the
						// bottom edge horizontally, h is where the corners start, and y is the
						// corner height used for the fill.
						int x, y, w, h;
						x = left_size.Width;
						y = left_size.Height;
						w = r.Width - left_size.Width;
						h = r.Bottom - left_size.Height;

						MS.IImage left_mid = SenseAPIs.SenseImage.GetIImageFromResource("dropdown_left_mid");
						left_size = SenseAPIs.SenseImage.GetIImageSize(left_mid);
						rl = new Rectangle(r.X, r.Y, r.X + left_size.Width, h);
						left_mid.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage right_mid = SenseAPIs.SenseImage.GetIImageFromResource("dropdown_right_mid");
						left_size = SenseAPIs.SenseImage.GetIImageSize(right_mid);
						rl = new Rectangle(r.Width - left_size.Width, r.Y, r.Width, h);
						right_mid.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage iimage_center = SenseAPIs.SenseImage.GetIImageFromResource("dropdown_mid_bottom");
						rl = new Rectangle(x, h, w, r.Bottom);
						iimage_center.Draw(hdc, ref rl, IntPtr.Zero);

						g.ReleaseHdc(hdc);
						SenseAPIs.SenseImage.ReleaseIImage(left);
						SenseAPIs.SenseImage.ReleaseIImage(right);
						SenseAPIs.SenseImage.ReleaseIImage(left_mid);
						SenseAPIs.SenseImage.ReleaseIImage(right_mid);
						SenseAPIs.SenseImage.ReleaseIImage(iimage_center);

						// left_size holds the right side border size at this point, so the white
						// fill is inset by that width on both sides and ends one corner height
						// above the bottom of r.
						using (Brush b = new SolidBrush(System.Drawing.Color.White)) {
							g.FillRectangle(b, new Rectangle(r.X + left_size.Width, 0, r.Width - (left_size.Width * 2), r.Height - y));
						}
					}
					/// <summary>
					/// Draws the header background at a point using a managed Bitmap; a missing
					/// resource gives null and DrawImage then throws.
					/// </summary>
					public static void HeaderImage(Graphics g, int x, int y) {
						using (Image img = SenseAPIs.SenseImage.GetImageFromResource("bg_header"))
							g.DrawImage(img, x, y);
					}
					/// <summary>
					/// Draws the small numeric spinner base over r, then, if an arrow is held,
					/// overlays its pressed image. Up takes priority when both flags are set. The
					/// base image is released before the overlay is loaded, and the last image is
					/// released once at the end.
					/// </summary>
					public static void NumericImage(Graphics g, Rectangle r, bool e, bool u, bool d) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("numeric_up_down_base_small"));
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, r);
						if (u || d) {
							SenseAPIs.SenseImage.ReleaseIImage(iimg);
							iimg = SenseAPIs.SenseImage.GetIImageFromResource(
								string.Format("numeric_up_down_{0}_pressed_small", u ? "up" : d ? "down" : ""));
							System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
							// The pressed overlay starts 23 px (QVGA) or 46 px (VGA) into the base
							// and 2 or 4 px down. The down overlay sits one overlay height lower,
							// under the up half.
							int x = r.X + ((Resolution.ScreenIsVGA) ? 46 : 23);
							int y = r.Y + ((Resolution.ScreenIsVGA) ? 4 : 2) + (d ? sz.Height : 0);
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
								new Rectangle(x, y, sz.Width, sz.Height));
						}
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
					}
					/// <summary>
					/// The pressed image has no on or off variant, so the switch position is not
					/// shown while pressed; otherwise the name ends in _on or _off for v.
					/// </summary>
					public static void OnOffImage(Graphics g, Rectangle r, bool e, bool p, bool v) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("on_off_switch{0}{1}",
							p ? "_pressed" : e ? "_enabled" : "_disabled",
							p ? "" : v ? "_on" : "_off"));
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, r);
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
					}
					/// <summary>
					/// Draws the date picker background at the surface origin in its natural size,
					/// through the alpha helper.
					/// </summary>
					public static void ScrollImage(Graphics g) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("datepicker"));
						System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
							new Rectangle(0, 0, sz.Width, sz.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
					}
					public static void ScrollImageShadow(Graphics g) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("datepicker_shadow"));
						System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
							new Rectangle(0, 0, sz.Width, sz.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
					}
					/// <summary>
					/// Fills rect with the list scroll indicator color; a new brush is made and
					/// disposed on every call.
					/// </summary>
					public static void ScrollIndicator(Graphics g, Rectangle rect) {
						using (Brush b = new SolidBrush(SenseColors.List_Scroll_Indicator)) {
							g.FillRectangle(b, rect);
						}
					}
					/// <summary>
					/// Same layout as CheckboxImage, with radio resources: drawn at x 0, centered
					/// vertically, returning the image width.
					/// </summary>
					public static int RadioImage(Graphics g, Rectangle r, bool e, bool v) {
						MS.IImage iimage = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("radio_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off"));
						System.Drawing.Size size = SenseAPIs.SenseImage.GetIImageSize(iimage);
						int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)size.Height / 2)));
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimage, new Rectangle(0, y + r.Y, size.Width, size.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimage);
						return size.Width;
					}
					/// <summary>
					/// Paints a nine-part input box: four corners, four edges and a white interior,
					/// all sized from the top-left corner image. It returns the point where text
					/// should start inside the box.
					/// </summary>
					public static Point TextboxImage(Graphics g, Rectangle r) {
						// A box that starts anywhere but LRMargin has its right edge at r.X +
						// r.Width; one at LRMargin uses r.Width itself as the right edge.
						bool i = (r.X != Resolution.LRMargin);
						IntPtr hdc = g.GetHdc();
						MS.IImage left_top = SenseAPIs.SenseImage.GetIImageFromResource("inputbox_left_top");
						System.Drawing.Size left_size = SenseAPIs.SenseImage.GetIImageSize(left_top);
						Rectangle rl = new Rectangle(r.X, r.Y, left_size.Width + r.X, left_size.Height + r.Y);
						left_top.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage right_top = SenseAPIs.SenseImage.GetIImageFromResource("inputbox_right_top");
						// The right corners end at that right edge and start one corner width
						// before it.
						rl = new Rectangle((i ? (r.Width + r.X) : r.Width) - left_size.Width, r.Y, i ? (r.Width + r.X) : r.Width, left_size.Height + r.Y);
						right_top.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage right_bottom = SenseAPIs.SenseImage.GetIImageFromResource("inputbox_right_bottom");
						rl = new Rectangle((i ? (r.Width + r.X) : r.Width) - left_size.Width, r.Bottom - left_size.Height, i ? (r.Width + r.X) : r.Width, r.Bottom);
						right_bottom.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage left_bottom = SenseAPIs.SenseImage.GetIImageFromResource("inputbox_left_bottom");
						rl = new Rectangle(r.X, r.Bottom - left_size.Height, left_size.Width + r.X, r.Bottom);
						left_bottom.Draw(hdc, ref rl, IntPtr.Zero);

						// x and y are the inner top-left corner, w the left edge of the right
						// border and h the top of the bottom corners; the edge pieces below span
						// between them.
						int x, y, w, h;
						x = left_size.Width + r.X;
						y = left_size.Height + r.Y;
						w = (i ? (r.Width + r.X) : r.Width) - left_size.Width;
						h = r.Bottom - left_size.Height;
						Rectangle rr = r;
						// The interior is r shrunk by a corner size on each side, then filled
						// white with the HDC released for the same reason as in ComboImage.
						rr.Inflate(-left_size.Width, -left_size.Height);
						g.ReleaseHdc(hdc);
						using (Brush b = new SolidBrush(System.Drawing.Color.White)) {
							g.FillRectangle(b, rr);
						}
						hdc = g.GetHdc();

						MS.IImage left_mid = SenseAPIs.SenseImage.GetIImageFromResource("inputbox_left_mid");
						rl = new Rectangle(r.X, y, x, h);
						left_mid.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage right_mid = SenseAPIs.SenseImage.GetIImageFromResource("inputbox_right_mid");
						rl = new Rectangle(w, y, i ? (r.Width + r.X) : r.Width, h);
						right_mid.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage top_mid = SenseAPIs.SenseImage.GetIImageFromResource("inputbox_mid_top");
						rl = new Rectangle(x, r.Y, w, y);
						top_mid.Draw(hdc, ref rl, IntPtr.Zero);

						MS.IImage bottom_mid = SenseAPIs.SenseImage.GetIImageFromResource("inputbox_mid_bottom");
						// When w is left of x (a box narrower than two corners) the bottom edge is
						// widened to w + x so its right edge does not fall before its left.
						rl = new Rectangle(x, h, w < x ? w + x : w, r.Bottom);
						bottom_mid.Draw(hdc, ref rl, IntPtr.Zero);

						g.ReleaseHdc(hdc);
						SenseAPIs.SenseImage.ReleaseIImage(left_top);
						SenseAPIs.SenseImage.ReleaseIImage(right_top);
						SenseAPIs.SenseImage.ReleaseIImage(right_bottom);
						SenseAPIs.SenseImage.ReleaseIImage(left_bottom);
						SenseAPIs.SenseImage.ReleaseIImage(left_mid);
						SenseAPIs.SenseImage.ReleaseIImage(right_mid);
						SenseAPIs.SenseImage.ReleaseIImage(top_mid);
						SenseAPIs.SenseImage.ReleaseIImage(bottom_mid);

						// Text starts at the inner corner, nudged down 1 px (QVGA) or 3 px (VGA)
						// more.
						return new Point(x, y + ((Resolution.ScreenIsVGA) ? 3 : 1));
					}
					/// <summary>
					/// Draws the trackbar track from left cap, right cap and middle, in enabled or
					/// disabled skins, and then the left cap of the fill. All pieces take their
					/// size from the first left cap. One variable is reused and released after each
					/// piece.
					/// </summary>
					public static void TrackbarImageBase(Graphics g, Rectangle r, bool e) {
						IntPtr hdc = g.GetHdc();
						MS.IImage left = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("trackbar_bg_left{0}", e ? "_enabled" : "_disabled"));
						System.Drawing.Size left_size = SenseAPIs.SenseImage.GetIImageSize(left);
						Rectangle rl = new Rectangle(r.X, r.Y, left_size.Width + r.X, left_size.Height + r.Y);
						left.Draw(hdc, ref rl, IntPtr.Zero);
						SenseAPIs.SenseImage.ReleaseIImage(left);

						left = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("trackbar_bg_right{0}", e ? "_enabled" : "_disabled"));
						rl = new Rectangle(r.Right - left_size.Width, r.Y, r.Right, left_size.Height + r.Y);
						left.Draw(hdc, ref rl, IntPtr.Zero);
						SenseAPIs.SenseImage.ReleaseIImage(left);

						left = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("trackbar_bg_mid{0}", e ? "_enabled" : "_disabled"));
						rl = new Rectangle(r.X + left_size.Width, r.Y, r.Right - left_size.Width, left_size.Height + r.Y);
						left.Draw(hdc, ref rl, IntPtr.Zero);
						SenseAPIs.SenseImage.ReleaseIImage(left);

						// The fill's left cap goes over the track's left cap, so the value bar
						// starts at the track's left end even for a value of zero.
						left = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("trackbar_fill_left{0}", e ? "_enabled" : "_disabled"));
						rl = new Rectangle(r.X, r.Y, left_size.Width + r.X, left_size.Height + r.Y);
						left.Draw(hdc, ref rl, IntPtr.Zero);

						g.ReleaseHdc(hdc);
						SenseAPIs.SenseImage.ReleaseIImage(left);
					}
					/// <summary>
					/// Draws the filled part of the trackbar and its thumb for a value v read as a
					/// percentage. Returns r after the VGA offset, not the thumb rectangle.
					/// </summary>
					public static Rectangle TrackbarImageValue(Graphics g, Rectangle r, bool e, int v) {
						// Fill length before adjustment: with r.Width 200 and v 50, x = 100. It is
						// then pulled back by half the trackbar image height so the thumb centers
						// on the value, and clamped at 0.
						int x = (int)(r.Width * ((float)v / 100));
						x = x - (((Resolution.ScreenIsVGA) ? (int)SenseControls.Trackbar_Image_Height_VGA : (int)SenseControls.Trackbar_Image_Height_QVGA) / 2);
						x = (x < 0) ? 0 : x;
						IntPtr hdc = g.GetHdc();
						MS.IImage mid = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("trackbar_fill_mid{0}", e ? "_enabled" : "_disabled"));
						System.Drawing.Size mid_size = SenseAPIs.SenseImage.GetIImageSize(mid);
						Rectangle rr = new Rectangle(r.X + mid_size.Width, r.Y, r.X + mid_size.Width + x, mid_size.Height + r.Y);
						mid.Draw(hdc, ref rr, IntPtr.Zero);

						MS.IImage button = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("trackbar_button{0}", e ? "_enabled" : "_disabled"));
						// On VGA the thumb is shifted 3 px left; the shift is applied to r, so it
						// also reaches the returned rectangle.
						r.Offset(-((Resolution.ScreenIsVGA) ? 3 : 0), 0);
						System.Drawing.Size button_size = SenseAPIs.SenseImage.GetIImageSize(button);
						// The thumb's left edge sits 5 px before the end of the fill.
						rr = new Rectangle(r.X + x - 5, r.Y, r.X + x - 5 + button_size.Width, button_size.Height + r.Y);
						button.Draw(hdc, ref rr, IntPtr.Zero);

						g.ReleaseHdc(hdc);
						SenseAPIs.SenseImage.ReleaseIImage(mid);
						SenseAPIs.SenseImage.ReleaseIImage(button);

						return r;
					}
					#region Designer
					/// <summary>
					/// Designer-time painters that use managed Bitmaps and plain DrawImage or
					/// transparent drawing, with fixed 10 px cap sizes, instead of native images
					/// and device contexts.
					/// </summary>
					public sealed class Designer {
						public static void ButtonImage(Graphics g, Rectangle r) {
							using (Image left = SenseAPIs.SenseImage.GetImageFromResource("combo_left"))
								g.DrawImage(left, r.X, r.Y);
							using (Image right = SenseAPIs.SenseImage.GetImageFromResource("combo_right"))
								g.DrawImage(right, r.Width - 10, r.Y);
							// The middle image is drawn once per pixel column from 10 up to
							// r.Width - 10, tiling it between the caps.
							using (Image center = SenseAPIs.SenseImage.GetImageFromResource("combo_middle_designer"))
								for (int i = 10; i < r.Width - 10; i++)
									g.DrawImage(center, i, r.Y);
						}
						public static void CheckboxImage(Graphics g, bool e, bool v) {
							using (Image img = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("checkbox_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off")))
								g.DrawImage(img, 0, 0);
						}
						public static void ComboImage(Graphics g, Rectangle r) {
							using (Image left = SenseAPIs.SenseImage.GetImageFromResource("combo_left"))
								g.DrawImage(left, r.X, r.Y);
							using (Image right = SenseAPIs.SenseImage.GetImageFromResource("combo_right"))
								g.DrawImage(right, r.Width - 10, r.Y);
							using (Image arrow = SenseAPIs.SenseImage.GetImageFromResource("combo_arrow"))
								g.DrawImage(arrow, r.Width - 20, r.Y);
							using (Image center = SenseAPIs.SenseImage.GetImageFromResource("combo_middle_designer"))
								for (int i = 10; i < r.Width - 20; i++)
									g.DrawImage(center, i, r.Y);
						}
						public static void HeaderImage(Graphics g, Rectangle r) {
							using (Image img = SenseAPIs.SenseImage.GetImageFromResource("bg_header"))
								MS.GraphicsExtension.DrawImageTransparent(g, img, r);
						}
						public static void NumericImage(Graphics g, Rectangle r, bool e) {
							using (Image img = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("numeric_up_down_base_small")))
								MS.GraphicsExtension.DrawImageTransparent(g, img, r);
						}
						public static void OnOffImage(Graphics g, Rectangle r, bool e, bool v) {
							using (Image img = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("on_off_switch{0}{1}", e ? "_enabled" : "_disabled", v ? "_on" : "_off")))
								MS.GraphicsExtension.DrawImageTransparent(g, img, r);
						}
						public static void RadioImage(Graphics g, bool e, bool v) {
							string i = string.Format("radio_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off");
							using (Image img = SenseAPIs.SenseImage.GetImageFromResource(i))
								g.DrawImage(img, 0, 0);
						}
						public static void ScrollImage(Graphics g) {
							using (Image img = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("datepicker")))
								MS.GraphicsExtension.DrawImageTransparent(g, img, new Rectangle(0, 0, img.Width, img.Height));
						}
						public static void ScrollImageShadow(Graphics g) {
							using (Image imgshadow = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("datepicker_shadow")))
								MS.GraphicsExtension.DrawImageTransparent(g, imgshadow, new Rectangle(0, 0, imgshadow.Width, imgshadow.Height));
						}
						/// <summary>
						/// Designer input box built from 6 px pieces: every corner image is scaled
						/// from its 10 by 10 source, and the edges are tiled one pixel at a time.
						/// </summary>
						public static void TextboxImage(Graphics g, Rectangle r) {
							// x and y are both the corner size; the loops below also use them as
							// the edge thickness.
							int x = 6, y = 6;
							using (Image left_top = SenseAPIs.SenseImage.GetImageFromResource("inputbox_left_top"))
								g.DrawImage(left_top, new Rectangle(r.X, r.Y, x, y), new Rectangle(0, 0, 10, 10), GraphicsUnit.Pixel);
							using (Image right_top = SenseAPIs.SenseImage.GetImageFromResource("inputbox_right_top"))
								g.DrawImage(right_top, new Rectangle(r.Width - x, r.Y, x, y), new Rectangle(0, 0, 10, 10), GraphicsUnit.Pixel);
							using (Image right_bottom = SenseAPIs.SenseImage.GetImageFromResource("inputbox_right_bottom"))
								g.DrawImage(right_bottom, new Rectangle(r.Width - x, r.Bottom - y, x, y), new Rectangle(0, 0, 10, 10), GraphicsUnit.Pixel);
							using (Image left_bottom = SenseAPIs.SenseImage.GetImageFromResource("inputbox_left_bottom"))
								g.DrawImage(left_bottom, new Rectangle(r.X, r.Bottom - y, x, y), new Rectangle(0, 0, 10, 10), GraphicsUnit.Pixel);
							using (Image left_mid = SenseAPIs.SenseImage.GetImageFromResource("inputbox_left_mid"))
								for (int i = y; i < r.Height - y; i++)
									g.DrawImage(left_mid, new Rectangle(r.X, i, x, y), new Rectangle(0, 0, 10, 1), GraphicsUnit.Pixel);
							using (Image right_mid = SenseAPIs.SenseImage.GetImageFromResource("inputbox_right_mid"))
								for (int i = y; i < r.Height - y + 1; i++)
									g.DrawImage(right_mid, new Rectangle(r.Width - y, i, x, y), new Rectangle(0, 0, 10, 1), GraphicsUnit.Pixel);
							using (Image top_mid = SenseAPIs.SenseImage.GetImageFromResource("inputbox_mid_top"))
								for (int i = x; i < r.Width - x; i++)
									g.DrawImage(top_mid, new Rectangle(i, r.Y, x, y), new Rectangle(0, 0, 1, 10), GraphicsUnit.Pixel);
							using (Image bottom_mid = SenseAPIs.SenseImage.GetImageFromResource("inputbox_mid_bottom"))
								for (int i = x; i < r.Width - x; i++)
									g.DrawImage(bottom_mid, new Rectangle(i, r.Bottom - y, x, y), new Rectangle(0, 0, 1, 10), GraphicsUnit.Pixel);
							r.Inflate(-x, -y);
							using (Brush b = new SolidBrush(System.Drawing.Color.White))
								g.FillRectangle(b, r);
						}
						/// <summary>
						/// Designer trackbar: track caps, tiled track, then fill and thumb for
						/// value v as a percentage.
						/// </summary>
						public static void TrackbarImage(Graphics g, Rectangle r, bool e, int v) {
							using (Image left = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("trackbar_bg_left{0}", e ? "_enabled" : "_disabled")))
								g.DrawImage(left, r.X, r.Y);
							using (Image right = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("trackbar_bg_right{0}", e ? "_enabled" : "_disabled")))
								g.DrawImage(right, r.Width, r.Y);
							using (Image center = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("trackbar_bg_mid{0}", "_designer")))
								for (int i = r.X + 5; i < r.Width; i++)
									g.DrawImage(center, i, r.Y);

							// With r.Width 200 and v 30, x = 60 - 3 = 57; the fill is tiled from
							// just inside the left cap up to x.
							int x = (int)(r.Width * ((float)v / 100)) - 3;
							using (Image fill_left = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("trackbar_fill_left{0}", e ? "_enabled" : "_disabled")))
								g.DrawImage(fill_left, r.X, r.Y);
							using (Image fill_mid = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("trackbar_fill_mid{0}", e ? "_enabled" : "_disabled")))
								for (int i = fill_mid.Width - 1; i < x; i++)
									g.DrawImage(fill_mid, i, r.Y);
							// The thumb moves back 3 px right below 50 and 3 px left above 50, so
							// for v 30 it lands at 60. The assignment inside the call also updates
							// x.
							using (Image button = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("trackbar_button{0}", e ? "_enabled" : "_disabled")))
								g.DrawImage(button, x = x + (v < 50 ? 3 : v > 50 ? -3 : 0), r.Y);
						}
					}
					#endregion
				}
				#endregion
			}
			#endregion
			#region FSControl Methods
			/// <summary>
			/// Skinned painters for the full-screen numeric and time editors, using the large image
			/// variants.
			/// </summary>
			public sealed class FSControl {
				#region Draw
				public sealed class Draw {
					/// <summary>
					/// Like the small numeric painter with the large base; the overlay offsets are
					/// 55 and 5 px on QVGA and 111 and 11 px on VGA.
					/// </summary>
					public static void NumericImage(Graphics g, Rectangle r, bool e, bool u, bool d) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("numeric_up_down_base_large"));
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, r);
						if (u || d) {
							SenseAPIs.SenseImage.ReleaseIImage(iimg);
							iimg = SenseAPIs.SenseImage.GetIImageFromResource(
								string.Format("numeric_up_down_{0}_pressed_large", u ? "up" : d ? "down" : ""));
							System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
							int x = r.X + ((Resolution.ScreenIsVGA) ? 111 : 55);
							int y = r.Y + ((Resolution.ScreenIsVGA) ? 11 : 5) + (d ? sz.Height : 0);
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
								new Rectangle(x, y, sz.Width, sz.Height));
						}
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
					}
					/// <summary>
					/// Draws the time editor base, then, in 12-hour mode, the AM or PM badge, then
					/// a pressed arrow for whichever hour or minute button is held. The
					/// Time.TimeOfDay value's name is lower-cased to pick the badge resource.
					/// </summary>
					public static void TimeImage(Graphics g, Rectangle r, bool e,
						bool dHr, bool uHr, bool dMin, bool uMin, bool t24, Time.TimeOfDay ampm) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("time_base{0}", t24 ? "" : "_large"));
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, r);
						// Without 24-hour format the large base is used and the badge is placed at
						// a fixed point, 181,17 on QVGA or 362,35 on VGA.
						if (!t24) {
							SenseAPIs.SenseImage.ReleaseIImage(iimg);
							iimg = SenseAPIs.SenseImage.GetIImageFromResource(
								string.Format("time_{0}_large",
								ampm.ToString().ToLower()));
							System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
								new Rectangle(
									((Resolution.ScreenIsVGA) ? 362 : 181),
									((Resolution.ScreenIsVGA) ? 35 : 17),
									sz.Width, sz.Height));
						}
						// Only one overlay is drawn: up for either field beats down. The x
						// position picks the minute column when a minute flag is set and the hour
						// column otherwise.
						if (uHr || dHr || uMin || dMin) {
							SenseAPIs.SenseImage.ReleaseIImage(iimg);
							iimg = SenseAPIs.SenseImage.GetIImageFromResource(	
								string.Format("numeric_up_down_{0}_pressed_large", uHr || uMin ? "up" : dHr || dMin ? "down" : ""));
							System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
							// Hour arrows sit 56 px (QVGA) or 112 px (VGA) into r and minute
							// arrows at 143 or 286.
							int x = r.X + ((Resolution.ScreenIsVGA)
								? ((uMin || dMin) ? 286 : 112)
								: ((uMin || dMin) ? 143 : 56));
							int y = r.Y + ((Resolution.ScreenIsVGA) ? 11 : 5)
								+ ((dHr || dMin) ? (sz.Height + ((Resolution.ScreenIsVGA) ? 2 : 1)) : 0);
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
								new Rectangle(x, y, sz.Width, sz.Height));
						}
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
					}
					#region Designer
					/// <summary>
					/// Designer versions that draw the large resources with transparent blitting;
					/// the AM and PM badge uses fixed QVGA coordinates and size.
					/// </summary>
					public sealed class Designer {
						public static void NumericImage(Graphics g, Rectangle r, bool e) {
							using (Image img = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("numeric_up_down_base_large")))
								MS.GraphicsExtension.DrawImageTransparent(g, img, r);
						}
						/// <summary>
						/// t plays the role of t24 above: when false, the large base is drawn and
						/// the badge is added at 181,17 with a fixed 33 by 48 size.
						/// </summary>
						public static void TimeImage(Graphics g, Rectangle r, bool e, bool t, Time.TimeOfDay ampm) {
							using (Image img = SenseAPIs.SenseImage.GetImageFromResource(
								string.Format("time_base{0}", t ? "" : "_large")))
								MS.GraphicsExtension.DrawImageTransparent(g, img, r);
							if (!t) { 
								using (Image i = SenseAPIs.SenseImage.GetImageFromResource(
									string.Format("time_{0}_large", ampm.ToString().ToLower())))
									MS.GraphicsExtension.DrawImageTransparent(g, i, new Rectangle(181, 17, 33, 48));
							}
						}
					}
					#endregion
				}
				#endregion
			}
			#endregion
			#region Panel Methods
			/// <summary>
			/// Painters for controls embedded in panel rows. Most place their image at the right of
			/// the row, vertically centered, and return the rectangle they drew so the caller can
			/// hit-test it.
			/// </summary>
			public sealed class Panel {
				#region Draw
				public sealed class Draw {
					/// <summary>
					/// Fits the button into the bottom of the panel row with Resolve.ButtonRect and
					/// hands it to the control painter.
					/// </summary>
					public static Rectangle ButtonImage(Graphics g, Rectangle r, bool e, bool p, bool f) {
						r = SenseAPIs.SenseImage.Panel.Resolve.ButtonRect(r);
						return SenseAPIs.SenseImage.Control.Draw.ButtonImage(g, r, e, p, f);
					}
					/// <summary>
					/// Right-aligned checkbox: 20 px (QVGA) or 25 px (VGA) between the image and
					/// the right end of the row.
					/// </summary>
					public static Rectangle CheckboxImage(Graphics g, Rectangle r, bool e, bool v) {
						MS.IImage iimage = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("checkbox_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off"));
						System.Drawing.Size size = SenseAPIs.SenseImage.GetIImageSize(iimage);
						int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)size.Height / 2)));
						// The x position is measured from r.Width, so it assumes the row begins at
						// x 0.
						int x = r.Width - size.Width - ((Resolution.ScreenIsVGA) ? 25 : 20);
						y = y + r.Y;
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimage, new Rectangle(x, y, size.Width, size.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimage);
						return new Rectangle(x, y, size.Width, size.Height);
					}
					public static Rectangle ComboImage(Graphics g, Rectangle r, bool e, bool f, bool p, bool d) {
						r = SenseAPIs.SenseImage.Panel.Resolve.ComboRect(r);
						return SenseAPIs.SenseImage.Control.Draw.ComboImage(g, r, e, f, p, d);
					}
					/// <summary>
					/// Draws a text box fitted to the row, then shifts the returned text origin
					/// left by LRMargin and up by TBMargin.
					/// </summary>
					public static Point	DateboxImage(Graphics g, Rectangle r) {
						r = SenseAPIs.SenseImage.Panel.Resolve.TextboxRect(r);
						Point returnPoint = SenseAPIs.SenseImage.Control.Draw.TextboxImage(g, r);
						returnPoint.Offset(-Resolution.LRMargin, -Resolution.TBMargin);
						return returnPoint;
					}
					public static void DividerImage(Graphics g, int x, int y) {
						using (Image img = SenseAPIs.SenseImage.GetImageFromResource("bg_divider"))
							g.DrawImage(img, x, y);
					}
					/// <summary>
					/// Draws the trailing indicator of a row. A managed image, when given, is drawn
					/// with transparency at the size sz. Otherwise the supplied IImage is used, or
					/// the pivot_right resource when none was supplied. In every branch this method
					/// releases iimgMore, so the caller must not use it afterward.
					/// </summary>
					[CLSCompliant(false)]
					public static Rectangle MoreImage(Graphics g, Rectangle r, Image imgMore, MS.IImage iimgMore, System.Drawing.Size sz) {
						MS.IImage iimg = iimgMore;
						// In the managed-image branch, releasing iimg frees the caller's IImage,
						// if any, even though it was not drawn.
						if (imgMore != null) {
							int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)));
							int x = r.Width - sz.Width - Resolution.LRMargin;
							y = y + r.Y;
							SenseAPIs.SenseImage.DrawTransparentImage(g, imgMore,
								new Rectangle(x, y, sz.Width, sz.Height));
							SenseAPIs.SenseImage.ReleaseIImage(iimg);
							return new Rectangle(x, y, sz.Width, sz.Height);
						}
						else {
							// Only this branch owns a freshly loaded resource; sz still comes from
							// the caller and must describe that image.
							if (iimg == null)
                                iimg = SenseAPIs.SenseImage.GetIImageFromResource("pivot_right");
							int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)));
							// The default arrow keeps 20 or 25 px from the right edge like
							// checkboxes and radios, while a caller image sits one LRMargin from
							// it.
							int x = r.Width - sz.Width - ((iimgMore == null)
								? ((Resolution.ScreenIsVGA) ? 25 : 20)
								: Resolution.LRMargin);
							y = y + r.Y;
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
								new Rectangle(x, y, sz.Width, sz.Height));
							SenseAPIs.SenseImage.ReleaseIImage(iimg);
							return new Rectangle(x, y, sz.Width, sz.Height);
						}
					}
					/// <summary>
					/// Fits the box to the full row height minus LRMargin at the top and bottom,
					/// rather than to a fixed-height strip, so multi-line boxes grow with the row.
					/// </summary>
					public static Point	MultilineTextboxImage(Graphics g, Rectangle r) {
						Rectangle rr = SenseAPIs.SenseImage.Panel.Resolve.MultilineTextboxRect(r);
						return SenseAPIs.SenseImage.Control.Draw.TextboxImage(g, rr);
					}
					/// <summary>
					/// Draws only the small spinner base, right-aligned by LRMargin and vertically
					/// centered, and returns its rectangle. NumericImageState then takes that
					/// rectangle to place the pressed overlay.
					/// </summary>
					public static Rectangle	NumericImageBase(Graphics g, Rectangle r, bool e) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("numeric_up_down_base_small"));
						System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
						int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)));
						int x = r.Width - sz.Width - Resolution.LRMargin;
						y = y + r.Y;
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
						return new Rectangle(x, y, sz.Width, sz.Height);
					}
					/// <summary>
					/// r is expected to be the rectangle returned by NumericImageState's partner
					/// above; overlay offsets match Control.Draw.NumericImage. Nothing is drawn
					/// when neither arrow is held.
					/// </summary>
					public static void NumericImageState(Graphics g, Rectangle r, bool u, bool d) {
						if (u || d) {
							MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
								string.Format("numeric_up_down_{0}_pressed_small", u ? "up" : d ? "down" : ""));
							System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
							int x = r.X + ((Resolution.ScreenIsVGA) ? 46 : 23);
							int y = r.Y + ((Resolution.ScreenIsVGA) ? 4 : 2) + (d ? sz.Height : 0);
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
								new Rectangle(x, y, sz.Width, sz.Height));
							SenseAPIs.SenseImage.ReleaseIImage(iimg);
						}
					}
					/// <summary>
					/// Right-aligned switch using the same image naming as the control version; the
					/// returned rectangle is the area a tap should toggle.
					/// </summary>
					public static Rectangle	OnOffImage(Graphics g, Rectangle r, bool e, bool p, bool v) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("on_off_switch{0}{1}",
							p ? "_pressed" : e ? "_enabled" : "_disabled",
							p ? "" : v ? "_on" : "_off"));
						System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
						int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)));
						int x = r.Width - sz.Width - Resolution.LRMargin;
						y = y + r.Y;
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
						return new Rectangle(x, y, sz.Width, sz.Height);
					}
					/// <summary>
					/// Drawing at (-r.X, -r.Y) puts the image pixel at r's location onto the
					/// surface origin, so the picker background lines up with the region r
					/// describes.
					/// </summary>
					public static void ScrollImage(Graphics g, Rectangle r) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("datepicker"));
						System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
							new Rectangle(-r.X, -r.Y, sz.Width, sz.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
					}
					/// <summary>
					/// Uses fixed sizes from SenseImages instead of measuring the image, so the
					/// panel area is known before and regardless of the loaded resource.
					/// </summary>
					public static Rectangle TimePanelImage(Graphics g, Rectangle r) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource("time_panel_base");
						System.Drawing.Size sz = new Size((Resolution.ScreenIsVGA) ? (int)SenseImages.Time_Panel_Image_Width_VGA : (int)SenseImages.Time_Panel_Image_Width_QVGA, (Resolution.ScreenIsVGA) ? (int)SenseImages.Time_Panel_Image_Height_VGA : (int)SenseImages.Time_Panel_Image_Height_QVGA);
						int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)));
						int x = r.Width - sz.Width - Resolution.LRMargin;
						y = y + r.Y;
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
						return new Rectangle(x, y, sz.Width, sz.Height);
					}
					/// <summary>
					/// Draws the time as digit images whose resource names are the digit characters
					/// themselves, with fixed offsets from r.X. The hour is formatted with two
					/// digits, so 7 becomes "07".
					/// </summary>
					public static void TimePanelNumbers(Graphics g, Rectangle r, Time t) {
						int x;
						MS.IImage iimg;
						System.Drawing.Size sz = new Size((Resolution.ScreenIsVGA) ? (int)SenseImages.Time_Number_Image_Width_VGA : (int)SenseImages.Time_Number_Image_Width_QVGA, (Resolution.ScreenIsVGA) ? (int)SenseImages.Time_Number_Image_Height_VGA : (int)SenseImages.Time_Number_Image_Height_QVGA);
						int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)))
							- ((Resolution.ScreenIsVGA) ? 1 : 1);
						y = y + r.Y;
						string hr, min;
						hr = t.Hour.ToString("0#");
						// In 24-hour mode both hour digits are drawn, starting 14 px (QVGA) or 27
						// px (VGA) in, with a 1 or 3 px gap between them.
						if (t.Is24HrFormat) {
							x = r.X + ((Resolution.ScreenIsVGA) ? 27 : 14);
							iimg = SenseAPIs.SenseImage.GetIImageFromResource(hr.Substring(0, 1));
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
							x = x + sz.Width + ((Resolution.ScreenIsVGA) ? 3 : 1);
							SenseAPIs.SenseImage.ReleaseIImage(iimg);
							iimg = SenseAPIs.SenseImage.GetIImageFromResource(hr.Substring(1, 1));
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
						}
						else {
							// In 12-hour mode, hours above 9 draw both digits from 16 px in with
							// no gap; smaller hours drop the leading zero and draw only the second
							// digit at 21 px, so 7 shows as a single digit.
							if (t.Hour > 9) {
								x = r.X + ((Resolution.ScreenIsVGA) ? 32 : 16);
								iimg = SenseAPIs.SenseImage.GetIImageFromResource(hr.Substring(0, 1));
								MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
								x = x + sz.Width;
								SenseAPIs.SenseImage.ReleaseIImage(iimg);
								iimg = SenseAPIs.SenseImage.GetIImageFromResource(hr.Substring(1, 1));
								MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
							}
							else {
								x = r.X + ((Resolution.ScreenIsVGA) ? 42 : 21);
								iimg = SenseAPIs.SenseImage.GetIImageFromResource(hr.Substring(1, 1));
								MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
							}
							// The AM or PM text is drawn under the hour digits, at 11,21 on QVGA
							// or 23,42 on VGA, relative to r.
							SenseAPIs.SenseFont.Panel.Draw.TimeDesignator(g, t.AmPmString, r.X + ((Resolution.ScreenIsVGA) ? 23 : 11), r.Y + ((Resolution.ScreenIsVGA) ? 42 : 21));
						}

						// Minutes always show two digits starting 49 px (QVGA) or 97 px (VGA) in;
						// minute 5 draws "0" and then "5".
						min = t.Minute.ToString("0#");
						x = r.X + ((Resolution.ScreenIsVGA) ? 97 : 49);
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
						iimg = SenseAPIs.SenseImage.GetIImageFromResource(min.Substring(0, 1));
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
						x = x + sz.Width + ((Resolution.ScreenIsVGA) ? 3 : 1);
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
						iimg = SenseAPIs.SenseImage.GetIImageFromResource(min.Substring(1, 1));
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
						
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
					}
					/// <summary>
					/// Right-aligned radio image with the same margins and returned rectangle as
					/// CheckboxImage.
					/// </summary>
					public static Rectangle RadioImage(Graphics g, Rectangle r, bool e, bool v) {
						MS.IImage iimg = SenseAPIs.SenseImage.GetIImageFromResource(
							string.Format("radio_{0}_{1}", e ? "enabled" : "disabled", v ? "on" : "off"));
						System.Drawing.Size sz = SenseAPIs.SenseImage.GetIImageSize(iimg);
						int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)));
						int x = r.Width - sz.Width - ((Resolution.ScreenIsVGA) ? 25 : 20);
						y = y + r.Y;
						MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg, new Rectangle(x, y, sz.Width, sz.Height));
						SenseAPIs.SenseImage.ReleaseIImage(iimg);
						return new Rectangle(x, y, sz.Width, sz.Height);
					}
					/// <summary>
					/// Stretches the whole selection image over r, so it scales to any row size.
					/// </summary>
					public static void SelectedImage(Graphics g, Rectangle r) {
						using (Image img = SenseAPIs.SenseImage.GetImageFromResource("item_selected"))
							g.DrawImage(img, r,	new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
					}
					public static void SeparatorImage(Graphics g, int x, int y) {
						using (Image img = SenseAPIs.SenseImage.GetImageFromResource("dotted_line"))
							g.DrawImage(img, x, y);
					}
					/// <summary>
					/// Places the dotted separator on the last pixel row of r, starting at r.X.
					/// </summary>
					public static void SeparatorImage(Graphics g, Rectangle r) {
						SeparatorImage(g, r.X, r.Bottom - 1);
					}
					/// <summary>
					/// Fits the box to the bottom of the row.
					/// </summary>
					public static Point	TextboxImage(Graphics g, Rectangle r) {
						Rectangle rr = SenseAPIs.SenseImage.Panel.Resolve.TextboxRect(r);
						// A non-zero caller x is kept so a box after a label can start later, and
						// TextboxImage then computes its right edge as r.X + r.Width.
						if (!r.X.Equals(0)) rr.X = r.X;
						return SenseAPIs.SenseImage.Control.Draw.TextboxImage(g, rr);
					}
					/// <summary>
					/// Draws a thumbnail at LRMargin from the row's left, centered vertically at
					/// the caller's size; a null image draws nothing.
					/// </summary>
					public static void ThumbnailImage(Graphics g, Image img, System.Drawing.Size sz, Rectangle r) {
						if (img != null) {
							int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)));
							SenseAPIs.SenseImage.DrawTransparentImage(g, img,
								new Rectangle(Resolution.LRMargin, y + r.Y, sz.Width, sz.Height));
						}
					}
					[CLSCompliant(false)]
					public static void ThumbnailIImage(Graphics g, MS.IImage iimg, System.Drawing.Size sz, Rectangle r) {
						if (iimg != null) {
							int y = (int)(Math.Round((double)((double)r.Height / 2 - (double)sz.Height / 2)));
							MS.GraphicsExtension.DrawImageAlphaChannel(g, iimg,
								new Rectangle(Resolution.LRMargin, y + r.Y, sz.Width, sz.Height));
						}
					}	
					/// <summary>
					/// Unlike TextboxImage, the caller's x is always kept, even 0, and the returned
					/// origin is shifted by the margins as in DateboxImage.
					/// </summary>
					public static Point TimeboxImage(Graphics g, Rectangle r) {
						Rectangle rr = SenseAPIs.SenseImage.Panel.Resolve.TextboxRect(r);
						rr.X = r.X;
						Point returnPoint = SenseAPIs.SenseImage.Control.Draw.TextboxImage(g, rr);
						returnPoint.Offset(-Resolution.LRMargin, -Resolution.TBMargin);
						return returnPoint;
					}
					/// <summary>
					/// The trackbar takes the right three quarters of the row's lower half; see
					/// Resolve.TrackbarRect.
					/// </summary>
					public static void TrackbarImageBase(Graphics g, Rectangle r, bool e) {
						Rectangle rr = SenseAPIs.SenseImage.Panel.Resolve.TrackbarRect(r);
						SenseAPIs.SenseImage.Control.Draw.TrackbarImageBase(g, rr, e);
					}
					public static Rectangle TrackbarImageValue(Graphics g, Rectangle r, bool e, int v) {
						Rectangle rr = SenseAPIs.SenseImage.Panel.Resolve.TrackbarRect(r);
						return SenseAPIs.SenseImage.Control.Draw.TrackbarImageValue(g, rr, e, v);
					}
				}
				#endregion
				#region Resolve
				/// <summary>
				/// Turns a panel row rectangle into the rectangle a skinned control is drawn in.
				/// Most results are anchored LRMargin above the row's bottom with a fixed image
				/// height for the current resolution.
				/// </summary>
				public sealed class Resolve {
					/// <summary>
					/// x sits 1 px (QVGA) or 2 px (VGA) left of LRMargin, the width loses LRMargin
					/// less 2 or 4 px, and the button is its fixed image height tall, ending
					/// LRMargin above the row's bottom.
					/// </summary>
					public static Rectangle ButtonRect(Rectangle r) {
						int x = Resolution.LRMargin - ((Resolution.ScreenIsVGA) ? 2 : 1);
						int w = r.Width - (Resolution.LRMargin - ((Resolution.ScreenIsVGA) ? 4 : 2));
						int h = ((Resolution.ScreenIsVGA) ? (int)SenseControls.Button_Image_Height_VGA : (int)SenseControls.Button_Image_Height_QVGA);
						int y = r.Bottom - h - Resolution.LRMargin;
						return new Rectangle(x, y, w, h);
					}
					public static Rectangle ComboRect(Rectangle r) {
						int x = Resolution.LRMargin - ((Resolution.ScreenIsVGA) ? 2 : 1);
						int w = r.Width - (Resolution.LRMargin - ((Resolution.ScreenIsVGA) ? 4 : 2));
						int h = ((Resolution.ScreenIsVGA) ? (int)SenseControls.Combo_Image_Height_VGA : (int)SenseControls.Combo_Image_Height_QVGA);
						int y = r.Bottom - h - Resolution.LRMargin;
						return new Rectangle(x, y, w, h);
					}
					/// <summary>
					/// Starts exactly at LRMargin and is LRMargin narrower than the row, with the
					/// fixed text box image height.
					/// </summary>
					public static Rectangle TextboxRect(Rectangle r) {
						int x = Resolution.LRMargin;
						int w = r.Width - Resolution.LRMargin;
						int h = ((Resolution.ScreenIsVGA) ? (int)SenseControls.Textbox_Image_Height_VGA : (int)SenseControls.Textbox_Image_Height_QVGA);
						int y = r.Bottom - h - Resolution.LRMargin;
						return new Rectangle(x, y, w, h);
					}
					/// <summary>
					/// Keeps the row's top and inset: LRMargin on the left and at top and bottom,
					/// so a row 100 high gives a box 100 - 2 * LRMargin high.
					/// </summary>
					public static Rectangle MultilineTextboxRect(Rectangle r) {
						int x = Resolution.LRMargin;
						int y = r.Y + Resolution.LRMargin;
						int w = r.Width - Resolution.LRMargin;
						int h = r.Height - (Resolution.LRMargin * 2);
						return new Rectangle(x, y, w, h);
					}
					/// <summary>
					/// For a row at y 0 that is 240 wide and 40 high, the track starts at x 60 (a
					/// quarter width), is 240 - 60 - LRMargin wide, and is centered in the lower
					/// half: ry = 20 + 10 - image height / 2.
					/// </summary>
					public static Rectangle TrackbarRect(Rectangle r) {
						int h = r.Height / 2;
						int w = r.Width / 4;
						int x = w;
						int rw = r.Width - x - Resolution.LRMargin;
						int rh = ((Resolution.ScreenIsVGA) ? (int)SenseControls.Trackbar_Image_Height_VGA : (int)SenseControls.Trackbar_Image_Height_QVGA);
						int ry = r.Y + h + ((h / 2) - (((Resolution.ScreenIsVGA) ? (int)SenseControls.Trackbar_Image_Height_VGA : (int)SenseControls.Trackbar_Image_Height_QVGA) / 2));
						return new Rectangle(x, ry, rw, rh);
					}
				}
				#endregion
			}
			#endregion
		}
		#endregion
	}
}
