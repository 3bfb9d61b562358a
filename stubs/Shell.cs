// Stand-in for the IDE shell (Devart.Shell, .Controls, .DataObjects), which can't be had here: its
// services kept in memory, its open connection as the start sets it, and its tree over a TreeView.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Devart.Shell.DataObjects;

namespace Devart.Shell
{
  public enum IdeType { DevStudio, Standalone }

  public interface IIocContainer { }

  public interface IToolWindowControl { }

  public class IocContainer : IIocContainer { }

  public class ShellService
  {
    public IdeType IdeType { get; set; }
    public CultureInfo LocaleInfo { get { return CultureInfo.CurrentUICulture; } }
  }

  public class ImageService
  {
    public readonly ImageList ImageList = new ImageList();

    public int GetImageIndex(int id)
    {
      string key = id.ToString();
      if (!ImageList.Images.ContainsKey(key))
        ImageList.Images.Add(key, new Bitmap(16, 16));
      return ImageList.Images.IndexOfKey(key);
    }
  }

  public class OptionService
  {
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public object GetValue(string category, string name)
    {
      object value;
      values.TryGetValue(category + "/" + name, out value);
      return value;
    }

    public void SetValue(string category, string name, object value)
    {
      values[category + "/" + name] = value;
    }
  }

  public static class ServiceManager
  {
    private static readonly Dictionary<Guid, IIocContainer> containers = new Dictionary<Guid, IIocContainer>();

    public static readonly ShellService Shell = new ShellService();
    public static readonly ImageService Images = new ImageService();
    public static readonly OptionService Options = new OptionService();

    public static DbConnectionSupport Connection;

    public static IIocContainer GetContainer(Guid providerId)
    {
      IIocContainer container;
      if (!containers.TryGetValue(providerId, out container))
        containers[providerId] = container = new IocContainer();
      return container;
    }
  }
}

namespace Devart.Shell.DataObjects
{
  public class DbConnectionSupport
  {
    public string UserId { get; set; }
    public string Database { get; set; }
    public string ServerInformation { get; set; }
  }
}

namespace Devart.Shell.Controls
{
  public interface INode
  {
    object NodeObject { get; }
  }

  public class HierarchyNode : TreeNode, INode
  {
    public HierarchyNode(string text, object nodeObject) : base(text) { NodeObject = nodeObject; }
    public object NodeObject { get; private set; }
  }

  public class HierarchyControl : TreeView
  {
    private readonly List<INode> selectedNodes = new List<INode>();

    public IList<INode> SelectedNodes { get { return selectedNodes; } }

    public event EventHandler SelectionChanged;

    public void SelectNode(INode node, bool add)
    {
      if (!add)
      {
        foreach (TreeNode selected in selectedNodes)
          selected.BackColor = Color.Empty;
        selectedNodes.Clear();
      }
      if (node != null && !selectedNodes.Contains(node))
      {
        selectedNodes.Add(node);
        ((TreeNode)node).BackColor = Color.LightSteelBlue;
      }
      if (SelectionChanged != null)
        SelectionChanged(this, EventArgs.Empty);
    }

    protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
    {
      base.OnNodeMouseClick(e);
      SelectNode(e.Node as INode, ModifierKeys == Keys.Control);
    }
  }
}
