using System;
using System.Windows.Forms;
using Devart.DbForge.Security.Oracle;
using Devart.Shell;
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
    return (OracleSecurityManager)form.Controls[0];
  }

  [Fact]
  public void ToolWindowIsOracleManagerOnOracleContainer()
  {
    Assert.Same(ServiceManager.GetContainer(Constants.OracleProviderId), Open().Container);
    Assert.Null(new OracleSecurityManagerModule().CreateToolWindowControl(Guid.NewGuid()));
  }

  [Fact]
  public void CommandNameHasOraclePrefixUnderDevStudioOnly()
  {
    OracleSecurityManagerModule module = new OracleSecurityManagerModule();
    Assert.Equal("Oracle.SecurityManager", module.CommandName);
    ServiceManager.Shell.IdeType = IdeType.Standalone;
    Assert.Equal("Database.SecurityManager", module.CommandName);
    ServiceManager.Shell.IdeType = IdeType.DevStudio;
  }
}
