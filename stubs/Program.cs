// The start: does the shell's part. It sets the shell's connection from the command line (user, then
// database), creates the module and opens its tool window.
using System;
using System.Windows.Forms;
using Devart.DbForge.Security.Oracle;
using Devart.Shell;
using Devart.Shell.DataObjects;

internal static class Program
{
  [STAThread]
  private static void Main(string[] args)
  {
    ServiceManager.Connection = new DbConnectionSupport { UserId = args[0], Database = args[1] };
    Application.Run(new OracleSecurityManagerModule().OpenToolWindow());
  }
}
