// Stand-in for the DevExpress WinForms controls (DevExpress.XtraBars, DevExpress.XtraEditors), which
// can't be had here: plain WinForms controls with only the members the module and its base call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
  public enum BarItemPaintStyle { CaptionGlyph }

  public class ItemClickEventArgs : EventArgs { }

  public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

  public class BarButtonItem
  {
    public int Id { get; set; }
    public string Caption { get; set; }
    public int ImageIndex { get; set; }
    public BarItemPaintStyle PaintStyle { get; set; }
    public event ItemClickEventHandler ItemClick;

    public void PerformClick()
    {
      if (ItemClick != null)
        ItemClick(this, new ItemClickEventArgs());
    }
  }

  public class BarManager
  {
    public readonly List<BarButtonItem> Items = new List<BarButtonItem>();
  }

  public class LinkPersistInfo
  {
    public LinkPersistInfo(BarButtonItem item) { Item = item; }
    public BarButtonItem Item { get; private set; }
  }

  public class PopupMenu
  {
    public readonly List<LinkPersistInfo> LinksPersistInfo = new List<LinkPersistInfo>();

    public void ShowPopup(Control owner, ImageList images)
    {
      ContextMenuStrip menu = new ContextMenuStrip { ImageList = images };
      foreach (LinkPersistInfo link in LinksPersistInfo)
      {
        BarButtonItem item = link.Item;
        menu.Items.Add(item.Caption, null, delegate { item.PerformClick(); }).ImageIndex = item.ImageIndex;
      }
      menu.Show(owner, 0, owner.Height);
    }
  }
}

namespace DevExpress.XtraEditors
{
  public enum DropDownArrowStyle { Default }

  public class DropDownButton : Button
  {
    private const int ArrowWidth = 16;
    private bool arrowPressed;

    public DropDownButton() { TextImageRelation = TextImageRelation.ImageBeforeText; }

    public DevExpress.XtraBars.PopupMenu DropDownControl { get; set; }
    public DropDownArrowStyle DropDownArrowStyle { get; set; }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      arrowPressed = DropDownControl != null && e.X >= Width - ArrowWidth;
      base.OnMouseDown(e);
    }

    protected override void OnClick(EventArgs e)
    {
      if (!arrowPressed)
        base.OnClick(e);
      else
      {
        arrowPressed = false;
        DropDownControl.ShowPopup(this, ImageList);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      int x = Width - ArrowWidth + 4, y = Height / 2 - 2;
      e.Graphics.FillPolygon(Brushes.Black, new[] { new Point(x, y), new Point(x + 8, y), new Point(x + 4, y + 4) });
    }
  }

  public class SimpleButton : Button { }

  public class LabelControl : Label
  {
    public LabelControl() { AutoSize = true; }
  }

  public class SplitGroupPanel : Panel
  {
    /// <summary>
    /// Here MinSize is only stored and limits nothing. In DevExpress, a panel's MinSize keeps the
    /// user from dragging it narrower than that size.
    /// </summary>
    public int MinSize { get; set; }
  }

  public class SplitContainerControl : Control
  {
    public SplitContainerControl()
    {
      Panel1 = new SplitGroupPanel { Dock = DockStyle.Left };
      Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
      Controls.Add(Panel2);
      Controls.Add(Panel1);
    }

    public SplitGroupPanel Panel1 { get; private set; }
    public SplitGroupPanel Panel2 { get; private set; }

    /// <summary>
    /// This stub draws no splitter bar for the user to drag, unlike DevExpress. The position is
    /// simply Panel1's width, so setting it resizes that panel directly.
    /// </summary>
    public int SplitterPosition
    {
      get { return Panel1.Width; }
      set { Panel1.Width = value; }
    }
  }
}
