namespace CybeNor.SDK.WCF {
	/// <summary>
	/// SDK client for Pave-IR Web Service
	/// </summary>
	class NamespaceDoc {
	}
}
