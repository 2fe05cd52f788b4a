using System;
using System.Linq;
using System.Text.Json.Serialization;
using UiPath.DocumentProcessing.Contracts.Dom;

namespace UiPath.DocumentProcessing.Contracts.Results
{
    /// <summary>
    /// Locates a value on one page: a range in the page text plus one or more bounding boxes, along
    /// with the page size.
    /// </summary>
    public class ResultsValueTokens
    {
        /// <summary>
        /// Each numeric field rejects negative values in its setter, so the constructors validate
        /// through the properties.
        /// </summary>
        private int _textStartIndex;
        private int _textLength;
        private int _page;
        private float _pageWidth;
        private float _pageHeight;
        /// <summary>
        /// Never null or empty once the object is built, because the setter throws on either.
        /// </summary>
        private Box[] _boxes;

        /// <summary>
        /// This is a parameterless constructor
        /// </summary>
        private ResultsValueTokens()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValueTokens"/> class
        /// </summary>
        /// <param name="page">The index of the page</param>
        /// <param name="pageWidth">The width of the page</param>
        /// <param name="pageHeight">The height of the page</param>
        /// <param name="boxes">The bounding boxes on the page</param>
        public ResultsValueTokens(int page, float pageWidth, float pageHeight, Box[] boxes)
            : this(0, 0, page, pageWidth, pageHeight, boxes)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValueTokens"/> class
        /// </summary>
        /// <param name="textStartIndex">The index of the value within the blocks of text</param>
        /// <param name="textLength">The length of the range in the blocks of text</param>
        /// <param name="page">The index of the page</param>
        /// <param name="pageWidth">The width of the page</param>
        /// <param name="pageHeight">The height of the page</param>
        /// <param name="boxes">The bounding boxes on the page</param>
        [JsonConstructor]
        public ResultsValueTokens(int textStartIndex, int textLength, int page, float pageWidth, float pageHeight, Box[] boxes)
        {
            // Assignment order sets which check fails first: a negative start index is reported
            // before a missing box list.
            TextStartIndex = textStartIndex;
            TextLength = textLength;
            Page = page;
            PageWidth = pageWidth;
            PageHeight = pageHeight;
            Boxes = boxes;
        }

        /// <summary>
        /// Gets or sets the index of the value within the blocks of text
        /// </summary>
        public int TextStartIndex
        {
            get => _textStartIndex;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException($"{nameof(TextStartIndex)} cannot be negative");
                }

                _textStartIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the range within the blocks of text
        /// </summary>
        public int TextLength
        {
            get => _textLength;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException($"{nameof(TextLength)} cannot be negative");
                }

                _textLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the page index
        /// </summary>
        public int Page
        {
            get => _page;

            set
            {
                if (value < 0)
                {
                    throw new ArgumentException($"{nameof(Page)} cannot be negative");
                }

                _page = value;
            }
        }

        /// <summary>
        /// Gets or sets the page width
        /// </summary>
        public float PageWidth
        {
            get => _pageWidth;

            set
            {
                if (value < 0)
                {
                    throw new ArgumentException($"{nameof(PageWidth)} cannot be negative");
                }

                _pageWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the page height
        /// </summary>
        public float PageHeight
        {
            get => _pageHeight;

            set
            {
                if (value < 0)
                {
                    throw new ArgumentException($"{nameof(PageHeight)} cannot be negative");
                }

                _pageHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the bounding boxes on the page
        /// </summary>
        public Box[] Boxes
        {
            get => _boxes;

            set
            {
                // Null and empty are rejected alike, so a token always points at least one box on
                // the page.
                if (value == null || !value.Any())
                {
                    throw new ArgumentException($"{nameof(Boxes)} cannot be null or empty");
                }

                _boxes = value;
            }
        }

        public TextType TextType { get; set; }
    }
}
