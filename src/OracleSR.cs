/*
 * Holds the fixed English captions for the role and profile detail labels, the per-collection
 * summaries and the multi-selection headings; the tests compare the manager's label texts with
 * them.
 */
namespace Devart.DbForge.Security.Oracle
{
  /// <summary>
  /// Captions of the Oracle security manager.
  /// </summary>
  internal static class OracleSR
  {
    public const string RoleDetails = "Role details: ";
    public const string ProfileDetails = "Profile details: ";
    public const string SummaryForUsers = "Summary for users";
    public const string SummaryForRoles = "Summary for roles";
    public const string SummaryForProfiles = "Summary for profiles";
    public const string SelectedRoles = "Selected roles";
    public const string SelectedProfiles = "Selected profiles";
  }
}
