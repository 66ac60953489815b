/*
 * Declares an empty internal class in this namespace; it has no members or behavior.
 */
namespace GCDWebService.SDK.WCF.Contracts
{
  internal class NamespaceDoc
  {

  }
}
