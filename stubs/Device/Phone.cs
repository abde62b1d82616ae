// Stand-in for the phone that runs PelteRix: like Android it starts the app's launcher activity
// and runs the main thread's loop; it shows the screen as text (the pages on screen, their
// visible controls, toasts, the loading text, open dialogs and the tones played) and turns typed
// commands into the user's taps, typing, keys, and the RFID reader's and scanner's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Com.Zebra.Rfid.Api3;
using Microcharts.Forms;
using PelteRix.Droid.DS;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace PelteRix.Device
{
    public class Phone
    {
        private const int QuietMs = 400;
        private const int MaxSettleMs = 5000;
        private Looper _looper;

        public bool Closed => ActivityThread.Activities.Count == 0;

        /// <summary>Boots the app: the activity marked MainLauncher, then lets it settle.</summary>
        public void Start()
        {
            _looper = Looper.PrepareMainLooper();
            ActivityThread.LaunchMain(Assembly.Load("PelteRix.Droid"));
            Settle();
        }

        public void Idle(int ms) => _looper.RunFor(ms);

        private void Settle()
        {
            System.GC.Collect();
            _looper.RunUntilIdle(QuietMs, MaxSettleMs);
        }

        /// <summary>Runs one command, lets the app settle and returns the screen.</summary>
        public string Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var verb = parts[0];
            var rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            string error = null;
            // The command is the user's input, so it runs as work of the main thread.
            _looper.Post(() =>
            {
                try
                {
                    error = Run(verb, rest);
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    error = e.Message;
                }
            });
            Settle();
            return (error == null ? string.Empty : "! " + error + Environment.NewLine) + Screen();
        }

        private string Run(string verb, string rest)
        {
            switch (verb)
            {
                case "show": break;
                case "tap": Tap(rest); break;
                case "type": Type(rest); break;
                case "enter": ((Entry)FindInput(rest)).SendCompleted(); break;
                case "pick": Pick(rest); break;
                case "toggle": Toggle(rest); break;
                case "select": Select(rest); break;
                case "back": ActivityThread.Current?.OnBackPressed(); break;
                case "menu": OpenMenu(); break;
                case "swipe": Swipe(rest); break;
                case "slide": Slide(double.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "answer": Answer(rest); break;
                case "tags": SetTags(rest); break;
                case "trigger": Trigger(rest); break;
                case "scan": Scan(rest); break;
                case "wait": _looper.RunFor(int.Parse(rest, CultureInfo.InvariantCulture)); break;
                default: return "unknown command: " + verb;
            }
            return null;
        }

        // ---------------------------------------------------------------- the screen

        public string Screen()
        {
            var text = new StringBuilder();
            if (Closed)
                return "(the app has closed)";
            foreach (var page in ShownPages())
            {
                text.AppendLine("== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title) + " ==");
                foreach (var item in page.ToolbarItems)
                    text.AppendLine("[ToolbarItem] " + item.Text);
                Describe(((ContentPage)page).Content, text, "");
            }
            foreach (var toast in Android.Widget.Toast.Showing.Concat(((UserDialogs)UserDialogs.Instance).OpenToasts.Select(t => t.Message)))
                text.AppendLine("toast: " + toast);
            var loading = ((UserDialogs)UserDialogs.Instance).LoadingText;
            if (loading != null)
                text.AppendLine("loading: " + loading);
            foreach (var dialog in Platform.OpenDialogs)
                text.AppendLine(DescribeDialog(dialog));
            lock (ToneGenerator.Played)
            {
                if (ToneGenerator.Played.Count > 0)
                    text.AppendLine("tones: " + string.Join(", ", ToneGenerator.Played.GroupBy(t => t).Select(g => g.Count() == 1 ? g.Key : $"{g.Key} x{g.Count()}")));
                ToneGenerator.Played.Clear();
            }
            return text.ToString().TrimEnd();
        }

        /// <summary>The content pages on screen; a side menu only while it is open.</summary>
        private static IEnumerable<Page> ShownPages()
        {
            var pages = Platform.ComputeVisiblePages();
            return pages.Where(p => p is ContentPage
                && !pages.OfType<MasterDetailPage>().Any(md => md.Master == p && !md.IsPresented));
        }

        private static string DescribeDialog(object dialog)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    return $"dialog: {alert.Title} - {alert.Message} [{string.Join("] [", new[] { alert.Accept, alert.Cancel }.Where(b => b != null))}]";
                case ActionSheetArguments sheet:
                    return $"dialog: {sheet.Title} [{string.Join("] [", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null))}]";
                case PromptArguments prompt:
                    return $"dialog: {prompt.Title} - {prompt.Message} (type an answer) [{prompt.Accept}] [{prompt.Cancel}]";
                default:
                    return "dialog";
            }
        }

        private static void Describe(Element element, StringBuilder text, string indent)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                return;
            var line = DescribeOne(element);
            if (line != null)
                text.AppendLine(indent + line);
            switch (element)
            {
                case ListView list:
                    foreach (var row in Rows(list))
                        text.AppendLine(indent + "  - " + row.Text);
                    return;
                case ItemsView items:
                    foreach (var row in Rows(items))
                        text.AppendLine(indent + "  - " + row.Text);
                    return;
                case ChartView chart:
                    foreach (var entry in chart.Chart?.Entries ?? Enumerable.Empty<Microcharts.Entry>())
                        text.AppendLine(indent + $"  - {entry.Label ?? entry.Color.ToString()}: {entry.Value}");
                    return;
                case Button _:
                case Entry _:
                case Editor _:
                case SearchBar _:
                case Picker _:
                case Label _:
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Describe(child, text, indent);
        }

        private static string DescribeOne(Element element)
        {
            switch (element)
            {
                case Label label:
                    var labelText = label.FormattedText?.ToString() ?? label.Text;
                    return string.IsNullOrWhiteSpace(labelText) ? null : labelText;
                case Button button when string.IsNullOrEmpty(button.Text) && Name(button) == null:
                    return null; // a see-through button over a row: the row's texts show it
                case Button button:
                    return $"[Button] {button.Text ?? Name(button)}" + (button.IsEnabled ? "" : " (disabled)");
                case ImageButton image:
                    return $"[ImageButton] {Name(image) ?? SourceName(image.Source)}";
                case Entry entry:
                    return $"[Entry {Name(entry) ?? entry.Placeholder}] " + (string.IsNullOrEmpty(entry.Text) ? $"({entry.Placeholder})" : entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text);
                case Editor editor:
                    return $"[Editor {Name(editor) ?? editor.Placeholder}] {editor.Text}";
                case SearchBar search:
                    return $"[SearchBar {Name(search) ?? search.Placeholder}] {search.Text}";
                case Switch toggle:
                    return $"[Switch {Name(toggle)}] {(toggle.IsToggled ? "on" : "off")}";
                case Slider slider:
                    return $"[Slider {Name(slider)}] {slider.Value.ToString(CultureInfo.InvariantCulture)}";
                case CheckBox check:
                    return $"[CheckBox {Name(check)}] {(check.IsChecked ? "on" : "off")}";
                case Picker picker:
                    return $"[Picker {Name(picker) ?? picker.Title}] {DisplayOf(picker, picker.SelectedItem)}";
                case ListView list:
                    return "[List]" + (list.Header is string header ? " " + header : "");
                case ItemsView _:
                    return "[List]";
                case ChartView _:
                    return "[Chart]";
                case Image icon when icon.Parent is View holder && Tappable(holder) && !(holder is Button):
                    return $"[Image] {Name(icon) ?? SourceName(icon.Source)}";
                case Image served when served.Source is UriImageSource:
                    return $"[Image] {Name(served) ?? SourceName(served.Source)}";
                case View view when Tappable(view) && !(view is Layout):
                    return $"[{view.GetType().Name}] {Name(view) ?? (view is Image picture ? SourceName(picture.Source) : "")}";
                default:
                    return null;
            }
        }

        private static string Name(Element element) => string.IsNullOrEmpty(element.StyleId) ? (string.IsNullOrEmpty(element.AutomationId) ? null : element.AutomationId) : element.StyleId;

        private static string SourceName(ImageSource source) => source is FileImageSource file ? Path.GetFileNameWithoutExtension(file.File) : source?.ToString();

        private static string DisplayOf(Picker picker, object item)
        {
            if (item == null)
                return string.Empty;
            if (picker.ItemDisplayBinding is Binding binding && !string.IsNullOrEmpty(binding.Path))
                return item.GetType().GetProperty(binding.Path)?.GetValue(item)?.ToString();
            return item.ToString();
        }

        private class Row
        {
            public int Group = -1;
            public int Index;
            public Cell Cell;
            public string Text;
            public object Item;
        }

        /// <summary>Each row of a list as its item template shows it; a grouped list shows each group's name first.</summary>
        private static List<Row> Rows(ListView list)
        {
            var rows = new List<Row>();
            var source = (list.ItemsSource as IEnumerable) ?? new object[0];
            if (!list.IsGroupingEnabled)
                return Rows(list, source, -1, rows);
            var group = 0;
            foreach (var items in source)
            {
                var path = (list.GroupDisplayBinding as Binding)?.Path;
                rows.Add(new Row { Index = -1, Text = "# " + (path == null ? items : items.GetType().GetProperty(path)?.GetValue(items)) });
                Rows(list, (IEnumerable)items, group++, rows);
            }
            return rows;
        }

        private static List<Row> Rows(ListView list, IEnumerable source, int group, List<Row> rows)
        {
            var index = 0;
            foreach (var item in source)
            {
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                var cell = template?.CreateContent() as Cell;
                string text;
                if (cell == null)
                {
                    text = item?.ToString();
                }
                else
                {
                    cell.Parent = list;
                    cell.BindingContext = item;
                    var texts = new List<string>();
                    if (cell is TextCell textCell)
                        texts.AddRange(new[] { textCell.Text, textCell.Detail });
                    if (cell is ViewCell viewCell)
                        CollectTexts(viewCell.View, texts);
                    text = string.Join(" | ", texts.Where(t => !string.IsNullOrWhiteSpace(t)));
                    var swipeItems = SwipeItems(cell).Select(i => i.Text).ToList();
                    if (swipeItems.Count > 0)
                        text += " [swipe: " + string.Join(", ", swipeItems) + "]";
                }
                rows.Add(new Row { Group = group, Index = index++, Cell = cell, Text = text });
            }
            return rows;
        }

        /// <summary>Each item of a collection view as its item template shows it.</summary>
        private static List<Row> Rows(ItemsView view)
        {
            var rows = new List<Row>();
            foreach (var item in (view.ItemsSource as IEnumerable) ?? new object[0])
            {
                var template = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : view.ItemTemplate;
                var content = template?.CreateContent() as View;
                var texts = new List<string>();
                if (content == null)
                {
                    texts.Add(item?.ToString());
                }
                else
                {
                    content.BindingContext = item;
                    CollectTexts(content, texts);
                }
                rows.Add(new Row { Index = rows.Count, Text = string.Join(" | ", texts.Where(t => !string.IsNullOrWhiteSpace(t))), Item = item });
            }
            return rows;
        }

        private static void CollectTexts(Element element, List<string> texts)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                return;
            if (element is Label label)
                texts.Add(label.FormattedText?.ToString() ?? label.Text);
            else if (element is Button button)
                texts.Add(button.Text);
            foreach (var child in ((IElementController)element).LogicalChildren)
                CollectTexts(child, texts);
        }

        // ---------------------------------------------------------------- finding views

        private static IEnumerable<Element> Visible()
        {
            foreach (var page in ShownPages())
                foreach (var element in Tree(((ContentPage)page).Content))
                    yield return element;
        }

        private static IEnumerable<Element> Tree(Element element)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var descendant in Tree(child))
                    yield return descendant;
        }

        private static bool Matches(Element element, string name)
        {
            bool Is(string value) => string.Equals(value?.Trim(), name, StringComparison.OrdinalIgnoreCase);
            switch (element)
            {
                case Button button when Is(button.Text): return true;
                case Label label when Is(label.FormattedText?.ToString() ?? label.Text): return true;
                case ImageButton image when Is(SourceName(image.Source)): return true;
                case Image image when Is(SourceName(image.Source)): return true;
            }
            return Is(element.StyleId) || Is(element.AutomationId);
        }

        private static bool Tappable(Element element)
            => !InputTransparent(element) && (element is Button || element is ImageButton
               || TouchEff.GetCommand(element) != null
               || (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()));

        /// <summary>Transparent itself, or inside a transparent layout that cascades it to its children.</summary>
        private static bool InputTransparent(Element element)
            => element is VisualElement { InputTransparent: true }
               || (element.Parent is Layout { CascadeInputTransparent: true } layout && InputTransparent(layout));

        private void Tap(string name)
        {
            foreach (var page in ShownPages())
            {
                var item = page.ToolbarItems.FirstOrDefault(t => string.Equals(t.Text, name, StringComparison.OrdinalIgnoreCase));
                if (item != null)
                {
                    ((IMenuItemController)item).Activate();
                    return;
                }
            }
            var match = Visible().FirstOrDefault(e => Matches(e, name) && Tappable(e))
                        ?? Visible().FirstOrDefault(e => Matches(e, name));
            if (match != null)
            {
                TapElement(match, name);
                return;
            }
            // Else the first list row holding it.
            foreach (var list in Visible().OfType<ListView>())
            {
                foreach (var row in Rows(list).Where(r => r.Cell is ViewCell))
                {
                    var element = Tree(((ViewCell)row.Cell).View).FirstOrDefault(e => Matches(e, name));
                    if (element != null)
                    {
                        TapInRow(list, row, element, name);
                        return;
                    }
                }
            }
            throw new InvalidOperationException("nothing to tap called " + name);
        }

        /// <summary>A tap on a view of a list row: taken by the tappable view there, else by the row.</summary>
        private static void TapInRow(ListView list, Row row, Element element, string name)
        {
            var holder = element;
            while (holder != null && holder != row.Cell && !Tappable(holder))
                holder = Covering(holder) ?? holder.Parent;
            if (holder != null && holder != row.Cell)
                TapElement(element, name);
            else if (row.Group >= 0)
                list.NotifyRowTapped(row.Group, row.Index, row.Cell);
            else
                list.NotifyRowTapped(row.Index, row.Cell);
        }

        /// <summary>What a finger on the element hits: the element, a view over it, or a holder.</summary>
        private static void TapElement(Element match, string name)
        {
            var target = match;
            while (target != null && !Tappable(target))
                target = Covering(target) ?? target.Parent;
            if (!(target is VisualElement view))
                throw new InvalidOperationException(name + " cannot be tapped");
            if (!view.IsEnabled)
                throw new InvalidOperationException(name + " is disabled");
            if (TouchEff.OnTapped(view))
                return;
            switch (view)
            {
                case Button button:
                    // A tap on a button raises only Clicked here; on a device, Xamarin.Forms on
                    // Android also raises Pressed and Released around Clicked, so handlers of
                    // those two events never run from this command.
                    button.SendClicked();
                    return;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    return;
            }
            foreach (var gesture in ((View)view).GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                gesture.SendTapped((View)view);
        }

        /// <summary>A tappable view laid over this one in the same grid cell, which a finger on it hits.</summary>
        private static Element Covering(Element element)
        {
            if (!(element.Parent is Grid grid) || !(element is View view))
                return null;
            bool Covers(View over, Func<BindableObject, int> start, Func<BindableObject, int> span)
                => start(over) <= start(view) && start(view) < start(over) + span(over);
            return grid.Children.SkipWhile(c => c != view).Skip(1).FirstOrDefault(c => c.IsVisible && Tappable(c)
                && Covers(c, Grid.GetRow, Grid.GetRowSpan) && Covers(c, Grid.GetColumn, Grid.GetColumnSpan));
        }

        private static InputView FindInput(string name)
        {
            return Visible().OfType<InputView>().FirstOrDefault(i => Matches(i, name)
                       || string.Equals((i as Entry)?.Placeholder ?? (i as Editor)?.Placeholder ?? (i as SearchBar)?.Placeholder, name, StringComparison.OrdinalIgnoreCase))
                   ?? throw new InvalidOperationException("no field called " + name);
        }

        /// <summary>type NAME TEXT; a name with spaces (a placeholder) is the longest that matches.</summary>
        private static void Type(string rest)
        {
            var words = rest.Split(' ');
            for (var count = words.Length; count >= 1; count--)
            {
                var name = string.Join(" ", words.Take(count));
                InputView input;
                try { input = FindInput(name); } catch (InvalidOperationException) { continue; }
                // The whole text goes in with one assignment, so TextChanged fires once with the
                // final value and the field never gets focus. Typing on a device changes the text
                // key by key, raising TextChanged for each change, along with Focused and
                // Unfocused.
                input.Text = string.Join(" ", words.Skip(count));
                return;
            }
            throw new InvalidOperationException("no field for: " + rest);
        }

        private static void Pick(string rest)
        {
            foreach (var picker in Visible().OfType<Picker>())
            {
                foreach (var name in new[] { Name(picker), picker.Title }.Where(n => !string.IsNullOrEmpty(n)))
                {
                    if (!rest.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase))
                        continue;
                    var wanted = rest.Substring(name.Length + 1).Trim();
                    var items = (picker.ItemsSource ?? (IList)picker.Items).Cast<object>().ToList();
                    var index = items.FindIndex(i => string.Equals(DisplayOf(picker, i), wanted, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                        throw new InvalidOperationException($"{name} has no item {wanted}");
                    picker.SelectedIndex = index;
                    return;
                }
            }
            throw new InvalidOperationException("no picker for: " + rest);
        }

        private static void Toggle(string name)
        {
            // A switch without a name is found by the label beside it.
            var element = Visible().FirstOrDefault(e => (e is Switch || e is CheckBox) && Matches(e, name))
                          ?? Visible().OfType<Label>().Where(l => Matches(l, name)).Select(l => ((IElementController)l.Parent).LogicalChildren
                              .FirstOrDefault(e => e is Switch || e is CheckBox)).FirstOrDefault(e => e != null)
                          ?? throw new InvalidOperationException("no switch called " + name);
            if (element is Switch toggle)
                toggle.IsToggled = !toggle.IsToggled;
            else
                ((CheckBox)element).IsChecked = !((CheckBox)element).IsChecked;
        }

        /// <summary>Taps the first list row that shows the text.</summary>
        private static void Select(string text)
        {
            foreach (var list in Visible().OfType<ListView>())
            {
                var row = Rows(list).FirstOrDefault(r => r.Index >= 0 && r.Text != null && r.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
                if (row == null)
                    continue;
                // A row whose text sits on a tappable view takes the tap there; else the row is tapped.
                var label = row.Cell is ViewCell viewCell ? Tree(viewCell.View).OfType<Label>().FirstOrDefault(l =>
                    (l.FormattedText?.ToString() ?? l.Text ?? "").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0) : null;
                TapInRow(list, row, (Element)label ?? row.Cell, text);
                return;
            }
            foreach (var view in Visible().OfType<SelectableItemsView>())
            {
                var row = Rows(view).FirstOrDefault(r => r.Text != null && r.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
                if (row != null)
                {
                    view.SelectedItem = row.Item;
                    return;
                }
            }
            throw new InvalidOperationException("no row shows " + text);
        }

        /// <summary>
        /// Opens the side menu of the master-detail page on screen, from the pages presented in it
        /// (not from one pushed into its detail from elsewhere, such as the start-up tests or the
        /// login after a logout).
        /// </summary>
        private static void OpenMenu()
        {
            var pages = Platform.ComputeVisiblePages();
            var masterDetail = pages.OfType<MasterDetailPage>().FirstOrDefault();
            if (masterDetail == null || !pages.Last().GetType().IsDefined(typeof(MvvmCross.Forms.Presenters.Attributes.MvxMasterDetailPagePresentationAttribute), true))
                throw new InvalidOperationException("this screen has no side menu");
            masterDetail.IsPresented = true;
        }

        /// <summary>The visible swipe items of a list row.</summary>
        private static IEnumerable<SwipeItem> SwipeItems(Cell cell)
            => (cell is ViewCell viewCell ? Tree(viewCell.View).OfType<SwipeView>() : Enumerable.Empty<SwipeView>())
                .SelectMany(s => new[] { s.LeftItems, s.RightItems, s.TopItems, s.BottomItems })
                .Where(items => items != null).SelectMany(items => items.OfType<SwipeItem>()).Where(i => i.IsVisible);

        /// <summary>swipe ROWTEXT ITEM: the visible swipe item ITEM of the first list row that shows ROWTEXT.</summary>
        private static void Swipe(string rest)
        {
            foreach (var list in Visible().OfType<ListView>())
            {
                foreach (var row in Rows(list).Where(r => r.Index >= 0 && r.Text != null))
                {
                    var item = SwipeItems(row.Cell).FirstOrDefault(i => rest.EndsWith(" " + i.Text, StringComparison.OrdinalIgnoreCase)
                        && row.Text.IndexOf(rest.Substring(0, rest.Length - i.Text.Length - 1).Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
                    if (item != null)
                    {
                        item.OnInvoked();
                        return;
                    }
                }
            }
            throw new InvalidOperationException("no row with a swipe item for: " + rest);
        }

        /// <summary>slide VALUE: drags the visible slider to the value.</summary>
        private static void Slide(double value)
        {
            var slider = Visible().OfType<Slider>().FirstOrDefault() ?? throw new InvalidOperationException("no slider on the screen");
            ((ISliderController)slider).SendDragStarted();
            // The slider jumps straight to the value between drag start and drag completed. A real
            // drag passes through the values in between, raising ValueChanged for each of them.
            // Here ValueChanged fires at most once.
            slider.Value = value;
            ((ISliderController)slider).SendDragCompleted();
        }

        private static void Answer(string text)
        {
            var dialog = Platform.OpenDialogs.LastOrDefault() ?? throw new InvalidOperationException("no dialog is open");
            switch (dialog)
            {
                case AlertArguments alert:
                    if (!string.Equals(text, alert.Accept, StringComparison.OrdinalIgnoreCase) && !string.Equals(text, alert.Cancel, StringComparison.OrdinalIgnoreCase))
                        throw new InvalidOperationException("the dialog has no button " + text);
                    alert.SetResult(string.Equals(text, alert.Accept, StringComparison.OrdinalIgnoreCase));
                    break;
                case ActionSheetArguments sheet:
                    // Any text becomes the sheet's result without checking it against the sheet's
                    // buttons. A real action sheet only lets the user choose one of the buttons it
                    // shows, so this command can return a result no device user could give.
                    sheet.SetResult(text);
                    break;
                case PromptArguments prompt:
                    prompt.SetResult(string.Equals(text, prompt.Cancel, StringComparison.OrdinalIgnoreCase) ? null : text);
                    break;
            }
        }

        // ---------------------------------------------------------------- reader and scanner

        /// <summary>tags EPC[@RSSI] ...: the tags now in the reader's field (-50 dBm when not given).</summary>
        private static void SetTags(string rest)
        {
            SimulatedField.SetTags(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(t =>
            {
                var parts = t.Split('@');
                // A tag given without "@RSSI" is reported at a fixed -50 dBm. A real reader
                // reports the signal strength it measures for each read. For example, "tags A@-70
                // B" puts tag A in the field at -70 and tag B at -50.
                return new KeyValuePair<string, short>(parts[0], parts.Length > 1 ? short.Parse(parts[1], CultureInfo.InvariantCulture) : (short)-50);
            }));
        }

        private void Trigger(string rest)
        {
            if (rest != "up")
            {
                SimulatedField.Trigger(true);
                if (rest == "down")
                    return;
                Settle();
                // A bare "trigger" holds the trigger for a fixed 500 ms after the app settles,
                // then releases it. "down" presses without releasing and "up" only releases, which
                // lets a caller keep it held for longer. On a device, the press lasts as long as
                // the user holds the trigger.
                _looper.RunFor(500);
            }
            SimulatedField.Trigger(false);
        }

        private static void Scan(string data)
        {
            // The broadcast always names the label type as a QR code, whatever the data is. A real
            // DataWedge scan reports the symbology of the barcode it actually read, so code that
            // branches on the label type only ever sees this one value.
            Android.App.Application.Context.SendBroadcast(new Intent(DataWedgeScanner.ScanAction)
                .PutExtra(DataWedgeScanner.DataExtra, data)
                .PutExtra(DataWedgeScanner.LabelTypeExtra, "LABEL-TYPE-QRCODE"));
        }
    }
}
