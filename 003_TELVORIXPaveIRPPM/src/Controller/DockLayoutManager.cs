/*
 * Loads, restores and clears the dock panel layout of the main form. Layouts come from an XML
 * string, from the default view configuration, or from a file kept one folder above the user
 * application data path. Windows named in the XML are resolved through the content manager's
 * persist-string lookup. Callers clear the panel before restoring the default view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Views.Contract;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Controller
{
	internal class DockLayoutManager : IDockLayoutManager
	{
		private readonly IMainForm _mainForm;
		private readonly IDockContentManager _contentManager;
		/// <summary>
		/// Resolves to DockPanel.xml in the parent of Application.UserAppDataPath.
		/// </summary>
		private readonly string DOCK_PANEL_PERSISTED_FILE_NAME = Path.Combine(
			System.Windows.Forms.Application.UserAppDataPath, "..", "DockPanel.xml");

		public DockLayoutManager(IMainForm mainForm, IDockContentManager contentManager)
		{
			_mainForm = mainForm;
			_contentManager = contentManager;

			mainForm.RestoreDefaultViewRequested += MainForm_RestoreDefaultViewRequested;
		}

		/// <summary>
		/// Runs through InvokeSafe and clears the current windows before loading. The string is
		/// encoded as UTF-16 bytes so LoadFromXml can read it as a stream.
		/// </summary>
		public void ApplyViewDefinition(string viewXmlConfig)
		{
			_mainForm.InvokeSafe(() =>
			{
				ClearDockContents();

				var stream = new MemoryStream(Encoding.Unicode.GetBytes(viewXmlConfig));
				_mainForm.DockPanel.LoadFromXml(stream, _contentManager.GetContentFromPersistString, true);
			});
		}

		/// <summary>
		/// Does not clear existing windows; MainForm_RestoreDefaultViewRequested clears first.
		/// </summary>
		public void RestoreDefaultView()
		{
			var xmlContent = DefaultParameters.GetInstance().DefaultViewConfig;
			var stream = new MemoryStream(Encoding.Unicode.GetBytes(xmlContent));
			_mainForm.DockPanel.LoadFromXml(stream, _contentManager.GetContentFromPersistString, true);
		}

		/// <summary>
		/// Copies the panel's contents into a list first, because setting DockPanel to null
		/// detaches each window and changes the collection being iterated.
		/// </summary>
		public void ClearDockContents()
		{
			var dockContents = new List<DockContent>();
			foreach (var dockContent in _mainForm.DockPanel.Contents)
			{
				dockContents.Add((DockContent) dockContent);
			}

			foreach (var dockContent in dockContents)
			{
				dockContent.DockPanel = null;
			}
		}


		/// <summary>
		/// Falls back to the default layout only when no file exists. If the file exists but cannot
		/// be loaded, a wrapped exception is thrown and no fallback runs.
		/// </summary>
		public void LoadPersistedDockPanelsOrDefault()
		{
			var isSalvationLoaded = false;

			// Read dockpanel lyout from file if file exists
			if (File.Exists(DOCK_PANEL_PERSISTED_FILE_NAME))
			{
				try
				{
					_mainForm.DockPanel.LoadFromXml(DOCK_PANEL_PERSISTED_FILE_NAME,
						_contentManager.GetContentFromPersistString);
					isSalvationLoaded = true;
				}
				catch (Exception e)
				{
					throw new Exception("Could not init dockpanels from persisted file", e);
				}
			}

			// Restore default layout if dockpanel layout could not be loaded
			if (!isSalvationLoaded)
			{
				try
				{
					RestoreDefaultView();
				}
				catch (Exception e)
				{
					throw new Exception("Could not init dockpanels from Default", e);
				}
			}
		}

		private void MainForm_RestoreDefaultViewRequested(object sender, EventArgs e)
		{
			ClearDockContents();
			RestoreDefaultView();
		}
	}
}
