/*
 * Tests open the Oracle security manager the same way the start does, through
 * OracleSecurityManagerModule.OpenToolWindow, with the shell's services kept in memory. They check
 * the manager's container, command name, create button, Russian layout, detail labels, deletion
 * and the connected user. ServiceManager is static, so Connection, Options and Shell.IdeType carry
 * over from one test to the next. Each test therefore sets the option or connection it relies on.
 * A test that changes IdeType or the thread's UI culture puts it back afterwards, because other
 * tests read those values.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Devart.DbForge.DbObjects.Oracle;
using Devart.DbForge.Security;
using Devart.DbForge.Security.Oracle;
using Devart.DbForge.Security.UserSettings.Oracle;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.DataObjects;
using Xunit;

public class SecurityManagerTests
{
  // Sets the connection and opens the module's tool window as the start does, and shows it.
  private static OracleSecurityManager Open()
  {
    ServiceManager.Connection = new DbConnectionSupport { UserId = "SCOTT", Database = "ORCL" };
    Form form = new OracleSecurityManagerModule().OpenToolWindow();
    form.Show();
    // OpenToolWindow adds exactly one control to the form, so index 0 is the manager. Showing the
    // form raises OnLoad, which adds the connected user under Users.
    return (OracleSecurityManager)form.Controls[0];
  }

  private static string[] Texts(TreeNodeCollection nodes)
  {
    return nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
  }

  [Fact]
  public void ToolWindowIsOracleManagerOnOracleContainer()
  {
    // GetContainer creates one container per provider id and reuses it afterwards, so sameness
    // proves that the manager took the Oracle provider's cached container.
    Assert.Same(ServiceManager.GetContainer(Constants.OracleProviderId), Open().Container);
    Assert.Null(new OracleSecurityManagerModule().CreateToolWindowControl(Guid.NewGuid()));
  }

  [Fact]
  public void CommandNameHasOraclePrefixUnderDevStudioOnly()
  {
    OracleSecurityManagerModule module = new OracleSecurityManagerModule();
    // IdeType starts as DevStudio, the enum's first member and the default value, so the Oracle
    // prefix is expected before anything changes it.
    Assert.Equal("Oracle.SecurityManager", module.CommandName);
    ServiceManager.Shell.IdeType = IdeType.Standalone;
    Assert.Equal("Database.SecurityManager", module.CommandName);
    // Puts the shared shell back to DevStudio, which other tests expect.
    ServiceManager.Shell.IdeType = IdeType.DevStudio;
  }

  [Fact]
  public void CreateButtonShowsStoredTypeOrUser()
  {
    // A stored "DatabaseRole" choice must appear on the button as the role caption, with the image
    // index that GetImageIndex gives for id 1603.
    ServiceManager.Options.SetValue("OracleOptions", "DefaultCreateSecurityObject", "DatabaseRole");
    OracleSecurityManager manager = Open();
    Assert.Equal(SR.CreateNewRole, manager.btnCreate.Text);
    Assert.Equal(ServiceManager.Images.GetImageIndex(1603), manager.btnCreate.ImageIndex);

    // An unknown stored type such as "Schema" falls back to creating users, and the option is
    // rewritten to "User".
    ServiceManager.Options.SetValue("OracleOptions", "DefaultCreateSecurityObject", "Schema");
    Assert.Equal(SR.CreateNewUser, Open().btnCreate.Text);
    Assert.Equal("User", ServiceManager.Options.GetValue("OracleOptions", "DefaultCreateSecurityObject"));
  }

  [Fact]
  public void RussianLayoutWidensCreateButtonAndLeftPanel()
  {
    CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
    try
    {
      // ShellService.LocaleInfo reads CurrentUICulture, so switching the thread's culture is what
      // the manager sees as the IDE's locale.
      Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
      OracleSecurityManager english = Open();
      Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
      OracleSecurityManager russian = Open();
      Assert.Equal(160, russian.btnCreate.Width);
      // The Russian create button is 160 wide, and Delete starts at 168, which leaves an 8-pixel
      // gap after it.
      Assert.Equal(168, russian.btnDelete.Left);
      Assert.Equal(english.splitterSecurity.Panel1.MinSize + 35, russian.splitterSecurity.Panel1.MinSize);
      Assert.Equal(english.splitterSecurity.SplitterPosition + 35, russian.splitterSecurity.SplitterPosition);
      Assert.Equal(russian.splitterSecurity.Panel1.ClientSize.Width, russian.hierarchyControl.Width);
    }
    finally
    {
      // The culture is thread-wide and other tests assume the original one, so it is restored even
      // when an assertion fails.
      Thread.CurrentThread.CurrentUICulture = culture;
    }
  }

  [Fact]
  public void ChosenItemIsSavedShownAndRepeatedByCreateButton()
  {
    OracleSecurityManager manager = Open();
    // The third menu link is the profile item. Clicking it creates PROFILE1, saves "Profile" and
    // relabels the button.
    manager.pmNewObject.LinksPersistInfo[2].Item.PerformClick();
    Assert.Equal("Profile", ServiceManager.Options.GetValue("OracleOptions", "DefaultCreateSecurityObject"));
    Assert.Equal(SR.CreateNewProfile, manager.btnCreate.Text);
    // No mouse-down came first, so arrowPressed is false and the click reaches CreateClicked
    // instead of opening the menu. The per-type counter then goes from 1 to 2, giving PROFILE2.
    manager.btnCreate.PerformClick();
    Assert.Equal(new[] { "PROFILE1", "PROFILE2" }, Texts(manager.hierarchyControl.Nodes[2].Nodes));
  }

  [Fact]
  public void DetailLabelsFollowEditorAndSelection()
  {
    OracleSecurityManager manager = Open();
    HierarchyControl tree = manager.hierarchyControl;
    manager.AddNewObject("DatabaseRole");
    // A new role is named by its upper-cased type plus the per-type counter, here DATABASEROLE1.
    // Opening its editor fills the two detail labels.
    Assert.Equal(OracleSR.RoleDetails + "DATABASEROLE1", manager.lbEditor.Text + manager.lbTarget.Text);

    // Selecting the Roles collection node itself gives the roles summary and clears the target
    // label.
    tree.SelectNode((INode)tree.Nodes[1], false);
    Assert.Equal(OracleSR.SummaryForRoles, manager.lbEditor.Text);
    Assert.Equal("", manager.lbTarget.Text);

    // The first child of Users is SCOTT, which OnLoad added from the connection.
    INode scott = (INode)tree.Nodes[0].Nodes[0];
    tree.SelectNode(scott, false);
    Assert.Equal(DbStringsRes.UserDetails + "SCOTT", manager.lbEditor.Text + manager.lbTarget.Text);
    // UpdateDetailLabelTextInternal moves the target label to start where the editor label ends,
    // so the two read as one line.
    Assert.Equal(manager.lbEditor.Right, manager.lbTarget.Left);

    tree.SelectNode((INode)tree.Nodes[1].Nodes[0], false);
    // Adding SCOTT to the selection of a role makes a two-node selection. It shows the roles
    // heading with an empty target.
    tree.SelectNode(scott, true);
    Assert.Equal(OracleSR.SelectedRoles, manager.lbEditor.Text);
    Assert.Equal("", manager.lbTarget.Text);
  }

  [Fact]
  public void DeletingUserRemovesItFromOpenObjectPrivilegePage()
  {
    OracleSecurityManager manager = Open();
    HierarchyControl tree = manager.hierarchyControl;
    // This role has the same name as the connected user. The page keys its nodes by text, so the
    // test proves that deleting the role leaves the user's entry on the page.
    HierarchyNode role = new HierarchyNode("SCOTT", new DbPrincipal("DatabaseRole", "SCOTT"));
    tree.Nodes[1].Nodes.Add(role);
    manager.AddNewObject("User");
    // The page is an OracleObjectPrivilegeEditorPage because the type is not "Profile". It was
    // built from the Users nodes at that moment, SCOTT and USER1.
    TreeView page = (OracleObjectPrivilegeEditorPage)manager.CurrentEditorControl.DbObjectEditor.ActiveEditorPage;

    tree.SelectNode(role, false);
    manager.btnDelete.PerformClick();
    Assert.Equal(new[] { "SCOTT", "USER1" }, Texts(page.Nodes));

    // Deleting the user SCOTT, unlike deleting the role, must remove SCOTT from the open page.
    tree.SelectNode((INode)tree.Nodes[0].Nodes[0], false);
    manager.btnDelete.PerformClick();
    Assert.Equal(new[] { "USER1" }, Texts(page.Nodes));
  }

  [Fact]
  public void UsersListTheConnectedUser()
  {
    TreeNode user = Open().hierarchyControl.Nodes[0].Nodes[0];
    Assert.Equal("SCOTT", user.Text);
    // The connected user's node holds an OracleUser, not a plain DbPrincipal.
    Assert.IsType<OracleUser>(((INode)user).NodeObject);
  }
}
