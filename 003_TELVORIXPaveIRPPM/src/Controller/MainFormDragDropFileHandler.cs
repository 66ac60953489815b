/*
 * Lets the main form open a project when a project file is dropped on it. DragEnter accepts
 * exactly one dropped file ending in ".paveproj" and shows the move cursor. Windows Forms raises
 * DragDrop only when that effect is not None. DragDrop then wraps the path in project meta
 * information with an empty Guid and hands it to the project manager to load.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Controller
{
    class MainFormDragDropFileHandler
    {
        private readonly IProjectManager _projectManager;
        
        public MainFormDragDropFileHandler(IProjectManager projectManager, Form mainForm)
        {
            _projectManager = projectManager;

            mainForm.DragEnter += Mainform_DragEnter;
            mainForm.DragDrop += Mainform_DragDrop;
        }

        private void Mainform_DragDrop(object sender, DragEventArgs e)
        {
            var s = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (s != null && s.Length == 1)
            {
                string path = s.First();
                ProjectMetaInformationBuilder builder = new ProjectMetaInformationBuilder(Guid.Empty, path);
                _projectManager.LoadProject(builder.Create());
            }
        }

        private void Mainform_DragEnter(object sender, DragEventArgs e)
        {
            var s = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (s != null && s.Length == 1)
            {
                string path = s.First();

                // GetExtension keeps the dot and the comparison is ordinal, so "a.PAVEPROJ" or a
                // path with no extension is refused.
                if (Path.GetExtension(path) == ".paveproj")
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
    }
}
