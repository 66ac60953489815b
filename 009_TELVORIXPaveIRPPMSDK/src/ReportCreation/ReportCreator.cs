using System;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation
{
    /// <summary>
    /// Builds a PDF as a list of pages with one current page; the constructor always leaves one
    /// page selected.
    /// </summary>
    public class ReportCreator
    {
        public PageRenderer CurrentPage
        {
            // Throws if the index has been moved outside the page list.
            get { return _pages[_currentPageIndex]; }
        }

        /// <summary>
        /// Read only when a page is created, so changing it later leaves existing pages as they
        /// are.
        /// </summary>
        public EReportPageSize DefaultPageSize { get; set; }

        private readonly PdfDocument _document = new PdfDocument();
        private readonly System.Collections.Generic.List<PageRenderer> _pages = new System.Collections.Generic.List<PageRenderer>();
        /// <summary>
        /// Starts at -1 so the first GotoNextPage in the constructor lands on page 0.
        /// </summary>
        private int _currentPageIndex = -1;

        public ReportCreator()
        {
            //set up the font resolver
            LoadFonts();

            //add first page
            GotoNextPage();
        }

        private static void LoadFonts()
        {
            // Only the first instance sets the font resolver (process-wide); later ones reuse it.
            // PDFsharp 6 has no private font collection: the failsafe resolver serves its own
            // Segoe WP faces for every family name, so reports render without installed fonts.
            if (GlobalFontSettings.FontResolver == null)
            {
                Uri baseUri = null;

                //make sure they exist
                tryAdd(baseUri, "./Fonts/#Oswald Bold");
                // Each call throws on a malformed family name before the resolver is set.
                tryAdd(baseUri, "./Fonts/#Oswald Light");
                tryAdd(baseUri, "./Fonts/#Oswald");

                GlobalFontSettings.FontResolver = new FailsafeFontResolver();
            }
        }

        /// <summary>
        /// Checks the family name format; nothing is stored.
        /// </summary>
        private static void tryAdd(Uri baseUri, String familyName)
        {
            if (string.IsNullOrEmpty(familyName))
                throw new ArgumentNullException("familyName");

            if (familyName.Contains(","))
                throw new NotImplementedException("Only one family name is supported.");

            int idxSharp = familyName.IndexOf('#');
            if (idxSharp < 0)
                throw new ArgumentException("Family name must contain a '#'. Example './#MyFontFamilyName'", "familyName");

            string relativePath = familyName.Substring(idxSharp + 1);

            if (String.IsNullOrEmpty(relativePath))
                throw new ArgumentException("familyName has invalid format.");
        }

        public void AddFont(byte[] fontData)
        {
        }

        public void GotoPage(int pageIndex)
        {
            // Out-of-range indexes are ignored and the current page stays as it was.
            if (pageIndex < 0 || pageIndex >= _pages.Count)
                return;

            _currentPageIndex = pageIndex;
        }

        public void GotoNextPage()
        {
            // Moving past the last page appends new pages until the index is valid, so this also
            // creates pages.
            _currentPageIndex++;

            while (_pages.Count <= _currentPageIndex)
            {
                var page = _document.AddPage();
                // The PDF page is always Letter; DefaultPageSize goes only to the renderer.
                page.Size = PdfSharp.PageSize.Letter;

                var graphics = XGraphics.FromPdfPage(page);

                var renderer = new PageRenderer(page, graphics) { PageSize = DefaultPageSize };

                _pages.Add(renderer);
            }
        }

        public void GotoPreviousPage()
        {
            if (_currentPageIndex > 0)
                _currentPageIndex--;
        }

        public void GotoFirstPage()
        {
            // Sets index 0 without checking whether any page exists.
            _currentPageIndex = 0;
        }

        public void GotoLastPage()
        {
            // With no pages this gives -1, and CurrentPage would then throw.
            _currentPageIndex = _pages.Count - 1;
        }

        /// <summary>
        /// Run after the last page has been added, because each page is told the total count at
        /// call time.
        /// </summary>
        public void RenderDecorations()
        {
            for (int i = 0; i < _pages.Count; ++i)
                _pages[i].RenderDecorations(i, _pages.Count);
        }

        public void Save(string fileName)
        {
            _document.Save(fileName);
        }
    }
}
