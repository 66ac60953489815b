/*
 * Builds and tracks the dockable windows of the main form. The constructor registers the property
 * window as the Properties default view, then creates one diagram window per view of every module
 * and adds each to the view menu. Default views are kept by view type, and every registered window
 * also goes into one flat list used for lookups by name. The property window is told about
 * visibility changes of every registered window and about active-content changes of the dock
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Controller
{
	/// <summary>
	/// Owns the registered dock windows and resolves them by view type, by persisted type name or
	/// by name.
	/// </summary>
	internal class DockContentManager : IDockContentManager
	{
		private readonly IModuleManager _moduleManager;
		private readonly IMainForm _mainForm;
		/// <summary>
		/// Diagram windows in module and view order; they also appear in _dockContents.
		/// </summary>
		private readonly List<DiagramWindow> _diagramWindows = new List<DiagramWindow>();
		private readonly PropertyWindow _propertyWindow;

		private readonly Dictionary<EDefaultViewType, DockContent> _defaultDockContents =
			new Dictionary<EDefaultViewType, DockContent>();

		/// <summary>
		/// Every registered default and diagram window, searched by GetDockContentByName.
		/// </summary>
		private readonly List<DockContent> _dockContents = new List<DockContent>();


		public DockContentManager(IMainForm mainForm, IModuleManager moduleManager, PropertyWindow propertyWindow)
		{
			_propertyWindow = propertyWindow;

			_mainForm = mainForm;
			_moduleManager = moduleManager;

			RegisterDefaultDockContent(EDefaultViewType.Properties, _propertyWindow);
			mainForm.DockPanel.ActiveContentChanged += _propertyWindow.Handle_DockPanelActiveContentChanged;

			mainForm.DefaultViewSelected += MainForm_DefaultViewSelected;
			// Runs last, after the property window is registered, so diagram windows can hook its
			// visibility handler.
			LoadDiagrams();
		}

		/// <summary>
		/// Shows the chosen default view, or warns when no window was registered for that type.
		/// </summary>
		private void MainForm_DefaultViewSelected(object sender, DefaultViewSelectedEventArgs e)
		{
			var dockContent = GetDefaultDockContent(e.ViewType);

			if (dockContent != null)
			{
				_mainForm.ShowDockContent(dockContent);
			}
			else
			{
				System.Windows.Forms.MessageBox.Show($@"Unknown Default View: {e.ViewType}", @"Warning",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Throws InvalidOperationException when the type is already registered, so each view type
		/// maps to exactly one window.
		/// </summary>
		public void RegisterDefaultDockContent(EDefaultViewType type, DockContent dockContent)
		{
			if (_defaultDockContents.ContainsKey(type))
			{
				throw new InvalidOperationException(
					$"Could not register Default Dock Content: Type {type} was already registered");
			}

			_defaultDockContents[type] = dockContent;
			dockContent.VisibleChanged += _propertyWindow.Handle_DockContentVisibleChanged;
			_dockContents.Add(dockContent);
		}

		/// <summary>
		/// Disables the menu entries for all views of the module that raised the event, looked up
		/// by their display names.
		/// </summary>
		private void Module_OnNoDataAvailable(object sender, EventArgs e)
		{
			if (sender is IProjectAnalyserModule module)
			{
				_mainForm.DisableModuleView(
					module.Views.Select(m => m.DisplayName).ToArray());
			}
		}

		public IEnumerable<DiagramWindow> DiagramWindows => _diagramWindows;

		private void LoadDiagrams()
		{
			foreach (var m in _moduleManager.Modules)
			{
				foreach (var v in m.Views)
				{
					var diagram = CreateDiagramWindow(v.View);
					_diagramWindows.Add(diagram);
					_dockContents.Add(diagram);

					_mainForm.AddViewToMenu(v.DisplayName, v.DisplayIcon, diagram);

					diagram.VisibleChanged += _propertyWindow.Handle_DockContentVisibleChanged;
				}

				m.OnNoDataAvailable += Module_OnNoDataAvailable;
			}
		}

		/// <summary>
		/// Controls that implement SDK.IWindowProperties get a DiagramWindowWithProperties; any
		/// other control gets a plain DiagramWindow.
		/// </summary>
		private DiagramWindow CreateDiagramWindow(System.Windows.Forms.UserControl diagramControl)
		{
			var windowProperties = diagramControl as SDK.IWindowProperties;
			if (windowProperties != null)
			{
				var diagramWindow = new DiagramWindowWithProperties();
				diagramWindow.SetDiagramControl(diagramControl);
				diagramWindow.SetWindowProperties(windowProperties);
				return diagramWindow;
			}

			var diagram = new DiagramWindow();
			diagram.SetDiagramControl(diagramControl);
			return diagram;
		}

		/// <summary>
		/// Matches the full type name from Type.ToString() against default windows only. When
		/// nothing matches, FirstOrDefault yields an empty pair, so the result is null.
		/// </summary>
		public IDockContent GetContentFromPersistString(string persistString)
		{
			return
				_defaultDockContents
					.FirstOrDefault(e => e.Value.GetType().ToString() == persistString)
					.Value;
		}

		public DockContent GetDefaultDockContent(EDefaultViewType type)
		{
			if (!_defaultDockContents.ContainsKey(type))
			{
				return null;
			}

			return _defaultDockContents[type];
		}

		/// <summary>
		/// Looks first for a window whose Name matches, then for a diagram window whose control's
		/// short type name matches. SingleOrDefault throws if more than one window matches either
		/// test.
		/// </summary>
		public DockContent GetDockContentByName(string name)
		{
			var dockContent = _dockContents.SingleOrDefault(dc => dc.Name == name);
			if (dockContent != null)
			{
				return dockContent;
			}

			return _dockContents.OfType<DiagramWindow>()
				.SingleOrDefault(dw => dw.DiagramControl.GetType().Name == name);
		}

		/// <summary>
		/// Returns null when the name resolves to no diagram window or its control is not an
		/// IModuleView.
		/// </summary>
		public SDK.Modules.IModuleView GetModuleViewByDockContentName(string dockContentName)
		{
			return (GetDockContentByName(dockContentName) as DiagramWindow)?.DiagramControl as SDK.Modules.IModuleView;
		}
	}
}
