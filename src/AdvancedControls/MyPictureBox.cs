/*
 * A picture box that paints itself as a gray strip with a small white toggle icon near its
 * top-left corner. It also places a second gray picture box on the same parent, 22 pixels below
 * its own top. A press in the top 20 pixels flips the icon between normal and maximized, repaints,
 * and raises ButtonClick with the new state; every press then raises MouseDownAdvanced. Clicks go
 * to ClickAdvanced before the base handler, and paints go to PaintAdvanced after the box's own
 * drawing. Resizing recomputes the embedded picture's height from the icon's top and height.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AdvancedControls
{
	internal class MyPictureBox : PictureBox
	{
		/// <summary>
		/// Each private event holds the subscribers of one public event further down, whose add and
		/// remove only forward to it.
		/// </summary>
		private event MyClickEventHandler ClickHandler;
		private event MyPaintEventHandler PaintHandler;
		private event MyMouseEventHandler MouseDownHandler;
		private event MyButtonClickEventHandler BtnClickHandler;

		#region member data

		/// <summary>
		/// Chooses which icon OnPaint draws; only OnMouseDown changes it, toggling between bsNormal
		/// and bsMaximized.
		/// </summary>
		private TButtonState m_ButtonState;
		
		/// <summary>
		/// A sibling on the same parent, not a child of this box; OnResize skips it when it is
		/// null.
		/// </summary>
		private PictureBox m_EmbeddedPic;
		private int m_nButtonHeight;
		private int m_nButtonWidth;
		private int m_nButtonTop;
		private int m_nButtonLeft;

		#endregion 

		#region construction

		public MyPictureBox(Control AParent,Rectangle ARect,TButtonPosition APosition)
		{
			Parent = AParent;
			Top = ARect.Top;
			Left = ARect.Left;
			Height = ARect.Height;
			Width = ARect.Width;

			m_ButtonState = TButtonState.bsNormal;
			// Icon rectangle is 16 by 16 at (3,3); OnResize's top plus height plus 3 then gives
			// the same 22 pixel offset the constructor uses.
			m_nButtonTop = 3;
			m_nButtonLeft = 3;
			m_nButtonHeight = 16;
			m_nButtonWidth = 16;

			m_EmbeddedPic = new PictureBox();
			// Parent, not this control, so its place is this box's place on the parent, 22 pixels
			// down.
			m_EmbeddedPic.Parent = Parent;
			m_EmbeddedPic.Top = Top+22;
			m_EmbeddedPic.Left = Left;
			m_EmbeddedPic.Height = Height-22;
			m_EmbeddedPic.Width = Width;
			m_EmbeddedPic.SizeMode = PictureBoxSizeMode.CenterImage;
			m_EmbeddedPic.BackColor = Color.Gray;
		}

		#endregion

		#region methods

		protected override void OnClick(EventArgs e) {
			if (ClickHandler != null) {
				ClickHandler(this,e);
			}
			base.OnClick(e);
		}

		protected virtual void OnButtonClick(ClickEventArgs e) {
			if (BtnClickHandler != null) {
				BtnClickHandler(this,e);
			}
		}


		protected override void OnResize(EventArgs e)
		{
			// With the default icon, the height becomes Height - (3+16+3) = Height - 22; a new
			// ButtonHeight only takes effect at the next resize, and the picture's Top is never
			// moved here.
			if (m_EmbeddedPic != null) 
				m_EmbeddedPic.Height = this.Height-(m_nButtonTop+m_nButtonHeight+3);
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs pe) 
		{
			Graphics gr = pe.Graphics;
			Pen p = new Pen(Color.White);
			Rectangle r;
			SolidBrush sb = new SolidBrush(Color.Gray);

			r = new Rectangle(0,0,Width,Height);
			gr.FillRectangle(sb,r);

			// draw button box
			sb.Color = Color.White;
			// Normal state draws one 16x16 outline and fills its top quarter, 16/4 = 4 pixels, in
			// white.
			if (m_ButtonState == TButtonState.bsNormal) {
				r = new Rectangle(m_nButtonLeft,m_nButtonTop,m_nButtonWidth,m_nButtonHeight);
				gr.DrawRectangle(p,r);
				r = new Rectangle(m_nButtonLeft,m_nButtonTop,m_nButtonWidth,m_nButtonHeight/4);
				gr.FillRectangle(sb,r);
			}
			else {
				// Otherwise two outlines, each 16/2-1 = 7 pixels high; the second starts at
				// 3+8-1+3 = 13, three pixels past where the first one's height ends, and each has
				// its top 4 pixels filled.
				r = new Rectangle(m_nButtonLeft,m_nButtonTop,m_nButtonWidth,m_nButtonHeight/2-1);
				gr.DrawRectangle(p,r);
				r = new Rectangle(m_nButtonLeft,m_nButtonTop,m_nButtonWidth,m_nButtonHeight/4);
				gr.FillRectangle(sb,r);
				r = new Rectangle(m_nButtonLeft,m_nButtonTop+m_nButtonHeight/2-1+3,m_nButtonWidth,m_nButtonHeight/2-1);
				gr.DrawRectangle(p,r);
				r = new Rectangle(m_nButtonLeft,m_nButtonTop+m_nButtonHeight/2-1+3,m_nButtonWidth,m_nButtonHeight/4);
				gr.FillRectangle(sb,r);
			}
			// Pen and brush are released before subscribers run, so PaintAdvanced handlers draw
			// over the finished strip and icon.
			p.Dispose();
			sb.Dispose();

			if (PaintHandler != null) {
				PaintHandler(this,pe);
			}
			base.OnPaint(pe);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The top 20 pixels count as the title strip; a press there toggles the state even
			// with no ButtonClick subscriber, and the event carries the state after the toggle.
			if (e.Y<20) {
				// mouse down in title bar
				if (m_ButtonState == TButtonState.bsNormal)
					m_ButtonState = TButtonState.bsMaximized;
				else
					m_ButtonState = TButtonState.bsNormal;
				
				Invalidate();

				if (BtnClickHandler != null) {
					OnButtonClick(new ClickEventArgs(m_ButtonState));
				}
			}
			
			// Runs for every press, inside or outside the strip, after any toggle and repaint
			// request.
			if (MouseDownHandler != null) {
				MouseDownHandler(this,e);
			}
			
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Y<20) {
				// mouse move in title bar
				Cursor.Current = Cursors.Default;
			}
			else {
				Cursor.Current = Cursors.Default;
			}
			base.OnMouseMove(e);

		}


		#endregion

		#region event definition

		public event MyClickEventHandler ClickAdvanced {
			add {
				ClickHandler += value;
			}
			remove {
				ClickHandler -= value;
			}
    }

		public event MyButtonClickEventHandler ButtonClick {
			add {
				BtnClickHandler += value;
			}
			remove {
				BtnClickHandler -= value;
			}
    }

		public event MyPaintEventHandler PaintAdvanced {
			add {
				PaintHandler += value;
			}
			remove {
				PaintHandler -= value;
			}
		}	
		
		public event MyMouseEventHandler MouseDownAdvanced {
			add {
				MouseDownHandler += value;
			}
			remove {
				MouseDownHandler -= value;
			}
		}	
		#endregion 

		#region property definition

		/// <summary>
		/// Passes straight through to Width, so setting it goes through the normal resize path and
		/// OnResize.
		/// </summary>
		public int WidthAdvanced {
			get { return Width;}
			set { this.Width = value;}
		}

		public int ButtonWidth
		{
			get {return m_nButtonWidth;}
			set {m_nButtonWidth=value;}
		}

		public int ButtonHeight
		{
			get {return m_nButtonHeight;}
			set {m_nButtonHeight=value;}
		}

		public PictureBox EmbeddedPicture
		{
			get {return m_EmbeddedPic;}
			// Replacing the picture sets neither its parent nor its bounds; only its height is
			// adjusted, at the next resize.
			set {m_EmbeddedPic = value;}
		}

		#endregion
	}
}
