using System;

namespace Devart.DbForge.Security.Oracle
{
  /// <summary>
  /// Identifiers of the Oracle security provider, module and tool window.
  /// </summary>
  internal static class Constants
  {
    public static readonly Guid OracleProviderId = new Guid("ad2a4157-5916-4746-8e59-eb33b2e2775e");
    public static readonly Guid OracleSecurityManagerModuleId = new Guid("47902920-ae8c-4a41-857e-e04575facf98");
    public static readonly Guid OracleSecurityManagerToolWindowId = new Guid("71ccb597-e008-40c7-a8e6-568596b0151d");
  }
}
