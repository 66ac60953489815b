namespace CybeNor.SDK.REST {
    /// <summary>Represents the PaveIR-Webservice rest service. </summary>
    internal class NamespaceDoc { }
}
