/*
 * Empty class in this namespace; it declares no members at all.
 */
namespace GCDWebService.SDK.JSON
{
    class NamespaceDoc
    {
    }
}
