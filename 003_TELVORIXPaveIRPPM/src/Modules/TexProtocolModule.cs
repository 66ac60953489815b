/*
 * Builds the "Tex" report section from values a user enters in a modal InputForm. CreateReportData
 * shows the dialog and, if the form returns a result row, appends one text element per field in a
 * fixed order. The letting date is first turned into a short date string. If there is no result,
 * the module comes back with no items.
 */
using System;
using System.Data;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Modules.Forms;

namespace TELVORIX.PaveIR.PPM.Modules
{
    /// <summary>
    /// Modul zur Erstellung eines Protokolls aus den Benutzereingaben eines Dialogs.
    /// </summary>
    class TexProtocolModule : DefaultProjectAnalyserModule
    {
        public TexProtocolModule()
            : base("Tex")
        {
        }

        /// <summary>
        /// Copies one column of the dialog result into a text element keyed by the column name. A
        /// null value becomes an empty string.
        /// </summary>
        private void addModuleElement(ModuleElement module, DataRowView userInput, string name)
        {
            TextElement txt = new TextElement();
            txt.key = name;
            if (userInput[name] != null)
            {
                txt.Value = userInput[name].ToString();
            }
            else
            {
                txt.Value = "";
            }
            module.Items.Add(txt);
        }

        /// <summary>
        /// Used for values that are computed before they are added, such as the formatted letting
        /// date.
        /// </summary>
        private void addModuleElement(ModuleElement module, string name, string value)
        {
            TextElement txt = new TextElement();
            txt.key = name;
            txt.Value = value;
            module.Items.Add(txt);
        }

        public override ModuleElement CreateReportData()
        {
            ModuleElement module = new ModuleElement();
            module.key = "Tex";

            // Dialog
            InputForm frmMao = new InputForm();
            frmMao.SetDataProvider(ProjectManager.CurrentProject);
            // ShowDialog blocks until the form closes, so Result is read only after the user has
            // finished.
            frmMao.ShowDialog();

            if (frmMao.Result != null)
            {
                string lettingDateShortForm = string.Empty;
                object oLettingDate = frmMao.Result["LettingDate"];

                // Any value that is not a DateTime leaves the letting date as an empty string.
                // ToShortDateString formats it in the current culture.
                if (oLettingDate is DateTime)
                {
                    DateTime dt = (DateTime)oLettingDate;
                    lettingDateShortForm = dt.ToShortDateString();
                }

                // Hinweis: Die Reihenfolge ist, bis auf wenige Ausnahmen, genau so,
                // wie das Dokument in Word aufgebaut ist. Ich somit darf die nicht ohne weiteres geändert werden.
                addModuleElement(module, frmMao.Result, "ReportName");
                addModuleElement(module, frmMao.Result, "ProfileID");
                addModuleElement(module, frmMao.Result, "ProfileNumber");
                addModuleElement(module, frmMao.Result, "Status");
                addModuleElement(module, frmMao.Result, "County");
                addModuleElement(module, frmMao.Result, "TestedBy");
                addModuleElement(module, frmMao.Result, "TestLocation");
                addModuleElement(module, frmMao.Result, "MaterialCode");
                addModuleElement(module, frmMao.Result, "MaterialName");
                addModuleElement(module, frmMao.Result, "Producer");
                addModuleElement(module, frmMao.Result, "AreaEngineer");
                addModuleElement(module, frmMao.Result, "ProfileDate");
                // The formatted string takes the place of the raw column value, at the position
                // the field order needs.
                addModuleElement(module, "LettingDate", lettingDateShortForm);
                addModuleElement(module, frmMao.Result, "ControllingCSJ");
                addModuleElement(module, frmMao.Result, "SpecYear");
                addModuleElement(module, frmMao.Result, "SpecItem");
                addModuleElement(module, frmMao.Result, "SpecialProvision");
                addModuleElement(module, frmMao.Result, "MixType");
                addModuleElement(module, frmMao.Result, "ProjectManager");
            }
            // The module is returned even when the dialog produced no result, so a report always
            // gets a "Tex" element.
            return module;
        }
    }
}
