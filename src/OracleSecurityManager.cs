using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.DataObjects;

using Devart.DbForge.DbObjects;
using Devart.DbForge.DbObjects.Oracle;
using Devart.DbForge.Oracle;
using Devart.DbForge.Security;
using Devart.DbForge.Security.Controls;
using Devart.DbForge.Security.RoleSettings;
using Devart.DbForge.Security.RoleSettings.Oracle;
using Devart.DbForge.Security.UserSettings;
using Devart.DbForge.Security.UserSettings.Oracle;

namespace Devart.DbForge.Security.Oracle
{
  /// <summary>
  /// A Oracle-specific control for managing database security.
  /// </summary>
	internal class OracleSecurityManager : DbSecurityManager
	{
    #region Components and variables

    private System.ComponentModel.IContainer components;
    private BarButtonItem btCreateUser;
    private BarButtonItem btCreateRole;
    private BarButtonItem btCreateProfile;
    private BarButtonItem currentButton;
    
    #endregion

    /// <summary>
    /// Initializes a new instance of
    /// the <see cref="OracleSecurityManager"/> class.
    /// </summary>
    /// <param name="container">Service container.</param>
    public OracleSecurityManager(IIocContainer container)
      : base(container, Constants.OracleProviderId)
    {
      InitializeComponent();
      HelpKeyword = HelpKeywords.SecurityManager;

      btCreateUser.ImageIndex = ServiceManager.Images.GetImageIndex(1600);
      btCreateUser.Caption = SR.CreateNewUser;

      btCreateRole.ImageIndex = ServiceManager.Images.GetImageIndex(1603);
      btCreateRole.Caption = SR.CreateNewRole;

      btCreateProfile.ImageIndex = ServiceManager.Images.GetImageIndex(1608);
      btCreateProfile.Caption = SR.CreateNewProfile;

      // For a Russian UI the create button and the left splitter panel grow by the same 35 pixels.
      // The delete button shifts right by that amount so it stays clear of the wider create
      // button, and the tree is re-fitted to the panel's new client width.
      if (ServiceManager.Shell.LocaleInfo.TwoLetterISOLanguageName.Equals("ru", StringComparison.InvariantCultureIgnoreCase))
      {
        splitterSecurity.Width = splitterSecurity.Width + 35;
        splitterSecurity.SplitterPosition = splitterSecurity.SplitterPosition + 35;
        splitterSecurity.Panel1.MinSize = splitterSecurity.Panel1.MinSize + 35;
        btnCreate.Width = btnCreate.Width + 35;
        btnDelete.Left = btnDelete.Left + 35;
        hierarchyControl.Width = splitterSecurity.Panel1.ClientSize.Width;
      }
      // A missing or unknown stored name is accepted here, because ChangeCurrentButton falls back
      // to "User". A stored value that is not a string makes the cast throw.
      string buttonName = (string)ServiceManager.Options.GetValue("OracleOptions", "DefaultCreateSecurityObject");
      ChangeCurrentButton(buttonName);
    }

    #region Overridden members

    /// <summary>
    /// Gets the principal representing the current security manager connection.
    /// </summary>
    /// <value>A <see cref="DbPrincipal"/> object.</value>
    protected override DbPrincipal ConnectionCurrentUser
    {
      get
      {
        // A new principal is built on every read, so callers never share an instance.
        return new OracleUser(Container, ConnectionSupport.Database,
          ConnectionSupport, ConnectionSupport.ServerInformation);
      }
    }

    /// <summary>
    /// Gets a value indicating whether a
    /// <see cref="TabbedSecurityObjectViewer"/> should be used for showing the information
    /// about the collection of principals.
    /// </summary>
    /// <value>
    /// If <b>true</b>, a <see cref="TabbedSecurityObjectViewer"/> should be used.
    /// </value>
    protected override bool ShowViewerForCollection
    {
      get { return true; }
    }

    /// <summary>
    /// Creates a new security object.
    /// </summary>
    protected override void CreateClicked()
    {
      // Repeats the drop-down item last chosen, which saves that choice again and adds the
      // matching object.
      this.currentButton.PerformClick();
    }

    /// <summary>
    /// Updates the text of the details that are about the current security object.
    /// </summary>
    /// <param name="clear">If <b>true</b>, an empty string is set to the text.</param>
    protected override void UpdateDetailLabelTextInternal(bool clear)
    {
      if (Mode == DbSecurityManagerModes.Editor)
      {
        IDbObject dbObject = CurrentEditorControl != null ?
          CurrentEditorControl.DbObjectEditor.GetDbObject() : null;

        if (dbObject != null)
        {
          
          // Any object type other than "User" or "DatabaseRole" gets the profile caption.
          lbEditor.Text = (dbObject.ObjectType == "User")
                            ? DbStringsRes.UserDetails
                            : ((dbObject.ObjectType == "DatabaseRole")
                                ? OracleSR.RoleDetails
                                : OracleSR.ProfileDetails);
          lbTarget.Text = dbObject.Name;
        }
        else
          lbTarget.Text = string.Empty;
      }
      else if (Mode == DbSecurityManagerModes.Viewer)
      {
        // Viewer mode requires at least one selected node whose object is a collection. If there
        // is none, the index or the cast throws.
        IDbObjectCollection collection =
          (IDbObjectCollection)hierarchyControl.SelectedNodes[0].NodeObject;
        lbEditor.Text = (collection.ItemType == "User")
                          ? OracleSR.SummaryForUsers
                          : ((collection.ItemType == "DatabaseRole")
                              ? OracleSR.SummaryForRoles
                              : OracleSR.SummaryForProfiles);
        lbTarget.Text = string.Empty;
        // Returns without calling the base, so the base never touches the labels for a collection
        // summary.
        return;
      }
      else
      {
        IList<INode> nodes = hierarchyControl.SelectedNodes;
        IDbObject dbObject = nodes.Count > 0 ? nodes[0].NodeObject as IDbObject : null;
        if (dbObject == null)
          lbTarget.Text = string.Empty;
        else if (nodes.Count == 1)
        {
          lbEditor.Text = (dbObject.ObjectType == "User")
                            ? DbStringsRes.UserDetails
                            : ((dbObject.ObjectType == "DatabaseRole")
                                ? OracleSR.RoleDetails
                                : OracleSR.ProfileDetails);
          lbTarget.Text = dbObject.Name;
          // A single selection keeps the name directly after the caption and skips the base
          // update.
          lbTarget.Left = lbEditor.Right;
          return;
        }
        else
        {
          // With several nodes selected, the caption comes from the first node's type only. A
          // mixed selection is labelled by whichever node comes first.
          lbTarget.Text = string.Empty;
          lbEditor.Text = (dbObject.ObjectType == "User")
                            ? DbStringsRes.SelectedUsers
                            : ((dbObject.ObjectType == "DatabaseRole")
                                ? OracleSR.SelectedRoles
                                : OracleSR.SelectedProfiles);
        }
      }
      base.UpdateDetailLabelTextInternal(clear);
    }

    #endregion

    /// <summary>
    /// Changes the button named <paramref name="buttonName" /> current button.
    /// </summary>
    /// <param name="buttonName">The name of the button to make current.</param>
    private void ChangeCurrentButton(string buttonName)
    {
      // Any name other than "Profile" or "DatabaseRole", including null, becomes "User". That
      // normalised name is what gets saved, so the option only ever holds one of the three names.
      switch(buttonName)
      {
        case "Profile":
          currentButton = btCreateProfile;
          btnCreate.Text = btCreateProfile.Caption;
          btnCreate.ImageIndex = btCreateProfile.ImageIndex;
          break;
        case "DatabaseRole":
          currentButton = btCreateRole;
          btnCreate.Text = btCreateRole.Caption;
          btnCreate.ImageIndex = btCreateRole.ImageIndex;
          break;
        default:
          buttonName = "User";
          currentButton = btCreateUser;
          btnCreate.Text = btCreateUser.Caption;
          btnCreate.ImageIndex = btCreateUser.ImageIndex;
          break;
      }
      ServiceManager.Options.SetValue("OracleOptions", "DefaultCreateSecurityObject", 
        buttonName);
    }

    protected override void OnNodeDeleted(INode node)
    {
      // While the control is disposing, the base handler and the privilege page are both skipped.
      if (Disposing)
        return;
      base.OnNodeDeleted(node);
      IDbObject dbObject = node.NodeObject as IDbObject;
      // Only a deleted user is purged from an open object-privilege page. Role and profile
      // deletions stop after the base handler.
      if (dbObject == null || dbObject.ObjectType != "User")
        return;
      DbSecurityEditorControl editor = CurrentEditorControl as DbSecurityEditorControl;
      if (editor == null)
        return;
      OracleObjectPrivilegeEditorPage objectPrivilegeEditorPage =
        editor.DbObjectEditor.ActiveEditorPage as OracleObjectPrivilegeEditorPage;
      if (objectPrivilegeEditorPage == null)
        return;
      objectPrivilegeEditorPage.RemoveNode(dbObject.Name);
    }

    #region Event handlers

    /// <summary>
    /// Handles the ItemClick event of the btCreateUser item.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
    private void btCreateUser_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The choice is saved and shown on the create button before the object is added.
      ChangeCurrentButton("User");
      AddNewObject("User");
    }

    /// <summary>
    /// Handles the ItemClick event of the btCreateRole item.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
    private void btCreateRole_ItemClick(object sender, ItemClickEventArgs e)
    {
      ChangeCurrentButton("DatabaseRole");
      AddNewObject("DatabaseRole");
    }

    /// <summary>
    /// Handles the ItemClick event of the btCreateProfile item.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ItemClickEventArgs"/> instance containing the event data.</param>
    private void btCreateProfile_ItemClick(object sender, ItemClickEventArgs e)
    {
      ChangeCurrentButton("Profile");
      AddNewObject("Profile");
    }

    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    /// true if managed resources should be disposed; otherwise,false.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.btCreateUser = new BarButtonItem();
      this.btCreateRole = new BarButtonItem();
      this.btCreateProfile = new BarButtonItem();

      this.SuspendLayout();

      this.barManager.Items.Add(btCreateUser);
      this.barManager.Items.Add(btCreateRole);
      this.barManager.Items.Add(btCreateProfile);

      this.btCreateUser.Id = 10;
      this.btCreateUser.ItemClick += new ItemClickEventHandler(this.btCreateUser_ItemClick);
      this.btCreateUser.PaintStyle = BarItemPaintStyle.CaptionGlyph;

      this.btCreateRole.Id = 11;
      this.btCreateRole.ItemClick += new ItemClickEventHandler(this.btCreateRole_ItemClick);
      this.btCreateRole.PaintStyle = BarItemPaintStyle.CaptionGlyph;

      this.btCreateProfile.Id = 12;
      this.btCreateProfile.ItemClick += new ItemClickEventHandler(this.btCreateProfile_ItemClick);
      this.btCreateProfile.PaintStyle = BarItemPaintStyle.CaptionGlyph;

      pmNewObject.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(btCreateUser));
      pmNewObject.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(btCreateRole));
      pmNewObject.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(btCreateProfile));

      this.btnCreate.DropDownArrowStyle = DropDownArrowStyle.Default;

      this.btnCreate.Size = new System.Drawing.Size(125, 23);
      this.btnDelete.Location = new System.Drawing.Point(133, 4);
      this.btnDelete.Size = new System.Drawing.Size(75, 23);
      
      this.Name = "OracleSecurityManager";
      this.ResumeLayout(false);
    }
    #endregion
  }
}
