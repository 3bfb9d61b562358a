// Stand-in for the shell's security framework and object model (Devart.DbForge.*), which can't be
// had here: the security manager's layout, tree, editor and delete behaviour over plain WinForms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Devart.DbForge.DbObjects;
using Devart.DbForge.Security.Controls;
using Devart.DbForge.Security.UserSettings.Oracle;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.DataObjects;

namespace Devart.DbForge.Oracle { }
namespace Devart.DbForge.Oracle.Common { }
namespace Devart.DbForge.Security.Commands { }
namespace Devart.DbForge.Security.RoleSettings { }
namespace Devart.DbForge.Security.RoleSettings.Oracle { }
namespace Devart.DbForge.Security.UserSettings { }
namespace Devart.DbForge.Security.Wizards { }

namespace Devart.DbForge.DbObjects
{
  public interface IDbObject
  {
    string ObjectType { get; }
    string Name { get; }
  }

  public interface IDbObjectCollection
  {
    string ItemType { get; }
  }

  public class DbObjectCollection : IDbObjectCollection
  {
    public DbObjectCollection(string itemType) { ItemType = itemType; }
    public string ItemType { get; private set; }
  }
}

namespace Devart.DbForge.DbObjects.Oracle
{
  public class OracleUser : Devart.DbForge.Security.DbPrincipal
  {
    public OracleUser(IIocContainer container, string database, DbConnectionSupport connectionSupport,
      string serverInformation) : base("User", connectionSupport.UserId) { }
  }
}

namespace Devart.DbForge.Security.UserSettings.Oracle
{
  public class OracleObjectPrivilegeEditorPage : TreeView
  {
    public OracleObjectPrivilegeEditorPage(TreeNodeCollection users)
    {
      foreach (TreeNode user in users)
        Nodes.Add(user.Text, user.Text);
    }

    public void RemoveNode(string name)
    {
      Nodes.RemoveByKey(name);
    }
  }
}

namespace Devart.DbForge.Security.Controls
{
  public class DbObjectEditor
  {
    private readonly IDbObject dbObject;

    public DbObjectEditor(IDbObject dbObject, Control activeEditorPage)
    {
      this.dbObject = dbObject;
      ActiveEditorPage = activeEditorPage;
    }

    public Control ActiveEditorPage { get; private set; }

    public IDbObject GetDbObject() { return dbObject; }
  }

  public class DbSecurityEditorControl : Panel
  {
    public DbSecurityEditorControl(DbObjectEditor dbObjectEditor)
    {
      DbObjectEditor = dbObjectEditor;
      if (dbObjectEditor.ActiveEditorPage != null)
      {
        dbObjectEditor.ActiveEditorPage.Dock = DockStyle.Fill;
        Controls.Add(dbObjectEditor.ActiveEditorPage);
      }
    }

    public DbObjectEditor DbObjectEditor { get; private set; }
  }
}

namespace Devart.DbForge.Security
{
  public enum DbSecurityManagerModes { Selection, Viewer, Editor }

  public static class SR
  {
    public const string CreateNewUser = "Create New User";
    public const string CreateNewRole = "Create New Role";
    public const string CreateNewProfile = "Create New Profile";
  }

  public static class DbStringsRes
  {
    public const string UserDetails = "User details: ";
    public const string SelectedUsers = "Selected users";
  }

  public static class HelpKeywords
  {
    public const string SecurityManager = "SecurityManager";
  }

  public class DbPrincipal : IDbObject
  {
    public DbPrincipal(string objectType, string name) { ObjectType = objectType; Name = name; }
    public string ObjectType { get; private set; }
    public string Name { get; private set; }
  }

  public abstract class SecurityManagerModule
  {
    protected abstract Guid ModuleId { get; }
    protected abstract Guid ToolWindowId { get; }
    protected virtual string ContextPrefix { get { return "Database"; } }

    public string CommandName { get { return ContextPrefix + ".SecurityManager"; } }

    public virtual IToolWindowControl CreateToolWindowControl(Guid windowId) { return null; }

    /// <summary>The shell's way in: the tool window in a form titled with the command name.</summary>
    public Form OpenToolWindow()
    {
      Control control = (Control)CreateToolWindowControl(ToolWindowId);
      Form form = new Form { Text = CommandName, ClientSize = control.Size };
      control.Dock = DockStyle.Fill;
      form.Controls.Add(control);
      return form;
    }
  }

  public abstract class DbSecurityManager : UserControl, IToolWindowControl
  {
    private readonly Dictionary<string, int> created = new Dictionary<string, int>();
    protected internal readonly BarManager barManager = new BarManager();
    protected internal readonly PopupMenu pmNewObject = new PopupMenu();
    protected internal readonly SplitContainerControl splitterSecurity = new SplitContainerControl();
    protected internal readonly DropDownButton btnCreate = new DropDownButton();
    protected internal readonly SimpleButton btnDelete = new SimpleButton();
    protected internal readonly HierarchyControl hierarchyControl = new HierarchyControl();
    protected internal readonly LabelControl lbEditor = new LabelControl();
    protected internal readonly LabelControl lbTarget = new LabelControl();

    protected DbSecurityManager(IIocContainer container, Guid providerId)
    {
      Container = container;
      Size = new Size(640, 400);
      splitterSecurity.Dock = DockStyle.Fill;
      splitterSecurity.SplitterPosition = splitterSecurity.Panel1.MinSize = 216;
      Controls.Add(splitterSecurity);

      btnCreate.Location = new Point(4, 4);
      btnCreate.ImageList = ServiceManager.Images.ImageList;
      btnCreate.DropDownControl = pmNewObject;
      btnCreate.Click += delegate { CreateClicked(); };
      btnDelete.Text = "Delete";
      btnDelete.Click += delegate { DeleteSelected(); };
      Size panel = splitterSecurity.Panel1.ClientSize;
      hierarchyControl.SetBounds(0, 31, panel.Width, panel.Height - 31);
      hierarchyControl.Nodes.Add(new HierarchyNode("Users", new DbObjectCollection("User")));
      hierarchyControl.Nodes.Add(new HierarchyNode("Roles", new DbObjectCollection("DatabaseRole")));
      hierarchyControl.Nodes.Add(new HierarchyNode("Profiles", new DbObjectCollection("Profile")));
      hierarchyControl.SelectionChanged += delegate { OnSelectionChanged(); };
      hierarchyControl.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e)
      {
        IDbObject dbObject = ((INode)e.Node).NodeObject as IDbObject;
        if (dbObject != null)
          OpenEditor(dbObject);
      };
      splitterSecurity.Panel1.Controls.AddRange(new Control[] { btnCreate, btnDelete, hierarchyControl });
      hierarchyControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      lbEditor.Location = lbTarget.Location = new Point(4, 8);
      splitterSecurity.Panel2.Controls.AddRange(new Control[] { lbEditor, lbTarget });
    }

    protected internal new IIocContainer Container { get; private set; }
    protected DbConnectionSupport ConnectionSupport { get { return ServiceManager.Connection; } }
    public string HelpKeyword { get; set; }
    protected internal DbSecurityManagerModes Mode { get; private set; }
    protected internal DbSecurityEditorControl CurrentEditorControl { get; private set; }
    protected abstract DbPrincipal ConnectionCurrentUser { get; }
    protected virtual bool ShowViewerForCollection { get { return false; } }

    protected abstract void CreateClicked();

    protected internal void AddNewObject(string objectType)
    {
      int number;
      created.TryGetValue(objectType, out number);
      created[objectType] = ++number;
      DbPrincipal dbObject = new DbPrincipal(objectType, objectType.ToUpperInvariant() + number);
      hierarchyControl.SelectNode(AddNode(dbObject), false);
      OpenEditor(dbObject);
    }

    protected virtual void OnNodeDeleted(INode node)
    {
      if (CurrentEditorControl != null && CurrentEditorControl.DbObjectEditor.GetDbObject() == node.NodeObject)
      {
        CurrentEditorControl.Dispose();
        CurrentEditorControl = null;
      }
    }

    protected virtual void UpdateDetailLabelTextInternal(bool clear)
    {
      if (clear)
        lbEditor.Text = lbTarget.Text = string.Empty;
      lbTarget.Left = lbEditor.Right;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      AddNode(ConnectionCurrentUser);
    }

    private HierarchyNode AddNode(IDbObject dbObject)
    {
      HierarchyNode node = new HierarchyNode(dbObject.Name, dbObject);
      foreach (HierarchyNode collection in hierarchyControl.Nodes)
        if (((IDbObjectCollection)collection.NodeObject).ItemType == dbObject.ObjectType)
        {
          collection.Nodes.Add(node);
          collection.Expand();
        }
      return node;
    }

    private void OpenEditor(IDbObject dbObject)
    {
      if (CurrentEditorControl != null)
        CurrentEditorControl.Dispose();
      OracleObjectPrivilegeEditorPage page = dbObject.ObjectType == "Profile" ? null
        : new OracleObjectPrivilegeEditorPage(hierarchyControl.Nodes[0].Nodes);
      CurrentEditorControl = new DbSecurityEditorControl(new DbObjectEditor(dbObject, page));
      Size size = splitterSecurity.Panel2.ClientSize;
      CurrentEditorControl.SetBounds(0, 30, size.Width, size.Height - 30);
      splitterSecurity.Panel2.Controls.Add(CurrentEditorControl);
      CurrentEditorControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      Mode = DbSecurityManagerModes.Editor;
      UpdateDetailLabelTextInternal(false);
    }

    private void OnSelectionChanged()
    {
      IList<INode> nodes = hierarchyControl.SelectedNodes;
      Mode = nodes.Count == 1 && nodes[0].NodeObject is IDbObjectCollection && ShowViewerForCollection
        ? DbSecurityManagerModes.Viewer : DbSecurityManagerModes.Selection;
      UpdateDetailLabelTextInternal(false);
    }

    private void DeleteSelected()
    {
      foreach (INode node in new List<INode>(hierarchyControl.SelectedNodes))
        if (node.NodeObject is IDbObject)
        {
          ((TreeNode)node).Remove();
          OnNodeDeleted(node);
        }
      hierarchyControl.SelectNode(null, false);
      UpdateDetailLabelTextInternal(true);
    }
  }
}
