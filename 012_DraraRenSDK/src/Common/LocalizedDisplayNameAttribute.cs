using System;
using System.ComponentModel;

namespace DraraRen.SDK.Common
{
	/// <summary>
	/// Display name given by a string resource key; ResourceTable names the table holding the key.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		public LocalizedDisplayNameAttribute(string key)
			: base(key)
		{ }

		public string ResourceTable { get; set; }
	}
}
