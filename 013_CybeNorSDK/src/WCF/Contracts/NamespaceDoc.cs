namespace CybeNor.SDK.WCF.Contracts {
	/// <summary>
	/// SDK client for Pave-IR Web Service
	/// </summary>
	class NamespaceDoc {
	}
}
