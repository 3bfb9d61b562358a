/*
 * Plugs the Oracle security manager into the shell as a module with its own tool window, and
 * builds that window's control when the shell asks for it.
 */
using System;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.DataObjects;

using Devart.DbForge.Oracle.Common;
using Devart.DbForge.Security;
using Devart.DbForge.Security.Commands;
using Devart.DbForge.Security.Controls;
using Devart.DbForge.Security.Oracle;
using Devart.DbForge.Security.RoleSettings.Oracle;
using Devart.DbForge.Security.UserSettings.Oracle;
using Devart.DbForge.Security.Wizards;

namespace Devart.DbForge.Security.Oracle
{
	internal class OracleSecurityManagerModule : SecurityManagerModule
	{
    protected override Guid ModuleId
    {
      get { return Constants.OracleSecurityManagerModuleId; }
    }

    protected override Guid ToolWindowId
    {
      get { return Constants.OracleSecurityManagerToolWindowId; }
    }

    protected override string ContextPrefix
    {
      get
      {
        // Only the DevStudio IDE type gets the fixed "Oracle" prefix; every other IDE type keeps
        // the base prefix.
        if (ServiceManager.Shell.IdeType == IdeType.DevStudio)
          return "Oracle";
        return base.ContextPrefix;
      }
    }

    public override IToolWindowControl CreateToolWindowControl(Guid windowId)
    {
      // The control gets the Oracle provider's container, matching the provider id its constructor
      // passes to the base class; other window ids fall through to the base module.
      if (windowId == ToolWindowId)
        return new OracleSecurityManager(ServiceManager.GetContainer(Constants.OracleProviderId));
      return base.CreateToolWindowControl(windowId);
    }
	}
}
