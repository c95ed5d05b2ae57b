using System.Text;
using PdfSharp.Drawing;

namespace Bills.Core.Pdf;

/// <summary>
/// PdfSharp based mini layout engine. XGraphics has DrawString but no automatic
/// wrapping or letter spacing, so this measures words, splits them into text elements
/// where needed and packs lines itself.
/// A baseline is given as the line start plus the line's ascent.
/// </summary>
internal sealed class TextEngine
{
    public XGraphics Graphics { get; set; }
    public TextEngine(XGraphics graphics) => Graphics = graphics;

    /// <summary>Line height = 1.193 x font size</summary>
    public const double LineHeightRatio = 1.193;
    public const double AscentRatio = 0.952;
    /// <summary>Tolerance for floating point comparisons for the width</summary>
    private const double Epsilon = 0.01;

    internal sealed class Fragment
    {
        public Fragment(TextRun run, string text, double width, bool isSpace)
        {
            Run = run; Text = text; Width = width; IsSpace = isSpace;
        }
        public TextRun Run { get; }
        public string Text { get; }
        public double Width { get; }
        public bool IsSpace { get; }
    }

    internal sealed class Line
    {
        public List<Fragment> Fragments { get; } = new();
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>Height from the line start down to the text baseline (the largest font of the line)</summary>
        public double Ascent { get; set; }
    }

    private readonly Dictionary<(XFont font, string text), double> _widths = new();

    /// <summary>Width of a text in the given font, cached per font and text.</summary>
    public double Width(string text, XFont font)
    {
        if (string.IsNullOrEmpty(text)) return 0;
        text = Sanitize(text);
        var key = (font, text);
        if (_widths.TryGetValue(key, out var cached)) return cached;
        var width = Graphics.MeasureString(text, font).Width;
        _widths[key] = width;
        return width;
    }

    /// <summary>Width of a word including the letter spacing</summary>
    public double Width(string text, XFont font, double kern)
    {
        if (kern == 0) return Width(text, font);
        double width = 0;
        foreach (var element in Elements(text)) width += Width(element, font) + kern;
        return width;
    }

    /// <summary>Sum of the line heights in pt</summary>
    public static double Height(List<Line> lines)
    {
        double height = 0;
        foreach (var line in lines) height += line.Height;
        return height;
    }

    /// <summary>
    /// Packs the runs into lines. Each line is a mix of words and spaces, a new line inside a
    /// run is the text \n. Words that do not fit anywhere are letter wrapped.
    /// </summary>
    public List<Line> Layout(IReadOnlyList<TextRun> runs, double maxWidth)
    {
        var lines = new List<Line>();
        var current = new Line();
        double currentWidth = 0;
        bool hasWord = false;
        TextRun? last = null;

        void Break(TextRun fallback)
        {
            ApplyMetrics(current, fallback);
            lines.Add(current);
            current = new Line();
            currentWidth = 0;
            hasWord = false;
        }

        void Add(Fragment fragment)
        {
            current.Fragments.Add(fragment);
            currentWidth += fragment.Width;
            if (!fragment.IsSpace) { hasWord = true; current.Width = currentWidth; }
        }

        foreach (var run in runs)
        {
            if (string.IsNullOrEmpty(run.Text)) continue;
            last = run;
            foreach (var token in Tokenize(run.Text))
            {
                if (token == "\n") { Break(run); continue; }
                bool isSpace = token[0] == ' ';
                double wordWidth = Width(token, run.Font, run.Kern);

                // A space is attached to the last word; does not cause a wrap and is not counted in the line width at the ragged right edge.
                if (isSpace) { Add(new Fragment(run, token, wordWidth, true)); continue; }

                // A word that no longer fits wraps to the next line, but only after another word (prevents empty lines)
                if (hasWord && currentWidth + wordWidth > maxWidth + Epsilon) Break(run);

                if (wordWidth <= maxWidth + Epsilon)
                {
                    Add(new Fragment(run, token, wordWidth, false));
                    continue;
                }

                // Exceptionally long words: wrap letter by letter
                var chunk = new StringBuilder();
                double chunkWidth = 0;
                foreach (var element in Elements(token))
                {
                    double elementWidth = Width(element, run.Font, run.Kern);
                    if ((hasWord || chunk.Length > 0) && currentWidth + chunkWidth + elementWidth > maxWidth + Epsilon)
                    {
                        if (chunk.Length > 0) { Add(new Fragment(run, chunk.ToString(), chunkWidth, false)); chunk.Clear(); chunkWidth = 0; }
                        Break(run);
                    }
                    chunk.Append(element);
                    chunkWidth += elementWidth;
                }
                if (chunk.Length > 0) Add(new Fragment(run, chunk.ToString(), chunkWidth, false));
            }
        }
        if (current.Fragments.Count > 0 && last != null)
        {
            var fallback = last.Value;
            ApplyMetrics(current, fallback);
            lines.Add(current);
        }
        return lines;
    }

    /// <summary>Height of the text at a given width</summary>
    public double Measure(IReadOnlyList<TextRun> runs, double width) => Math.Ceiling(Height(Layout(runs, width)));

    /// <summary>Draws the text and returns its height. Lines that do not fit below maxHeight are left out (frame limit).</summary>
    public double Draw(IReadOnlyList<TextRun> runs, double x, double y, double width, TextAlign align,
        double maxHeight = double.MaxValue)
    {
        var lines = Layout(runs, width);
        double consumed = y;
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i];
            if (i > 0 && (consumed - y) + line.Height > maxHeight + Epsilon) { lines.RemoveRange(i, lines.Count - i); break; }
            double left = align switch
            {
                TextAlign.Center => x + (width - line.Width) / 2,
                TextAlign.Right => x + width - line.Width,
                _ => x
            };
            double baseline = consumed + line.Ascent;
            double cursor = left;
            foreach (var fragment in line.Fragments)
            {
                if (!fragment.IsSpace) DrawFragment(fragment, cursor, baseline);
                cursor += fragment.Width;
            }
            consumed += line.Height;
        }
        return Math.Ceiling(Height(lines));
    }

    private void DrawFragment(Fragment fragment, double x, double baseline)
    {
        var run = fragment.Run;
        var brush = new XSolidBrush(run.Color);
        // With letter spacing, draw glyph by glyph so the PDF spacing corresponds exactly to the layout width
        if (run.Kern == 0) { Graphics.DrawString(Sanitize(fragment.Text), run.Font, brush, x, baseline); return; }
        double cursor = x;
        foreach (var element in Elements(fragment.Text))
        {
            Graphics.DrawString(Sanitize(element), run.Font, brush, cursor, baseline);
            cursor += Width(element, run.Font) + run.Kern;
        }
    }

    private static void ApplyMetrics(Line line, TextRun fallback)
    {
        double size = 0;
        foreach (var fragment in line.Fragments) size = Math.Max(size, fragment.Run.Font.Size);
        if (size <= 0) size = fallback.Font.Size;
        line.Height = size * LineHeightRatio;
        line.Ascent = size * AscentRatio;
    }

    /// <summary>
    /// Splits the text into words, spaces and line breaks. \r\n, \r and Unicode separators become \n, tabs become spaces.
    /// </summary>
    private static IEnumerable<string> Tokenize(string text)
    {
        string normalized = text
            .Replace("\r\n", "\n").Replace('\r', '\n')
            .Replace('\u2028', '\n')   // Unicode separators also break lines
            .Replace('\u2029', '\n')
            .Replace('\t', ' ');
        int i = 0;
        while (i < normalized.Length)
        {
            char c = normalized[i];
            if (c == '\n') { yield return "\n"; i++; continue; }
            int start = i;
            bool space = c == ' ';
            while (i < normalized.Length && normalized[i] != '\n' && (normalized[i] == ' ') == space) i++;
            yield return normalized.Substring(start, i - start);
        }
    }

    private static IEnumerable<string> Elements(string text)
    {
        var enumerator = System.Globalization.StringInfo.GetTextElementEnumerator(text);
        while (enumerator.MoveNext()) yield return enumerator.GetTextElement();
    }

    /// <summary>A narrow non breaking space (U+202F) is replaced by a normal non breaking space.</summary>
    private static string Sanitize(string text) =>
        text.IndexOf('\u202F') < 0 ? text : text.Replace('\u202F', '\u00A0');
}
