/*
 * Win32 common-dialog messages, counted up from CDM_FIRST. WM_USER (0x0400) plus 100 gives 1124,
 * so CDM_GETFILEPATH is 1125 and CDM_SETDEFEXT is 1130.
 */
namespace Win32Types
{
    internal enum DialogChangeProperties : uint
    {
        CDM_FIRST = 0x0400 + 100,
        CDM_GETSPEC = (CDM_FIRST + 0x0000),
        CDM_GETFILEPATH = (CDM_FIRST + 0x0001),
        CDM_GETFOLDERPATH = (CDM_FIRST + 0x0002),
        CDM_GETFOLDERIDLIST = (CDM_FIRST + 0x0003),
        CDM_SETCONTROLTEXT = (CDM_FIRST + 0x0004),
        CDM_HIDECONTROL = (CDM_FIRST + 0x0005),
        CDM_SETDEFEXT = (CDM_FIRST + 0x0006),
    }
}
