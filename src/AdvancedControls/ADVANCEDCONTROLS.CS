using System;
using System.Windows.Forms;

namespace AdvancedControls
{
  //---------------------------------------------------------------
  // Implementierung der Klasse ClickEventArgs()
  //---------------------------------------------------------------
  public class ClickEventArgs : EventArgs
  {
    private TButtonState m_ButtonState;

    public ClickEventArgs(TButtonState AButtonState)
    {
      m_ButtonState = AButtonState;
    }
    public TButtonState ButtonState
    {
      get
      {
        return(m_ButtonState);
      }
    }
  }

  //---------------------------------------------------------------
  // Implementierung der Klasse MyListViewItem()
  //---------------------------------------------------------------
  class MyListViewItem : ListViewItem
  {
    private CheckBox m_CheckBox;
    private int m_nColIdx;

    public MyListViewItem()
    {
      m_nColIdx = 0;
      m_CheckBox = new CheckBox();       
      m_CheckBox.Height = 13;
      m_CheckBox.Width = 13;
      m_CheckBox.Top = 0;
    }
  }
  //---------------------------------------------------------------
  // Implementierung der Klasse MyListView()
  //---------------------------------------------------------------
  class MyListView : ListView
  {
    public MyListView()
        : base()
    {
    }

	protected override void OnPaint(PaintEventArgs e)
	{
      base.OnPaint(e);
	}

    protected override void OnKeyDown(KeyEventArgs e)
    {
	  if (KeyDownHandler != null)
	  {
		// event will be raised, so tell the world
		KeyDownHandler(this, e);
	  }
      base.OnKeyDown(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
	  base.OnMouseDown(e);	
    }

    protected override void OnItemCheck(ItemCheckEventArgs e)
    {
  	  if (ItemCheckHandler != null)
	  {
		// event will be raised, so tell the world
		ItemCheckHandler(this, e);
	  }
      base.OnItemCheck(e);	
    }

    protected override void OnItemActivate(EventArgs e)
    {
      base.OnItemActivate(e);	
    }

    protected override void OnResize(EventArgs e)
    {
      int n = this.Columns.Count;

      if (n > 0)
      {
        int w = 0;
        for (int i=0; i<n-1; i++)
          w += this.Columns[i].Width;

        this.Columns[n-1].Width = this.ClientSize.Width - w;
      }
      base.OnResize(e);
    }

	public event MyKeyEventHandler KeyDownAdvanced
	{
		add { KeyDownHandler += value; }
		remove { KeyDownHandler -= value; }
	}

	private event MyKeyEventHandler KeyDownHandler;

	public event MyItemEventHandler ItemCheckAdvanced
	{
		add { ItemCheckHandler += value; }
		remove { ItemCheckHandler -= value; }
	}

	private event MyItemEventHandler ItemCheckHandler;
  }
}
