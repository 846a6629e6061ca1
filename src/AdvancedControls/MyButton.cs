/*
 * A button that hands its paint arguments to PaintAdvanced subscribers before the base paint code
 * and the standard Paint event run.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace AdvancedControls
{
	internal class MyButton : Button
	{
		private event MyPaintEventHandler PaintHandler;

		public MyButton()
		{
     }

    protected override void OnPaint(PaintEventArgs pe) {
			if (PaintHandler != null) {
				PaintHandler(this,pe);
  		}
  	  base.OnPaint(pe);
    }
    
  	public event MyPaintEventHandler PaintAdvanced {
      add {
        PaintHandler += value;
      }
      remove  {
        PaintHandler -= value;
      }
    }

  }
}
