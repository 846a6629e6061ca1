using System;
using System.Windows.Forms;

namespace AdvancedControls
{
	//------------- public definitions

	/// public data types
	/// 
	public enum TButtonPosition {bpTop, bpBottom};
	/// <summary>
	/// bsNone is 0 and so the default value of an unassigned TButtonState.
	/// </summary>
	public enum TButtonState {bsNone, bsUndefined, bsNormal, bsMaximized};

	/// request a click on a TImageButton control
	/// comes from TImageBitmap and moves on to TImageView
	public delegate void MyButtonClickEventHandler(object sender, ClickEventArgs e);

	/// Defines the delegate for standard Windows-Events
	/// just to get the type conversion from Control.Click : EventHandler
	/// into AdvancedControl.MyClick ...
	/// 
	public delegate void MyClickEventHandler(object sender, System.EventArgs e);
	/// <summary>
	/// These mirror the standard handler signatures, so one method fits both, but an instance of
	/// one delegate type cannot be assigned to the other without wrapping.
	/// </summary>
	public delegate void MyKeyEventHandler(object sender, System.Windows.Forms.KeyEventArgs e);
	public delegate void MyMouseEventHandler(object sender, System.Windows.Forms.MouseEventArgs e);
	public delegate void MyItemEventHandler(object sender, System.Windows.Forms.ItemCheckEventArgs e);
	public delegate void MyPaintEventHandler(object sender, PaintEventArgs e);
}
