/*
 * Declares an empty internal class in this namespace; it has no members or behavior.
 */
namespace GCDWebService.SDK.WCF
{
  internal class NamespaceDoc
  {

  }
}
