/*
 * Contract for exporters that write a project's data provider to a file.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.SDK {
  public interface IProjectExporter {
    string FileExtension { get; }
    string FileFormatDescription { get; }
    string Name { get; }

    void ExportProject(IProjectDataProvider dataProvider, string fileName);
  }
}
