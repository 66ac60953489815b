using System;
using System.Collections.Generic;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation
{
    public class PageSetup
    {
        private float _borderHeightBottom;
        private float _borderHeightTop;
        private float _borderWidthLeft;
        private float _borderWidthRight;

        public PageSetup()
        {
        }

        /// <summary>
        /// Sets all four margins to the same relative value without the 0 to 0.5 range check the
        /// property setters apply.
        /// </summary>
        public PageSetup(float border)
        {
            _borderWidthLeft = border;
            _borderWidthRight = border;
            _borderHeightTop = border;
            _borderHeightBottom = border;
        }

        /// <param name="left">Relative measure between 0.0f and 0.5f</param>
        /// <param name="top">Relative measure between 0.0f and 0.5f</param>
        /// <param name="right">Relative measure between 0.0f and 0.5f</param>
        /// <param name="bottom">Relative measure between 0.0f and 0.5f</param>
        public PageSetup(float left, float top, float right, float bottom)
        {
            _borderWidthLeft = left;
            _borderWidthRight = right;
            _borderHeightTop = top;
            _borderHeightBottom = bottom;
        }

        /// <summary>
        ///     Relative Sizes
        /// </summary>
        public float BorderWidthLeft
        {
            get => _borderWidthLeft;
            set
            {
                // Each margin is capped at 0.5 so two opposite margins can never exceed the whole
                // page, keeping PageWidth and PageHeight at zero or above.
                if (value < 0 || value > 0.5f)
                    throw new ArgumentException("Value must be between 0 and 0.5");
                _borderWidthLeft = value;
            }
        }

        /// <summary>
        ///     Relative Sizes
        /// </summary>
        public float BorderWidthRight
        {
            get => _borderWidthRight;
            set
            {
                if (value < 0 || value > 0.5f)
                    throw new ArgumentException("Value must be between 0 and 0.5");
                _borderWidthRight = value;
            }
        }

        public float BorderHeightTop
        {
            get => _borderHeightTop;
            set
            {
                if (value < 0 || value > 0.5f)
                    throw new ArgumentException("Value must be between 0 and 0.5");
                _borderHeightTop = value;
            }
        }

        public float BorderHeightBottom
        {
            get => _borderHeightBottom;
            set
            {
                if (value < 0 || value > 0.5f)
                    throw new ArgumentException("Value must be between 0 and 0.5");
                _borderHeightBottom = value;
            }
        }

        /// <summary>
        /// Relative width of the printable area; with left 0.1 and right 0.15 it is 0.75 of the
        /// page width.
        /// </summary>
        public float PageWidth => 1 - _borderWidthLeft - _borderWidthRight;

        public float PageHeight => 1 - _borderHeightTop - _borderHeightBottom;
    }

    public class PageDecorator
    {
        private readonly List<PageDecorationElement> _pageDecorations = new List<PageDecorationElement>();

        public void AddDecoration(PageDecorationElement decorationElement)
        {
            _pageDecorations.Add(decorationElement);
        }

        /// <summary>
        /// Receives a zero based page index and passes a one based page number to each decoration,
        /// so page index 0 renders as page 1.
        /// </summary>
        internal void DecoratePage(PageRenderer renderer, int currentPageIndex, int totalPageAmount)
        {
            foreach (var decoration in _pageDecorations)
            {
                decoration.Render(renderer, currentPageIndex + 1, totalPageAmount);
            }
        }
    }

    public abstract class PageDecorationElement
    {
        /// <summary>
        /// GraphicsUnit.World is used so the size is read as a plain number when converted to a PDF
        /// font.
        /// </summary>
        protected Font _font = new Font("Arial", 10, GraphicsUnit.World);

        public Font Font
        {
            get => _font;
            set => _font = value;
        }

        public abstract void Render(PageRenderer renderer, int currentPageNumber, int totalPageAmount);
    }
}
