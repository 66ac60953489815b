/*
 * Placement options for an add-on window beside a file dialog, and the numeric identifiers of the
 * standard Windows common file dialog controls.
 */
namespace FileDialogExtenders
{
	public enum AddonWindowLocation
	{
		BottomRight = 0,
		Right = 1,
		Bottom = 2
	}

	internal enum ControlsId
	{
		ButtonOk = 1,
		ButtonCancel = 2,
		ButtonHelp = 1038,
		GroupFolder = 1088,
		LabelFileType = 1089,
		LabelFileName = 1090,
		LabelLookIn = 1091,
		DefaultView = 1121,
		LeftToolBar = 1184,
		ComboFileName = 1148,
		ComboFileType = 1136,
		ComboFolder = 1137,
		CheckBoxReadOnly = 1040
	}
}
