using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel; 
using System.Runtime.InteropServices;

namespace Dratalin.HMI
{
	/// <summary>
	/// Dratalin implementation of a Radio Button
	/// </summary>
	[DefaultEvent("CheckedChanged"),
		ToolboxBitmap(typeof(MwRadioButton))]
	public class MwRadioButton : System.Windows.Forms.Control
	{
		#region API for dotted focus rectangle
		internal enum PenStyle
		{
			PS_SOLID = 0,
			PS_DASH = 1,
			PS_NULL = 5,
		}

		internal enum ROP
		{
			R2_BLACK	= 1,	/*  0       						*/ 
			R2_NOTMERGEPEN = 2,	/* DPon     						*/ 
			R2_MASKNOTPEN = 3,	/* DPna     						*/ 
			R2_NOTCOPYPEN =4,	/* PN       						*/ 
			R2_MASKPENNOT = 5,	/* PDna     						*/ 
			R2_NOT = 6,		/* Dn       						*/ 
			R2_XORPEN = 7,	/* DPx      						*/ 
			R2_NOTMASKPEN = 8,	/* DPan    							*/ 
			R2_MASKPEN = 9,	/* DPa      						*/ 
			R2_NOTXORPEN = 10,	/* DPxn     						*/ 
			R2_NOP      = 11,	/* D        						*/ 
			R2_MERGENOTPEN = 12,	/* DPno     						*/ 
			R2_COPYPEN = 13,	/* P        						*/ 
			R2_MERGEPENNOT = 14,	/* PDno     						*/ 
			R2_MERGEPEN = 15,	/* DPo      						*/ 
			R2_WHITE	= 16,	/*  1        						*/ 
			R2_LAST	= 16,
		}

		[DllImport("user32.dll")]
		internal static extern IntPtr GetCapture();

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreatePen(PenStyle fnPenStyle, int nWidth, int crColor);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SetROP2(IntPtr hDC, ROP rop);

		[DllImport("gdi32.dll")]
		internal static extern bool Polyline(IntPtr hdc, int[] Points,int cPoints);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr DeleteObject(IntPtr hObject);
		#endregion

		private EventHandler m_checkedChanged;
		protected bool m_Checked;
		protected Image m_CheckedImage;
		protected Image m_UncheckedImage;
		protected bool m_AutoCheck = true;
		/// <summary>
		/// Mirrors focus state set in OnGotFocus and OnLostFocus so painting and Focused can read
		/// it.
		/// </summary>
		protected bool m_focused = false; //not able to access base focused property in OnPaint
		protected IntPtr m_hPen = System.IntPtr.Zero;
		protected IntPtr m_hOldPen = System.IntPtr.Zero;
		protected IntPtr m_hDC = System.IntPtr.Zero;
		protected IntPtr m_hWnd = System.IntPtr.Zero;
		protected Rectangle m_LabelRect;

		protected object m_Tag;

		protected bool m_sizeInit = false;


		#region construction and painting
		/// <summary>
		/// Initializes an instance of the MwRadioButton class.
		/// </summary>
		public MwRadioButton()
		{
			this.Size = new Size(120, 20);
		}

		/// <summary>
		/// Raises the PaintBackground event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//Do nothing
		}

		/// <summary>
		/// Raises the Paint event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The first paint forces the default 120 by 20 size unless a resize has already marked
			// the size as set.
			if(m_sizeInit==false)
			{
				this.Size = new Size(120, 20);
				m_sizeInit=true;
			}

			Rectangle r = ClientRectangle;
			// Drawing goes to a buffer that is flushed once at the end, which with an empty
			// OnPaintBackground avoids flicker.
			PaintBuffer pb = new PaintBuffer(e,r);
			Graphics g = pb.Graphics;


			// Any drawing failure is swallowed so a bad image or font never stops the flush.
			try
			{
				Draw(g, r);
				if(m_focused)
				{
					// The focus outline follows the label rectangle that Draw stored, so Draw must
					// run first.
					DrawDottedRect(m_LabelRect, g);
				}
			}
			catch 
			{
			}

			pb.Flush();
		}

		/// <summary>
		/// Raises the MouseDown event
		/// </summary>
		/// <param name="me"></param>
		protected override void OnMouseDown(MouseEventArgs me)
		{
			// Takes focus on press so the focus outline appears even when the click does not
			// change the state.
			Focus();
			base.OnMouseDown(me);
		}

		/// <summary>
		/// Raises the Click event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(System.EventArgs e)
		{
			ClickCheck();
			base.OnClick(e);
		}

		protected override void OnEnabledChanged(System.EventArgs e)
		{
			Refresh();
			base.OnEnabledChanged(e);
		}

		protected override void OnResize(System.EventArgs e)
		{
			// A size of exactly 200 by 200 is not taken as a real size, so the first paint can
			// still replace it with the default.
			if(this.Height != 200 || this.Width != 200) //theres a bug in GetSizeFromCaps that returns 200,200
				m_sizeInit=true;

			base.OnResize(e);
			Refresh();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			m_focused=true;
			base.OnGotFocus (e);
			Refresh();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			m_focused=false;
			base.OnLostFocus (e);
			Refresh();
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Space and Enter act like a click; OnClick accepts a null argument here because
			// ClickCheck ignores it.
			if((e.KeyChar == ' ') || (e.KeyChar == '\r'))
			{
				OnClick(null);
			}
			base.OnKeyPress (e);
		}
		#endregion

		#region events
		/// <summary>
		/// CheckedChanged will be fired whenever the Checked property changes.
		/// </summary>
		public event EventHandler CheckedChanged 
		{
			add 
			{
				m_checkedChanged+=value;
			}
			remove 
			{
				m_checkedChanged -= value;
			}
		}
		#endregion

		#region properties
		/// <summary>
		/// The foreground color of the control.
		/// </summary>
		[DefaultValue(null), Description("Gets or sets the foreground color of the control")]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
				Refresh();
			}
		}

		/// <summary>
		/// The color used for the control's background.
		/// </summary>
		[DescriptionAttribute("The color used for the control\'s background"), DefaultValue(null)]  
		public override Color  BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				Refresh();
			}
		}

		/// <summary>
		/// Gets or set a value indicating whether the radio button is in the checked state.
		/// </summary>
		[DefaultValue(false), Description("Gets or set a value indicating whether the radio button is in the checked state")]
		public bool Checked
		{
			get	{return m_Checked;}

			set 
			{
				// Only a real change repaints, unchecks siblings and raises CheckedChanged, so
				// setting the same value is silent.
				if (value != m_Checked)
				{
					m_Checked=value;
					Refresh();
					// Unchecking siblings sets their Checked to false, which raises their own
					// CheckedChanged but does not recurse further because false skips the group
					// pass.
					SetGroupChecked();
					// The event passes null instead of EventArgs.Empty.
					if (m_checkedChanged!=null)	m_checkedChanged(this,null);
				}
			}
		}
		
		/// <summary>
		/// The image used when the radio button is checked.
		/// </summary>
		[DescriptionAttribute("The image used when the radio button is checked.")]
		public System.Drawing.Image CheckedImage
		{
			get 
			{
				return m_CheckedImage;
			}
			set
			{
				m_CheckedImage=value; 
				Refresh();
			}
		}

		/// <summary>
		/// The image used when the radio button is not checked.
		/// </summary>
		[DescriptionAttribute("The image used when the radio button is not checked.")] 
		public System.Drawing.Image UncheckedImage
		{
			get 
			{
				return m_UncheckedImage;
			}
			set
			{
				m_UncheckedImage=value; 
				Refresh();
			}
		}

		/// <summary>
		/// Gets or set a value indicating whether the Checked values and the radio button's appearance are automatically changed when the radio button is clicked.
		/// </summary>
		[DefaultValue(true), Description("Gets or set a value indicating whether the Checked values and the radio button's appearance are automatically changed when the radio button is clicked")]
		public bool AutoCheck
		{		
			get 
			{
				return m_AutoCheck;
			}
			set 
			{
				m_AutoCheck = value;
			}
		}

		/// <summary>
		/// The Tag property can be used to store an object that contains data about the control. A common use for the Tag property is to store data that is closely associated with the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[Description("The Tag property can be used to store An object that contains data about the control. A common use for the Tag property is to store data that is closely associated with the control.")]
		public object Tag
		{
			get
			{
				return m_Tag;
			}
			set
			{
				m_Tag= value;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the control has input focus.
		/// </summary>
		[Description("Gets a value indicating whether the control has input focus.")]
		[Browsable(false)]
		public bool Focused
		{
			get 
			{
				return m_focused;
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Checks this instance.
		/// </summary>
		/// <param name="e">The event paramters.</param>
		public void Check(EventArgs e)
		{
		
			try
			{
				Checked = true;
			}
			catch //just let pass
			{
			}
		}

		/// <summary>
		/// Handles check behavior when the control is clicked.
		/// </summary>
		protected void ClickCheck()
		{
			// With AutoCheck off a click does not change the state; the owner must set Checked.
			if (m_AutoCheck)
				Checked = true;
		}

		/// <summary>
		/// Automatically resets Checked property of all Radio Button controls in the container.
		/// </summary>
		protected void SetGroupChecked()
		{
			// Inside a MwRadioGroup this pass is skipped; otherwise every other MwRadioButton with
			// the same parent is unchecked.
			if (Checked && Parent != null && !(Parent is MwRadioGroup))
			{
				for(int i = 0; i < Parent.Controls.Count; i++)
				{
					if (Parent.Controls[i] is MwRadioButton)
					{
						MwRadioButton tmp = (MwRadioButton)Parent.Controls[i];

						if (tmp != this)
							tmp.Checked=false;
					}
				}
			}
		}

		/// <summary> 
		/// Draws the button.
		/// </summary>
		/// <param name="g"> Graphics object used as drawing surface. </param>
		/// <param name="rc"> Drawing area. </param>
		protected void Draw(Graphics g, Rectangle rc)
		{
			Rectangle r = new Rectangle(rc.X, rc.Y, rc.Width, rc.Height);

			SolidBrush sb = null;

			Pen p = null;

			Image i = null;

			try
			{
				try
				{
					// An empty color is filled from the parent; with no parent this throws and the
					// inner catch ends drawing.
					if(this.BackColor == Color.Empty)
						this.BackColor = Parent.BackColor;

					if(this.ForeColor == Color.Empty)
						this.ForeColor = Parent.ForeColor;

					sb = new SolidBrush(this.BackColor);

					g.FillRectangle(sb, this.ClientRectangle);

					if (m_Checked)
					{	
						i = m_CheckedImage;
					}
					else 
					{
						i = m_UncheckedImage;
					}

					int x = r.Left;
					//// if an image was set, draw it
					if(i != null)
					{	
						int imgx = 0;
						// The image is centred vertically but always drawn at x 0, while the label
						// moves right by its width.
						int imgy = (r.Height - i.Height)/2;
						g.DrawImage(i, imgx, imgy);
						x += i.Width;
					}
					//// else draw default (circle with dot)
					else 
					{				
						//// draw left circle
						sb.Dispose();
						if(this.Enabled)
							sb = new SolidBrush(Color.White);
						else 
							sb = new SolidBrush(SystemColors.Control);
						// The default circle is as wide as the control is tall, less one pixel on
						// each side.
						Rectangle circle = new Rectangle(r.X+1, r.Y+1, r.Height-2, r.Height-2);
						g.FillEllipse(sb, circle);
						p = new Pen(this.ForeColor);
						g.DrawEllipse(p, circle);
						p.Dispose();
						//// draw dot
						if (m_Checked)
						{
							sb.Dispose();
							sb = new SolidBrush(this.ForeColor);
							// The dot is 4 pixels smaller on each side than the circle, so very
							// small heights leave no visible dot.
							circle.Inflate(-4, -4);
							g.FillEllipse(sb, circle);
						}
						x += r.Height;
					}

					//// draw label
					sb.Dispose();
					if (this.Enabled)
						sb = new SolidBrush(this.ForeColor);
					else 
						sb = new SolidBrush(SystemColors.ControlDark);

					SizeF labelSize = GetLabelSize(g, this.Text, this.Font);

					int y = (int)((r.Height - labelSize.Height) / 2);
					// Leaves a 4 pixel gap between the image or circle and the text.
					x+=4;
					
					// The focus rectangle pads the measured text by a few pixels around it, e.g.
					// 50 by 13 text at x 24 gives 54 by 17 starting at 21.
					m_LabelRect = new Rectangle(x-3, y-2,(int)labelSize.Width+4, (int)labelSize.Height+4);

					g.DrawString(this.Text, this.Font, sb, x, y);
				}
				catch(Exception)
				{
				}
			}
			finally
			{
				// Each earlier brush was disposed before sb was reassigned.
				if (sb!=null) sb.Dispose();
			}
		}

		protected SizeF GetLabelSize(Graphics g, string label, Font font)
		{
			return g.MeasureString(label, font);
		}

		/// <summary>
		/// draws a focus rect
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		protected void DrawDottedRect(Rectangle r, Graphics g)
		{
			Pen p = new Pen(Color.Black);
			p.DashStyle = DashStyle.Dot;
			g.DrawRectangle(p, r);
			p.Dispose();
		}

		protected int ColorToWin32(Color clr)
		{
			// Packs the color as a Win32 COLORREF with red in the low byte, e.g. R 255, G 0, B 0
			// gives 255.
			return ((clr.B << 16) + (clr.G << 8) + clr.R);
		}
		#endregion
	}
}
