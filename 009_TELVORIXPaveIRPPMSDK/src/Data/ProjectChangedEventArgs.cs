/*
 * Event data that tells handlers which of these changed: the project, its data, or other projects.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
	public class ProjectChangedEventArgs : EventArgs
	{
		readonly bool projectChanged;
		readonly bool dataChanged;
		readonly bool otherProjectsChanged;

		public bool ProjectChanged
		{
			get { return projectChanged; }
		}

		public bool DataChanged
		{
			get { return dataChanged; }
		}

		public bool OtherProjectsChanged
		{
			get { return otherProjectsChanged; }
		}

		/// <summary>
		/// The arguments run data, project, other, which differs from the property order, so the
		/// first flag sets DataChanged.
		/// </summary>
		public ProjectChangedEventArgs(bool data, bool project, bool other)
		{
			projectChanged = project;
			dataChanged = data;
			otherProjectsChanged = other;
		}
	}
}
