/*
 * Draws a check box control that paints its own box, cross mark or user image, and text label, and
 * holds a two- or three-state check value. Mouse clicks, space and Enter go through OnClick to
 * ClickCheck, which changes the value through the Checked or CheckState setters. Those setters
 * keep m_Checked and m_CheckState in step, repaint, and then raise CheckedChanged and
 * CheckStateChanged. OnPaint calls Draw, which also records m_LabelRect, and only after that draws
 * the dotted focus rectangle around the label. Focus, enabled, text, color, image and size changes
 * each trigger a Refresh, and Win32 drawing functions and constants are declared alongside.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Dratalin.HMI
{
	/// <summary>
	/// The designer treats Text as the default property and CheckedChanged as the default event, so
	/// a double-click in the designer wires up CheckedChanged.
	/// </summary>
	[ToolboxBitmap(typeof(MwCheckBox)),DefaultProperty("Text"),DefaultEvent("CheckedChanged")]
	public class MwCheckBox : System.Windows.Forms.Control
	{
		/// <summary>
		/// Kept in step with m_CheckState by both property setters; Indeterminate leaves this at
		/// whatever it was before.
		/// </summary>
		protected bool m_Checked						= false;
		protected CheckState	m_CheckState			= CheckState.Unchecked;

		// the three check box images
		protected Image			m_CheckedImage			= null;
		/// <summary>
		/// Each image is optional; a null image for the current state makes Draw paint the built-in
		/// box and cross instead.
		/// </summary>
		protected Image			m_UncheckedImage		= null;
		protected Image			m_IndeterminateImage	= null;

		// if we're in three state mode
		protected bool			m_ThreeState			= false;

		// have we got focus at the moment
		protected bool m_focused						= false;

		// have we been sized yet...
		protected bool m_sizeInit						= false;

		// the rect that contains our label
		protected Rectangle		m_LabelRect;


		// events we raise
		private EventHandler	m_CheckedChangedHandler;
		/// <summary>
		/// Both delegates are invoked with a null EventArgs, so subscribers must not read members
		/// of the second argument.
		/// </summary>
		private EventHandler	m_CheckStateChangedHandler;

		// whether we should auto-check on a click
		protected bool	m_AutoCheck = true;

		// interop pen stuff
		[DllImport("user32.dll")]
		internal static extern IntPtr GetCapture();

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// Values match the Win32 PS_ pen style constants passed to CreatePen.
		/// </summary>
		internal enum PenStyle : int
		{
			PS_SOLID	= 0,
			PS_DASH		= 1,
			PS_NULL		= 5,
		}

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreatePen(PenStyle fnPenStyle, int nWidth, int crColor);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SetROP2(IntPtr hDC, ROP rop);

		/// <summary>
		/// Win32 binary raster operation codes for SetROP2; R2_LAST repeats the value of R2_WHITE.
		/// </summary>
		internal enum ROP : int
		{
			R2_BLACK			= 1,	  
			R2_NOTMERGEPEN		= 2,	  
			R2_MASKNOTPEN		= 3,	  
			R2_NOTCOPYPEN		= 4,	  
			R2_MASKPENNOT		= 5,	  
			R2_NOT				= 6,	  
			R2_XORPEN			= 7,	  
			R2_NOTMASKPEN		= 8,	  
			R2_MASKPEN			= 9,	  
			R2_NOTXORPEN		= 10,	  
			R2_NOP				= 11,	  
			R2_MERGENOTPEN		= 12,	  
			R2_COPYPEN			= 13,	  
			R2_MERGEPENNOT		= 14,	  
			R2_MERGEPEN			= 15,	  
			R2_WHITE			= 16,	  
			R2_LAST				= 16,
		}


		[DllImport("gdi32.dll")]
		internal static extern bool Polyline(IntPtr hdc, int[] Points, int cPoints);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr DeleteObject(IntPtr hObject);

		// pen and handle we're going to use
		protected IntPtr		m_hPen					= IntPtr.Zero;
		/// <summary>
		/// Win32 handles that all start as IntPtr.Zero.
		/// </summary>
		protected IntPtr		m_hOldPen				= IntPtr.Zero;
		protected IntPtr		m_hDC					= IntPtr.Zero;
		protected IntPtr		m_hWnd					= IntPtr.Zero;

		public MwCheckBox()
		{
			this.Size = new Size(120, 20);
		}

		#region event overrides

		/// <summary>
		/// Left empty because Draw fills the whole client rectangle with BackColor on every paint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{}

		protected override void OnPaint(PaintEventArgs e)
		{
			// check our size so we TRY to look decent from the start
			if(!m_sizeInit)
			{
				// On the first paint the control is forced to 120 by 20 unless OnResize has
				// already set m_sizeInit.
				this.Size = new Size(120, 20);
				m_sizeInit = true;
			}

			// get our usable client rect
			Rectangle rc = this.ClientRectangle;

			// create our offscreen buffer
			PaintBuffer db = new PaintBuffer(e, rc);
			// All drawing goes to the PaintBuffer's Graphics, and Flush is reached even when
			// drawing throws, because the catch below swallows every exception.
			Graphics g = db.Graphics;

			try
			{
				// do the bulk of our drawing in the DRAW command
				Draw(g, rc);

				// if we're focused, draw the focus rect around the label
				if(m_focused == true)
					DrawDottedRect(m_LabelRect, g);
			}
			catch
			{}
		
			// blit back to the real HDC
			db.Flush();
		}

		protected override void OnMouseDown(MouseEventArgs me)
		{
			// Taking focus here, before the base handler, makes the focus rectangle show as soon
			// as the control is pressed.
			this.Focus();
			base.OnMouseDown (me);
		}	

		protected override void OnClick(EventArgs e)
		{
			// The state changes, with its repaint and events, before Click subscribers run.
			ClickCheck();
			base.OnClick (e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			this.Refresh();
			base.OnEnabledChanged (e);
		}

		protected override void OnResize(EventArgs e)
		{
			// Any size other than exactly 200 by 200 marks the control as sized, so the next first
			// paint keeps that size.
			if(Height != 200 || Width != 200)
			{
				m_sizeInit = true;
			}

			base.OnResize (e);
			Refresh();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			m_focused = true;
		
			base.OnGotFocus (e);
			Refresh();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			m_focused = false;
		
			base.OnLostFocus (e);
			Refresh();
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Space and Enter act like a mouse click; OnClick is then given null, which
			// base.OnClick passes on to Click subscribers.
			if(e.KeyChar == ' ' || e.KeyChar == '\r')
			{
				OnClick(null);
			}

			base.OnKeyPress (e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			Refresh();
		}

		#endregion

		#region event source to subscribe to

		// when a control value (checked) has changed
		public event EventHandler CheckedChanged
		{
			// Synchronized locks on this instance while a handler is added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add		{	m_CheckedChangedHandler += value;		}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove	{	m_CheckedChangedHandler -= value;		}
		}

		// fires when EITHER value changes (good for changing images)
		public event EventHandler CheckStateChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add		{	m_CheckStateChangedHandler += value;		}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove	{	m_CheckStateChangedHandler -= value;		}
		}

		#endregion

		#region control properties

		[
			Description("The color used for the control's background"),
			DefaultValue(null)
		]
		public override Color BackColor
		{
			get	{	return base.BackColor;	}
			set	
			{	
				base.BackColor = value; 
				this.Refresh();
			}
		}
		
		[
			Description("Gets or set a value indicating whether the check box is in the checked state"),
			DefaultValue(false)
		]
		public bool Checked
		{
			get	{	return m_Checked;	}
			set
			{	
				// Assigning the current value does nothing, so no repaint and no events occur.
				if(value != m_Checked)
				{
					m_Checked = value;
					// Setting Checked always leaves a two-state value; to reach Indeterminate the
					// CheckState property must be used.
					if(m_Checked == true)
						m_CheckState = CheckState.Checked;
					else
						m_CheckState = CheckState.Unchecked;

					Refresh();
					// Both events fire on every real change, with the repaint already requested.
					if(m_CheckedChangedHandler != null)	{	m_CheckedChangedHandler(this, null);	}
					if(m_CheckStateChangedHandler != null)	{	m_CheckStateChangedHandler(this, null);	}
				}
			}
		}

		[
			Description("Gets or sets the state of the check box"),
			DefaultValue(CheckState.Unchecked)
		]
		public CheckState CheckState
		{
			get	{	return m_CheckState;	}
			set	
			{	
				if(value != m_CheckState)
				{
					m_CheckState = value;
					// Indeterminate falls to the default branch and keeps m_Checked; for example,
					// going from Checked to Indeterminate leaves Checked returning true.
					switch(m_CheckState)
					{
						case CheckState.Checked:
							m_Checked = true;
							break;
						case CheckState.Unchecked:
							m_Checked = false;
							break;
						default:
							break;
					}
					Refresh();
					// As with Checked, both events fire, so a change only between Checked and
					// Indeterminate still raises CheckedChanged.
					if(m_CheckedChangedHandler != null)	{	m_CheckedChangedHandler(this, null);	}
					if(m_CheckStateChangedHandler != null)	{	m_CheckStateChangedHandler(this, null);	}
				}
			}
		}

		[
			Description("The image used when the check box is checked.")
		]
		public Image CheckedImage
		{
			get	{	return m_CheckedImage;	}
			set	
			{	
				m_CheckedImage = value;
				Refresh();
			}
		}

		[
			Description("The image used when the check box is not checked.")
		]
		public Image UncheckedImage
		{
			get	{	return m_UncheckedImage;	}
			set	
			{	
				m_UncheckedImage = value;
				Refresh();
			}
		}

		[
			Description("The image used when the check box is in the indeterminate state.")
		]
		public Image IndeterminateImage
		{
			get	{	return m_IndeterminateImage;	}
			set	
			{	
				m_IndeterminateImage = value;
				Refresh();
			}
		}

		[
			Description("Gets or sets a value indicating whether the check box will allow three check states rather than two"),
			DefaultValue(false)
		]
		public bool ThreeState
		{
			get	{	return m_ThreeState;	}
			// Read only by ClickCheck; a CheckState of Indeterminate can still be set in code
			// while this is false.
			set	{	m_ThreeState = value;	}
		}

		[
			Description("Gets or set a value indicating whether the Checked or CheckState values and the check box's appearance are automatically changed when the check box is clicked"),
			DefaultValue(true)
		]
		public bool AutoCheck
		{
			get	{	return m_AutoCheck;	}
			// When false, clicks and keys still raise Click but leave the check state as it is.
			set	{	m_AutoCheck = value;}
		}
		#endregion

		#region helper functions

		// emulate the windows behaviour of state changing when the control is clicked
		protected void ClickCheck() 
		{
			if(m_AutoCheck == true)
			{
				// In three-state mode a click cycles Unchecked to Checked to Indeterminate and
				// back to Unchecked.
				if(this.ThreeState)
				{
					switch(m_CheckState)
					{
						case CheckState.Unchecked:
							this.CheckState = CheckState.Checked;
							break;
						case CheckState.Checked:
							this.CheckState = CheckState.Indeterminate;
							break;
						case CheckState.Indeterminate:
							this.CheckState = CheckState.Unchecked;
							break;
					}
				}
				else
				{
					// Toggles through the Checked setter; from Indeterminate, a true m_Checked
					// becomes false and the state becomes Unchecked.
					this.Checked = !m_Checked;
				}
			}
		}

		// the main drawing routine
		protected void Draw(Graphics g, Rectangle rc)
		{
			Rectangle box = new Rectangle(rc.X, rc.Y, rc.Width, rc.Height);
			SolidBrush brush = null;
			Pen pen = null;
			Image img = null;

			try
			{
				// Empty colors are replaced with the parent's; with no parent the exception ends
				// this frame through the empty catch.
				if(this.ForeColor == Color.Empty)
					this.ForeColor = this.Parent.ForeColor;
	
				if(this.BackColor == Color.Empty)
					this.BackColor = this.Parent.BackColor;

				brush = new SolidBrush(this.BackColor);
				g.FillRectangle(brush, ClientRectangle);

				// look to see if we've defined an image
				switch(m_CheckState)
				{
					case CheckState.Checked:
						img = m_CheckedImage;
						break;
					case CheckState.Unchecked:
						img = m_UncheckedImage;
						break;
					case CheckState.Indeterminate:
						img = m_IndeterminateImage;
						break;
				}

				// our check mark will be drawn with an ex
				int left = box.Left;


				if(img != null)
				{
					int x = 0;
					// The image is centred vertically; for example, a 16-pixel image in a 20-pixel
					// control gets y = 2, while x stays at 0.
					int y = (box.Height - img.Height) / 2;

					g.DrawImage(img, x, y);
					left+= img.Width;
				}
				else
				{

					// determine the fill color from the enabled state
					brush.Dispose();
					if(this.Enabled == true)
					{
						brush = new SolidBrush(Color.White);
					}
					else
					{
						brush = new SolidBrush(SystemColors.Control);
					}

					// draw the checkbox outside shape
					Rectangle cb = new Rectangle(box.X+2, box.Y+2, box.Height-4, box.Height-4);
					g.FillRectangle(brush, cb);

					// try drawing a 3D border around the checkbox
					pen = new Pen(Color.DarkGray);
					// Dark top and left edges and light bottom and right edges, then an inner
					// pair, give a sunken look.
					g.DrawLine(pen, cb.X, cb.Y, cb.Right, cb.Y);
					g.DrawLine(pen, cb.X, cb.Y, cb.X, cb.Bottom);
				
					pen.Dispose();
					pen = new Pen(Color.WhiteSmoke);
					g.DrawLine(pen, cb.X+1, cb.Bottom, cb.Right, cb.Bottom);
					g.DrawLine(pen, cb.Right, cb.Y+1, cb.Right, cb.Bottom);


					pen.Dispose();
					pen = new Pen(SystemColors.ControlDarkDark);
					g.DrawLine(pen, cb.X+1, cb.Y+1, cb.Right-1, cb.Y+1);
					g.DrawLine(pen, cb.X+1, cb.Y+1, cb.X+1, cb.Bottom-1);

					pen.Dispose();
					pen = new Pen(SystemColors.ControlLight);
					g.DrawLine(pen, cb.X+2, cb.Bottom-1, cb.Right-1, cb.Bottom-1);
					g.DrawLine(pen, cb.Right-1, cb.Y+2, cb.Right-1, cb.Bottom-1);

					// now get the pen to use for drawing the cross
					pen.Dispose();
					if(this.Enabled == true)
						pen = new Pen(this.ForeColor);
					else
						pen = new Pen(SystemColors.ControlDarkDark);

					// check to see how thick our cross should be
					if(this.Height < 24)
					{
						switch(m_CheckState)
						{
							case CheckState.Checked:
								g.DrawLine(pen, cb.X+2, cb.Y+3, cb.Right-3, cb.Bottom-3);
								g.DrawLine(pen, cb.X+3, cb.Y+3, cb.Right-2, cb.Bottom-3);

								g.DrawLine(pen, cb.Right-2, cb.Y+3, cb.X+3, cb.Bottom-3);
								g.DrawLine(pen, cb.Right-3, cb.Y+3, cb.X+2, cb.Bottom-3);
								break;
							case CheckState.Indeterminate:
								pen.Dispose();
								// Indeterminate draws the same cross in gray instead of a distinct
								// mark.
								pen = new Pen(Color.Gray);
								g.DrawLine(pen, cb.X+2, cb.Y+3, cb.Right-3, cb.Bottom-3);
								g.DrawLine(pen, cb.X+3, cb.Y+3, cb.Right-2, cb.Bottom-3);

								g.DrawLine(pen, cb.Right-2, cb.Y+3, cb.X+3, cb.Bottom-3);
								g.DrawLine(pen, cb.Right-3, cb.Y+3, cb.X+2, cb.Bottom-3);
								break;
						}
					}
					else
					{
						switch(m_CheckState)
						{
							case CheckState.Checked:
								g.DrawLine(pen, cb.X+2, cb.Y+3, cb.Right-4, cb.Bottom-3);
								g.DrawLine(pen, cb.X+3, cb.Y+3, cb.Right-3, cb.Bottom-3);
								g.DrawLine(pen, cb.X+4, cb.Y+3, cb.Right-2, cb.Bottom-3);

								g.DrawLine(pen, cb.Right-2, cb.Y+3, cb.X+4, cb.Bottom-3);
								g.DrawLine(pen, cb.Right-3, cb.Y+3, cb.X+3, cb.Bottom-3);
								g.DrawLine(pen, cb.Right-4, cb.Y+3, cb.X+2, cb.Bottom-3);
								break;
							case CheckState.Indeterminate:
								pen.Dispose();
								pen = new Pen(Color.Gray);
								g.DrawLine(pen, cb.X+2, cb.Y+3, cb.Right-4, cb.Bottom-3);
								g.DrawLine(pen, cb.X+3, cb.Y+3, cb.Right-3, cb.Bottom-3);
								g.DrawLine(pen, cb.X+4, cb.Y+3, cb.Right-2, cb.Bottom-3);

								g.DrawLine(pen, cb.Right-2, cb.Y+3, cb.X+4, cb.Bottom-3);
								g.DrawLine(pen, cb.Right-3, cb.Y+3, cb.X+3, cb.Bottom-3);
								g.DrawLine(pen, cb.Right-4, cb.Y+3, cb.X+2, cb.Bottom-3);
								break;
						}
					}

					// increment the drawing position
					left+= box.Height;
				}
					
				// see what color to use for our label
				brush.Dispose();
				if(this.Enabled == true)
					brush = new SolidBrush(this.ForeColor);
				else
					brush = new SolidBrush(SystemColors.ControlDark);

				// work out where to start the label
				SizeF sf = this.GetLabelSize(g, this.Text, this.Font);
				// Vertical centring is truncated; a 20-pixel control and a 13-pixel text height
				// give top = 3.
				int top = (int)((box.Height - sf.Height) / 2.0);

				// update our drawing position
				left+= 4;

				// update our label rect
				m_LabelRect = new Rectangle(left-3, top-2, (int)sf.Width + 4, (int)sf.Height + 4);

				// draw the label
				g.DrawString(this.Text, this.Font, brush, left, top);
			}
			catch
			{
			}
			finally
			{
				// Disposes whichever brush and pen were created last; the earlier ones were
				// disposed as they were replaced.
				if(brush != null)	{	brush.Dispose();	}
				if(pen != null)	{	pen.Dispose();	}
			}
		}

		protected SizeF GetLabelSize(Graphics g, string label, Font font)
		{
			// Sizes come from MeasureString on the paint Graphics with the control's font, so they
			// follow that device's scaling.
			return g.MeasureString(label, font);
		}

		protected void DrawDottedRect(Rectangle r, Graphics g)
		{
			Pen pen = new Pen(Color.Black);
			pen.DashStyle = DashStyle.Dot;
			g.DrawRectangle(pen, r);
			pen.Dispose();
		}

		protected int ColorToWin32(Color clr)
		{
			// Packs the color in Win32 COLORREF order, blue in the high byte; R=0x12, G=0x34,
			// B=0x56 gives 0x563412, and alpha is dropped.
			return (clr.B << 16) + (clr.G << 8) + (clr.R);
		}

		#endregion
	}
}
