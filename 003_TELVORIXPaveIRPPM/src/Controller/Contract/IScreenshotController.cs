/*
 * Operations for driving the user interface while screenshots are made. They cover resizing the
 * form and positioning the mouse, and opening and closing menus and context menus by name. They
 * also select or hide views, switch the profile editor mode, zoom the map, and convert view
 * coordinates to screen coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;

namespace TELVORIX.PaveIR.PPM.Controller.Contract
{
	internal interface IScreenshotController
	{
		void ZoomMapToArea(RectLatLng rect);
		Rectangle GetFormBounds();
		void ZoomMapToCurrentProject();
		void CloseProfileContextMenu();
		Rectangle OpenProfileContextMenu(int v1, int v2);
		void ToggleBadSpotFilter();
		void SetSize(Size size);
		void SetMousePositionInMainForm(int x, int y);
		void InvokeSafe(Action p);
		void CloseAllMenus();
		Point ConvertToScreenCoordinates(Point viewCoordinates);
		void HideView<T>();
		void OpenContextMenu(string name, Point location, string entryName, string subEntryName);
		void SelectView(string name);
		void OpenMenu(string mainMenu, string mainMenuEntry, string subEntry);
		void SetEditorMode(EProfileEditorMode editorMode);
		void ShowFormWithMainAsParent(Form createReportDlg);
		void CloseProject();
		void CloseContextMenu(string name);
		Rectangle GetViewScreenBounds(string name);
	}
}
