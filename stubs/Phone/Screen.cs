// The stand-in phone's screen (the renderers' stand-in): the current page as text, one indexed
// line per visible element in visual-tree order, so a person or a test can read it and point at
// an element by its index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace StandInPhone
{
    /// <summary>One line of the screen: an element (or a list row / group header) with its index.</summary>
    public sealed class ScreenItem
    {
        public int Index { get; internal set; }

        /// <summary>The line without its index, e.g. <c>Button "Save"</c>.</summary>
        public string Text { get; internal set; }

        public int Depth { get; internal set; }

        /// <summary>The element, or the cell for a list row or group header.</summary>
        public BindableObject Element { get; internal set; }

        internal ListView List { get; set; }

        internal int Group { get; set; } = -1;

        internal int Row { get; set; } = -1;

        public override string ToString() => $"{new string(' ', Depth * 2)}[{Index}] {Text}";
    }

    internal static class ScreenText
    {
        public static List<ScreenItem> Render(Page page)
        {
            var items = new List<ScreenItem>();
            if (page != null) Walk(page, 0, items);
            return items;
        }

        public static string Format(Page page, IEnumerable<ScreenItem> items)
        {
            var text = new StringBuilder();
            var title = string.IsNullOrEmpty(page?.Title) ? "" : $" \"{page.Title}\"";
            text.Append("== ").Append(page?.GetType().Name ?? "(no page)").Append(title).AppendLine(" ==");
            foreach (var item in items) text.AppendLine(item.ToString());
            return text.ToString();
        }

        private static ScreenItem Add(List<ScreenItem> items, BindableObject element, int depth, string text)
        {
            if (element is VisualElement visual && !visual.IsEnabled) text += " (disabled)";
            // Index is the item's position in the list, so indices are renumbered on every render
            // and shift whenever a line appears or disappears above an element.
            var item = new ScreenItem { Index = items.Count, Element = element, Depth = depth, Text = text };
            items.Add(item);
            return item;
        }

        private static void Walk(Element element, int depth, List<ScreenItem> items)
        {
            // A hidden element is skipped together with its whole subtree, so none of its children
            // get a line or an index.
            if (element is VisualElement visual && !visual.IsVisible) return;
            var tap = element is View view ? TapOf(view) : null;

            switch (element)
            {
                case NavigationPage navigation:
                    Walk(navigation.CurrentPage, depth, items);
                    return;
                case ContentPage content:
                    Walk(content.Content, depth, items);
                    return;
                case null:
                    return;
                case Label label:
                    var labelText = label.Text ?? label.FormattedText?.ToString();
                    if (!string.IsNullOrEmpty(labelText) || tap != null)
                        Add(items, label, depth, $"Label {Quote(labelText)}{TapText(tap)}");
                    return;
                case Button button:
                    var buttonText = string.IsNullOrEmpty(button.Text)
                        ? $"(no text){FileOf(button.ImageSource)}{Param(button.CommandParameter)}"
                        : Quote(button.Text);
                    Add(items, button, depth, $"Button {buttonText}{(button.InputTransparent ? " (input transparent)" : "")}");
                    return;
                case Entry entry:
                    Add(items, entry, depth, $"{Kind(entry, "Entry")} {Quote(entry.IsPassword ? new string('•', entry.Text?.Length ?? 0) : entry.Text)}{Placeholder(entry.Text, entry.Placeholder)}");
                    return;
                case Editor editor:
                    Add(items, editor, depth, $"Editor {Quote(editor.Text)}{Placeholder(editor.Text, editor.Placeholder)}");
                    return;
                case SearchBar search:
                    Add(items, search, depth, $"SearchBar {Quote(search.Text)}{Placeholder(search.Text, search.Placeholder)}");
                    return;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null;
                    var pickerTitle = string.IsNullOrEmpty(picker.Title) ? "" : $" ({picker.Title})";
                    Add(items, picker, depth, $"Picker{pickerTitle} {Quote(selected)} options: {string.Join(" | ", picker.Items)}");
                    return;
                case DatePicker date:
                    Add(items, date, depth, $"DatePicker {date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}");
                    return;
                case RadioButton radio:
                    Add(items, radio, depth, $"RadioButton ({(radio.IsChecked ? "o" : " ")}) {Quote(Icons(radio.Content?.ToString()))}");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) Add(items, busy, depth, "ActivityIndicator (running)");
                    return;
                case Image image:
                    Add(items, image, depth, $"Image{FileOf(image.Source)}{TapText(tap)}");
                    return;
                case Syncfusion.SfPdfViewer.XForms.SfPdfViewer pdf:
                    Add(items, pdf, depth, $"PdfViewer {PdfPages(pdf.InputFileStream)}");
                    Add(items, pdf, depth, Quote(pdf.LicenseWarning));
                    return;
                case ListView list:
                    if (tap != null) Add(items, list, depth, $"Tappable ListView{TapText(tap)}");
                    if (list.Header is View header) Walk(header, depth, items);
                    WalkList(list, depth, items);
                    if (list.Footer is View footer) Walk(footer, depth, items);
                    return;
            }

            // Containers (layouts, ContentView, Frame, ScrollView, ...): a tap gesture makes them a line.
            var childDepth = depth;
            if (tap != null)
            {
                Add(items, element, depth, $"Tappable {element.GetType().Name}{TapText(tap)}");
                childDepth++;
            }
            foreach (var child in element.LogicalChildren.ToList())
            {
                Walk(child, childDepth, items);
            }
        }

        private static void WalkList(ListView list, int depth, List<ScreenItem> items)
        {
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    var header = group.HeaderContent;
                    var line = Add(items, header, depth, $"Group {g}");
                    line.List = list;
                    line.Group = g;
                    WalkCell(header, depth + 1, items);
                    for (int r = 0; r < group.Count; r++)
                    {
                        AddRow(list, group[r], g, r, depth + 1, items);
                    }
                }
            }
            else
            {
                for (int r = 0; r < templated.Count; r++)
                {
                    AddRow(list, templated[r], -1, r, depth, items);
                }
            }
        }

        private static void AddRow(ListView list, Cell cell, int group, int row, int depth, List<ScreenItem> items)
        {
            // A ViewCell whose view is hidden gets no line, but the following rows keep their own
            // r, so the Row numbers shown can have gaps.
            if (cell == null || cell is ViewCell viewCell && viewCell.View != null && !viewCell.View.IsVisible) return;
            var line = Add(items, cell, depth, $"Row {row}{(cell.IsEnabled ? "" : " (disabled)")}");
            line.List = list;
            line.Group = group;
            line.Row = row;
            WalkCell(cell, depth + 1, items);
        }

        private static void WalkCell(Cell cell, int depth, List<ScreenItem> items)
        {
            if (cell is ViewCell viewCell && viewCell.View != null) Walk(viewCell.View, depth, items);
        }

        /// <summary>
        /// Only the first TapGestureRecognizer on a view is shown and used; any further ones on the
        /// same view never appear on the screen.
        /// </summary>
        internal static TapGestureRecognizer TapOf(View view) =>
            view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

        private static string TapText(TapGestureRecognizer tap) =>
            tap == null ? "" : $" (tap){Param(tap.CommandParameter)}";

        private static string Kind(Entry entry, string name) => entry.GetType() == typeof(Entry) ? name : $"{name}<{entry.GetType().Name}>";

        private static string Placeholder(string text, string placeholder) =>
            string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(placeholder) ? $" (placeholder {Quote(placeholder)})" : "";

        private static string Param(object parameter)
        {
            switch (parameter)
            {
                case null:
                    return "";
                case Image image:
                    return $" param:{FileOf(image.Source).Trim()}";
                case string _:
                case IFormattable _:
                    return $" param:{Quote(parameter.ToString())}";
                default:
                    return $" param:{parameter}";
            }
        }

        private static string FileOf(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return $" {Path.GetFileName(file.File)}";
                case null:
                    return "";
                default:
                    return $" ({source.GetType().Name})";
            }
        }

        private static string Quote(string text) => text == null ? "\"\"" : $"\"{Icons(text).Replace("\r", "").Replace("\n", "\\n")}\"";

        /// <summary>
        /// Icon-font glyphs (private-use characters) are shown as the name of the app resource that
        /// holds them, e.g. &lt;LeftIcon&gt;, else as &lt;U+F053&gt;.
        /// </summary>
        internal static string Icons(string text)
        {
            // Text with no private-use character is returned unchanged; otherwise the whole string
            // is looked up first, then each glyph separately.
            if (string.IsNullOrEmpty(text) || !text.Any(c => c >= '\uE000' && c <= '\uF8FF')) return text;
            var names = IconNames();
            if (names.TryGetValue(text, out var whole)) return $"<{whole}>";
            var result = new StringBuilder();
            foreach (var c in text)
            {
                if (c >= '\uE000' && c <= '\uF8FF')
                    result.Append('<').Append(names.TryGetValue(c.ToString(), out var name) ? name : $"U+{(int)c:X4}").Append('>');
                else
                    result.Append(c);
            }
            return result.ToString();
        }

        private static Application s_iconsApp;
        private static Dictionary<string, string> s_iconNames;

        private static Dictionary<string, string> IconNames()
        {
            var app = Application.Current;
            // The names are cached per Application instance and rebuilt when Application.Current
            // changes; when two keys hold the same glyph, the first key collected wins.
            if (app == s_iconsApp && s_iconNames != null) return s_iconNames;
            var names = new Dictionary<string, string>();
            void Collect(ResourceDictionary dictionary)
            {
                if (dictionary == null) return;
                foreach (var pair in dictionary)
                {
                    if (pair.Value is string value && value.Length > 0 && value.All(c => c >= '\uE000' && c <= '\uF8FF') && !names.ContainsKey(value))
                        names[value] = pair.Key;
                }
                foreach (var merged in dictionary.MergedDictionaries) Collect(merged);
            }
            Collect(app?.Resources);
            s_iconsApp = app;
            s_iconNames = names;
            return names;
        }

        private static readonly Regex PageObject = new Regex(@"/Type\s*/Page(?![A-Za-z])", RegexOptions.Compiled);

        /// <summary>The document's page count: its "/Type /Page" objects (not "/Pages").</summary>
        internal static string PdfPages(Stream stream)
        {
            if (stream == null) return "(no document)";
            if (!stream.CanSeek || !stream.CanRead) return "(document not readable)";
            try
            {
                // The stream is rewound before and after the copy, so the viewer still finds its
                // document at position 0.
                stream.Position = 0;
                var buffer = new MemoryStream();
                stream.CopyTo(buffer);
                stream.Position = 0;
                var text = Encoding.Latin1.GetString(buffer.GetBuffer(), 0, (int)buffer.Length);
                return $"{PageObject.Matches(text).Count} page(s)";
            }
            catch (Exception exception)
            {
                return $"(document unreadable: {exception.Message})";
            }
        }
    }
}
