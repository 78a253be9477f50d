// Stand-in for Office's Word interop (Microsoft.Office.Interop.Word), used where Office is not
// installed so that the project builds. It is not Word: a document opened here starts empty, as
// one paragraph mark, and holds plain text; a bookmark never added does not exist; SaveAs writes
// the text. Paste, Select, Update and the like do nothing more than keep the selection. Only the
// members the project calls are here; parameters that Office passes by reference and the project
// passes by value are by value here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }

    public enum WdUnits { wdCharacter = 1, wdLine = 5 }

    public enum WdMovementType { wdMove = 0, wdExtend = 1 }

    public enum WdAutoFitBehavior { wdAutoFitWindow = 2 }

    public class _Application
    {
        public bool Visible { get; set; }
        public Documents Documents { get; }
        public Selection Selection { get; } = new Selection();

        public _Application()
        {
            Documents = new Documents(this);
        }

        public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null) { }
    }

    public class Application : _Application
    {
    }

    public class Documents
    {
        private readonly _Application application;

        internal Documents(_Application application)
        {
            this.application = application;
        }

        public Document Open(object FileName)
        {
            if (!File.Exists((string)FileName))
            {
                throw new FileNotFoundException("The document could not be found.", (string)FileName);
            }
            return new Document(application);
        }
    }

    public class _Document
    {
        internal readonly StringBuilder text = new StringBuilder("\r");
        internal readonly _Application application;

        internal _Document(_Application application)
        {
            this.application = application;
        }

        public Range Content { get { return new Range(this, 0, text.Length); } }
        public Paragraphs Paragraphs { get { return Content.Paragraphs; } }
        public Bookmarks Bookmarks { get; } = new Bookmarks();
        public TablesOfContents TablesOfContents { get; } = new TablesOfContents();

        public void SaveAs(object FileName, object FileFormat, object LockComments, object Password,
            object AddToRecentFiles, object WritePassword, object ReadOnlyRecommended, object EmbedTrueTypeFonts,
            object SaveNativePictureFormat, object SaveFormsData, object SaveAsAOCELetter, object Encoding,
            object InsertLineBreaks, object AllowSubstitutions, object LineEnding, object AddBiDiMarks)
        {
            // The file format and the other options are ignored, so plain text is written under
            // any file name, unlike Word, which saves in the requested format.
            File.WriteAllText((string)FileName, text.ToString().Replace("\r", Environment.NewLine));
        }
    }

    public class Document : _Document
    {
        internal Document(_Application application) : base(application)
        {
        }
    }

    public class Range
    {
        private readonly _Document document;

        internal Range(_Document document, int start, int end)
        {
            this.document = document;
            Start = start;
            End = end;
        }

        public int Start { get; set; }
        public int End { get; set; }
        /// <summary>
        /// Font, Tables and InlineShapes are new for each Range object, so a font set on one range
        /// is not seen from another. In Word, a font set this way formats the document's text.
        /// </summary>
        public Font Font { get; } = new Font();
        public Tables Tables { get; } = new Tables();
        public InlineShapes InlineShapes { get; } = new InlineShapes();

        public string Text
        {
            get { return document.text.ToString(Start, End - Start); }
            set
            {
                document.text.Remove(Start, End - Start).Insert(Start, value);
                End = Start + value.Length;
            }
        }

        // The paragraphs this range touches, each ending at its paragraph mark.
        public Paragraphs Paragraphs
        {
            get
            {
                Paragraphs paragraphs = new Paragraphs(document);
                string all = document.text.ToString();
                int start = 0;
                while (start < all.Length)
                {
                    int end = all.IndexOf('\r', start) + 1;
                    if (end == 0) end = all.Length;
                    if (end > Start && (start < End || start == Start)) paragraphs.items.Add(new Paragraph(new Range(document, start, end)));
                    start = end;
                }
                return paragraphs;
            }
        }

        public void Select()
        {
            document.application.Selection.range = this;
        }

        public void Paste() { }

        public void Collapse(ref object Direction)
        {
            if ((WdCollapseDirection)Direction == WdCollapseDirection.wdCollapseStart) End = Start;
            else Start = End;
        }

        public void InsertFile(string FileName, object Range = null, object ConfirmConversions = null, object Link = null, object Attachment = null)
        {
            // Only the file's existence is checked; unlike Word, nothing of its content is
            // inserted.
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("The file could not be found.", FileName);
            }
        }

        public void InsertParagraphAfter()
        {
            document.text.Insert(End, "\r");
            End++;
        }

        // The character after this range, or null at the end of the document.
        public Range Next(object Unit = null, object Count = null)
        {
            // Unit and Count are ignored, so the next range is always one character.
            return End < document.text.Length ? new Range(document, End, End + 1) : null;
        }
    }

    public class Selection
    {
        internal Range range;

        // Lines are taken as paragraphs.
        public void HomeKey(ref object Unit, ref object Extend)
        {
            // Start moves to the paragraph start and End stays, whatever Extend says; Word with
            // wdMove would collapse the selection there.
            range.Start = range.Paragraphs[1].Range.Start;
        }

        public void MoveDown(ref object Unit, ref object Count, ref object Extend)
        {
            // Unit and Count are ignored; the selection extends to the end of the last paragraph
            // it touches.
            Paragraphs paragraphs = range.Paragraphs;
            range.End = paragraphs[paragraphs.Count].Range.End;
        }

        public void Delete(ref object Unit, ref object Count)
        {
            // Unit and Count are ignored, so a collapsed selection deletes nothing here, where
            // Word deletes Count units.
            range.Text = "";
        }
    }

    public class Font
    {
        public string Name { get; set; }
        public float Size { get; set; }
        public int Bold { get; set; }
        public int Subscript { get; set; }
    }

    public class Paragraphs
    {
        private readonly _Document document;
        internal readonly List<Paragraph> items = new List<Paragraph>();

        internal Paragraphs(_Document document)
        {
            this.document = document;
        }

        public int Count { get { return items.Count; } }
        public float SpaceAfter { get; set; }

        public Paragraph this[int Index] { get { return items[Index - 1]; } }

        // A new paragraph mark at the end of the given range, or of the document.
        public Paragraph Add(object Range = null)
        {
            Range at = (Range as Range) ?? document.Content;
            at.InsertParagraphAfter();
            return new Paragraph(new Range(document, at.End, at.End));
        }

        public Paragraph Add(ref object Range)
        {
            return Add(Range);
        }
    }

    public class Paragraph
    {
        internal Paragraph(Range range)
        {
            Range = range;
        }

        public Range Range { get; }
    }

    public class Bookmarks
    {
        private readonly Dictionary<string, Bookmark> bookmarks = new Dictionary<string, Bookmark>(StringComparer.OrdinalIgnoreCase);

        public bool Exists(string Name)
        {
            return bookmarks.ContainsKey(Name);
        }

        public Bookmark this[object Index] { get { return bookmarks[(string)Index]; } }
    }

    public class Bookmark
    {
        public Range Range { get; set; }
    }

    // Paste makes no table here, so a range's tables stay empty.
    public class Tables
    {
        private readonly List<Table> tables = new List<Table>();

        public Table this[int Index] { get { return tables[Index - 1]; } }
    }

    public class Table
    {
        public Rows Rows { get; } = new Rows();

        public Cell Cell(int Row, int Column)
        {
            return null;
        }

        public void AutoFitBehavior(WdAutoFitBehavior Behavior) { }
    }

    public class Rows
    {
        private readonly List<Row> rows = new List<Row>();

        public Row this[int Index] { get { return rows[Index - 1]; } }
    }

    public class Row
    {
        public float Height { get; set; }
    }

    public class Cell
    {
        public Range Range { get; set; }
    }

    public class InlineShapes
    {
        public InlineShape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Range = null)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("The picture could not be found.", FileName);
            }
            return new InlineShape();
        }
    }

    public class InlineShape
    {
        public float Height { get; set; }
    }

    public class TablesOfContents
    {
        public TableOfContents Add(Range Range)
        {
            return new TableOfContents { Range = Range };
        }
    }

    public class TableOfContents
    {
        public Range Range { get; set; }

        public void Update() { }
    }
}
