namespace GCDWebService.SDK.Extentions
{
    class NamespaceDoc
    {
    }
}
