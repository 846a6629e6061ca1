using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace AdvancedControls
{
	/// <summary>
	/// Order of the members matters to SetLocations: bpTop puts the buttons near the bottom of the
	/// area, bpBottom puts them at pTop.
	/// </summary>
	public enum TButtonPosition		{ bpTop, bpMiddle, bpBottom };
	public enum TButtonState		{ bsNormal, bsMaximized, bsMinimized };
	public delegate void MyButtonClickEventHandler(object sender, ClickEventArgs e);

	/// <summary>
	/// Three picture boxes placed on a parent panel to toggle a list between normal and maximized;
	/// it is not itself a control, so its Top, Left, Width and Height are plain fields.
	/// </summary>
	public class MyPictureBox
	{
		/// <summary>
		/// The rectangle is shrunk by a 2 pixel margin on each side, so a 22 pixel wide rect gives
		/// Width 18.
		/// </summary>
		public MyPictureBox(Panel parent, Rectangle rect, TButtonPosition pos)
		{
			Parent = parent;
			Width  = rect.Width-4;
			Top    = rect.Top+2;
			Left   = rect.Left+2;

			Position = pos;
			ButtonHeight = 20;
			ButtonState = TButtonState.bsNormal;

			// BringToFront runs before the parent is set, so it has no effect on the z-order
			// within the panel.
			EmbeddedPicture.BringToFront();
			EmbeddedPicture.Parent = Parent;
			EmbeddedPicture.BackColor = Color.Red;
			EmbeddedPicture.Image = null;
			// Centers a 40 pixel image in the inner width; with Width 18 this gives -11, so the
			// image hangs over the left edge.
			EmbeddedPicture.Left = (Width-40)/2;
			EmbeddedPicture.Top  = 0;
			EmbeddedPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			EmbeddedPicture.AllowDrop = true;
			EmbeddedPicture.SizeMode = PictureBoxSizeMode.StretchImage;

			MaximizedPicture.BringToFront();
			MaximizedPicture.Parent = Parent;
			MaximizedPicture.BackColor = Color.Red;
			MaximizedPicture.Left = (Width-14)/2;
			MaximizedPicture.MouseDown += new MouseEventHandler(OnMouseDown);
			// A missing or unreadable resource leaves the button without an image instead of
			// stopping construction.
			try
			{
				System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
				System.IO.Stream picData = a.GetManifestResourceStream("PcanView.Maximized.bmp");
				MaximizedPicture.Image = new Bitmap(picData);
			}
			catch{}

			MinimizedPicture.Parent = Parent;
			MinimizedPicture.BringToFront();
			MinimizedPicture.BackColor = Color.Red;
			MinimizedPicture.Left = (Width-14)/2;
			MinimizedPicture.MouseDown += new MouseEventHandler(OnMouseDown);
			try
			{
				System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
				System.IO.Stream picData = a.GetManifestResourceStream("PcanView.Minimized.bmp");
				MinimizedPicture.Image = new Bitmap(picData);
			}
			catch{}

			// Height is still 0 here, so the first layout is computed for a zero-height area until
			// the owner calls SetLocations again.
			SetLocations(0, Height);
		}

		/// <summary>
		/// pHeight is used only in the normal state; in any other state the area collapses to 40
		/// pixels. Example for bpMiddle with Height 200 and pTop 0: both buttons sit at 80.
		/// </summary>
		public void SetLocations(int pTop, int pHeight)
		{
			EmbeddedPicture.Top = 0;
			EmbeddedPicture.Left = (Width-40)/2;
			EmbeddedPicture.Width = 40;
			EmbeddedPicture.Height = 80;

			if (ButtonState == TButtonState.bsNormal)
				Height = pHeight;
			else
				Height = 40;

			// Both buttons always share one Top, so only one of them should show an image at a
			// time.
			switch (Position)
			{
				case TButtonPosition.bpTop:
					MinimizedPicture.Top = pTop + Height - 20;
					MaximizedPicture.Top = pTop + Height - 20;
					break;
				case TButtonPosition.bpMiddle:
					MinimizedPicture.Top = pTop + Height / 2 - 20;
					MaximizedPicture.Top = pTop + Height / 2 - 20;
					break;
				case TButtonPosition.bpBottom:
					MinimizedPicture.Top = pTop;
					MaximizedPicture.Top = pTop;
					break;
			}
		}

		/// <summary>
		/// Raises ButtonClick only when a handler is attached; the handler sees the state that was
		/// just set.
		/// </summary>
		private void DoButtonClick(TButtonState bs)
		{
			ClickEventArgs e = new ClickEventArgs();
			e.ButtonState = bs;
			if (ButtonClick != null) ButtonClick(this, e);
		}

		/// <summary>
		/// The state is changed and the layout redone before the event fires, so handlers already
		/// see the new ButtonState.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			// MaximizedPicture clicked
			if ((PictureBox)sender == MaximizedPicture)
			{
				ButtonState = TButtonState.bsMaximized;
				MaximizedPicture.Image = null;
				MinimizedPicture.Image = null;
				// The images are restored from Tag, so a button shows nothing unless its Tag holds
				// a Bitmap.
				EmbeddedPicture.Image = (Bitmap)EmbeddedPicture.Tag;
				SetLocations(Top, Height);
				DoButtonClick(TButtonState.bsMaximized);
			}
			// MinimizedPicture clicked
			else if ((PictureBox)sender == MinimizedPicture)
			{
				ButtonState = TButtonState.bsNormal;
				MaximizedPicture.Image = (Bitmap)MaximizedPicture.Tag;
				MinimizedPicture.Image = null;
				EmbeddedPicture.Image = null;
				SetLocations(Top, Height);
				DoButtonClick(TButtonState.bsNormal);
			}
		}

		public event MyButtonClickEventHandler ButtonClick;

		public Panel Parent;
		public int Top, Left, Width, Height;
		public TButtonPosition Position;
		public TButtonState ButtonState;
		public int ButtonHeight;
		public PictureBox EmbeddedPicture = new PictureBox();
		public PictureBox MaximizedPicture = new PictureBox();
		public PictureBox MinimizedPicture = new PictureBox();

	}
}
