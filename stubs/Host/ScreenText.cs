// Stand-in for the device's screen, as text: what a person sees of the current page (under the
// title view that its navigation bar draws), the popup above it and a pending alert or action
// sheet, one line per element, and what each line is (the element a tap on it reaches, the names
// it answers to, the list item it belongs to).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

namespace Host
{
    /// <summary>One line of the screen (or a tab or dialog button sharing a line), on a layer: 0 page, 1 popup, 2 dialog.</summary>
    sealed class Shown
    {
        public string Line;
        public string[] Keys;
        public Element Element;
        public ListItem Item;
        public Action Tap;
        public Action<string> SetText;
        public int Layer;
    }

    /// <summary>A numbered list item: its view (or cell) and what a tap on the item as a whole does.</summary>
    sealed class ListItem
    {
        public int Number;
        public int Layer;
        public Element Root;
        public Action Select;
    }

    sealed class ScreenText
    {
        /// <summary>Item views made from a CollectionView's ItemTemplate, kept while the view lives.</summary>
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        public readonly List<Shown> Lines = new List<Shown>();
        public readonly List<ListItem> Items = new List<ListItem>();
        readonly StringBuilder text = new StringBuilder();
        ListItem item;
        bool itemStarted;
        int depth;
        int layer;
        int images;

        public string Text => text.ToString().TrimEnd();

        /// <summary>The lines of the top layer: only they take taps.</summary>
        public IEnumerable<Shown> Top => Lines.Where(s => s.Layer == layer);

        public IEnumerable<ListItem> TopItems => Items.Where(i => i.Layer == layer);

        /// <summary>The title view that the navigation bar above the current page draws, if any.</summary>
        View titleView;

        /// <summary>The page shown for a root page: through navigation, tabs, Shell and flyout; tabs get a line.</summary>
        public Page Current(Page page)
        {
            while (true)
            {
                switch (page)
                {
                    case NavigationPage navigation:
                        page = navigation.CurrentPage;
                        titleView = NavigationPage.GetHasNavigationBar(page) ? NavigationPage.GetTitleView(page) : null;
                        break;
                    case TabbedPage tabbed:
                        AddTabs(tabbed.Children.Select(c => (c.Title, c == tabbed.CurrentPage, (Action)(() => tabbed.CurrentPage = c))));
                        page = tabbed.CurrentPage;
                        break;
                    case Shell shell:
                        var shellItem = shell.CurrentItem;
                        if (shellItem == null)
                            return shell;
                        if (shellItem.Items.Count > 1)
                            AddTabs(shellItem.Items.Select(s => (s.Title, s == shellItem.CurrentItem,
                                (Action)(() => ((IShellItemController)shellItem).ProposeSection(s, true)))));
                        var section = shellItem.CurrentItem;
                        var content = section.Stack.Count > 1 ? section.Stack[section.Stack.Count - 1]
                            : ((IShellContentController)section.CurrentItem).GetOrCreateContent();
                        titleView = Shell.GetNavBarIsVisible(content) ? Shell.GetTitleView(content) : null;
                        return content;
                    case FlyoutPage flyout:
                        page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                        break;
                    default:
                        return page;
                }
            }
        }

        public void AddPage(Page page, int onLayer)
        {
            layer = onLayer;
            images = 0;
            Add(page, (onLayer == 1 ? "-- popup " : "== ") + page.Title + (onLayer == 1 ? "" : " =="));
            if (onLayer == 0 && titleView != null)
                Walk(titleView);
            Walk(page);
        }

        /// <summary>A line that takes no tap, on the layer last added.</summary>
        public void AddNote(string line) => Add(null, line);

        public void AddAlert(string title, string message, IEnumerable<(string text, Action answer)> buttons) =>
            AddButtons($"-- alert {title}: {message}", buttons);

        public void AddSheet(string title, IEnumerable<string> options, Action<string> answer, IEnumerable<string> buttons)
        {
            AddButtons($"-- sheet {title}", buttons.Select(b => (b, (Action)(() => answer(b)))));
            foreach (var option in options)
                AddItem(null, () => answer(option), () => Add(null, option, option));
        }

        void AddButtons(string head, IEnumerable<(string text, Action answer)> buttons)
        {
            layer = 2;
            var all = buttons.Where(b => b.text != null).ToList();
            Add(null, head + "  " + string.Join(" ", all.Select(b => $"[{b.text}]")));
            foreach (var (label, answer) in all)
                Lines.Add(new Shown { Keys = new[] { label }, Tap = answer, Layer = layer });
        }

        void AddTabs(IEnumerable<(string title, bool current, Action select)> tabs)
        {
            var all = tabs.ToList();
            Add(null, "tabs: " + string.Join(" | ", all.Select(t => t.current ? t.title + "*" : t.title)));
            foreach (var (title, _, select) in all)
                Lines.Add(new Shown { Keys = new[] { title }, Tap = select, Layer = layer });
        }

        void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            // An image a finger can tap (it, or a view around it, has a tap recognizer) shows as a
            // button, named by its x:Name or by its number on the page ("image 2").
            if (element is Image image && Ancestors(image).Any(e => TapRecognizer(e) != null))
            {
                string number = "image " + ++images;
                Add(image, $"[{Name(image) ?? number}]", Name(image), number);
                return;
            }
            if (Describe(element) is var (line, keys))
            {
                var shown = string.IsNullOrEmpty(line) ? null : Add(element, line, keys);
                if (element is DatePicker date && shown != null)
                    shown.SetText = text => date.Date = DateTime.ParseExact(text, DateFormat(date), System.Globalization.CultureInfo.InvariantCulture);
                return;
            }
            switch (element)
            {
                case ViewCell cell:
                    Walk(cell.View);
                    return;
                case ListView list:
                    WalkListView(list);
                    return;
                case ItemsView items:
                    WalkItemsView(items);
                    return;
                case WebView web:
                    WalkWebView(web);
                    return;
                case Layout<View> layout when BindableLayout.GetItemsSource(layout) != null:
                    foreach (var child in layout.Children.ToList())
                        AddItem(child, () => TapInside(child), () => Walk(child));
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child);
        }

        /// <summary>The line of a view that shows something itself, and the names it answers to; null for other elements.</summary>
        static (string line, string[] keys)? Describe(Element e) => e switch
        {
            Label l => (l.Text ?? l.FormattedText?.ToString(), new[] { l.Text ?? l.FormattedText?.ToString(), Name(l) }),
            Entry en => ($"entry {Name(en)} ({en.Placeholder}): {(en.IsPassword ? new string('•', en.Text?.Length ?? 0) : en.Text)}", new[] { Name(en), en.Placeholder }),
            SearchBar sb => ($"search {Name(sb)} ({sb.Placeholder}): {sb.Text}", new[] { Name(sb), sb.Placeholder }),
            Editor ed => ($"editor {Name(ed)} ({ed.Placeholder}): {ed.Text}", new[] { Name(ed), ed.Placeholder }),
            Button b => ($"[{b.Text ?? Name(b)}]", new[] { b.Text, Name(b) }),
            ImageButton ib => ($"[{Name(ib) ?? (ib.Source as FileImageSource)?.File}]", new[] { Name(ib), (ib.Source as FileImageSource)?.File }),
            Switch sw => ($"switch {Name(sw)}: {(sw.IsToggled ? "on" : "off")}", new[] { Name(sw), "switch" }),
            CheckBox cb => ($"check {Name(cb)}: {(cb.IsChecked ? "on" : "off")}", new[] { Name(cb) }),
            Picker p => ($"picker {Name(p)} ({p.Title}): {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "")}", new[] { Name(p), p.Title }),
            DatePicker d => ($"date {Name(d)}: {d.Date.ToString(DateFormat(d))}", new[] { Name(d), "date" }),
            ProgressBar pb => ($"progress {Name(pb)}".TrimEnd() + $": {pb.Progress * 100:0}%", new[] { Name(pb) }),
            _ => null,
        };

        /// <summary>The web view's address, then its page's lines one step in (see WebViews).</summary>
        void WalkWebView(WebView web)
        {
            var lines = WebViews.Show(web);
            Add(web, lines[0].line, Name(web));
            depth++;
            foreach (var (line, keys, tap, setText) in lines.Skip(1))
            {
                var shown = Add(null, line, keys);
                (shown.Tap, shown.SetText) = (tap, setText);
            }
            depth--;
        }

        void WalkListView(ListView list)
        {
            var cells = list.TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                var (index, cell) = (i, cells[i]);
                AddItem(cell, () => list.NotifyRowTapped(index, cell), () => Walk(cell));
            }
        }

        void WalkItemsView(ItemsView items)
        {
            var views = itemViews.GetOrCreateValue(items);
            int count = 0;
            foreach (var data in items.ItemsSource ?? Array.Empty<object>())
            {
                count++;
                if (!views.TryGetValue(data, out var view))
                    views[data] = view = ItemView(items, data);
                AddItem(view, () => Select(items, data, view), () => Walk(view));
            }
            if (count == 0 && items.EmptyView is View empty)
                Walk(empty);
            else if (count == 0 && items.EmptyView is string line)
                Add(null, line, line);
        }

        /// <summary>The view a CollectionView shows for an item: its template's content, bound to the item.</summary>
        static View ItemView(ItemsView items, object data)
        {
            var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(data, items) : items.ItemTemplate;
            var view = template?.CreateContent() as View ?? new Label { Text = data?.ToString() };
            view.BindingContext = data;
            view.Parent = items;
            return view;
        }

        static void Select(ItemsView items, object data, View view)
        {
            var selectable = items as SelectableItemsView;
            // A finger on an item whose view has a tap gesture fires that gesture.
            if (TapRecognizer(view) != null)
                Screen.TapElement(view, null);
            else if (selectable?.SelectionMode == SelectionMode.Single)
                selectable.SelectedItem = data;
            else if (selectable?.SelectionMode == SelectionMode.Multiple)
                selectable.SelectedItems.Add(data);
            else
                TapInside(view);
        }

        /// <summary>A tap on an item as a whole: its own tap recognizer or button, else the first one inside it.</summary>
        static void TapInside(Element root)
        {
            var target = Descendants(root).FirstOrDefault(e => e is Button || e is ImageButton || TapRecognizer(e) != null)
                ?? throw new InvalidOperationException("nothing in the item answers a tap");
            Screen.TapElement(target, null);
        }

        static IEnumerable<Element> Descendants(Element root) => root is VisualElement visual && !visual.IsVisible
            ? Enumerable.Empty<Element>()
            : new[] { root }.Concat(((IElementController)root).LogicalChildren.ToList().SelectMany(Descendants));

        internal static IEnumerable<Element> Ancestors(Element element)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
                yield return e;
        }

        internal static TapGestureRecognizer TapRecognizer(Element element) =>
            (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

        void AddItem(Element root, Action select, Action walk)
        {
            var outer = (item, itemStarted);
            item = new ListItem { Number = Items.Count(i => i.Layer == layer) + 1, Layer = layer, Root = root, Select = select };
            Items.Add(item);
            itemStarted = false;
            depth++;
            walk();
            if (!itemStarted)
                Add(root, "");
            depth--;
            (item, itemStarted) = outer;
        }

        Shown Add(Element element, string line, params string[] keys)
        {
            if (item != null && !itemStarted)
            {
                text.Append(' ', 3 * (depth - 1)).Append(item.Number).Append(". ");
                itemStarted = true;
            }
            else
                text.Append(' ', 3 * depth);
            text.AppendLine(line);
            var shown = new Shown { Line = line, Keys = keys.Where(k => !string.IsNullOrEmpty(k)).ToArray(), Element = element, Item = item, Layer = layer };
            Lines.Add(shown);
            return shown;
        }

        /// <summary>A date picker's format; its default ("d") reads as day/month/year, as the phone's Spanish does.</summary>
        static string DateFormat(DatePicker date) => date.Format == "d" ? "dd/MM/yyyy" : date.Format;

        /// <summary>The element's x:Name (XAML sets it as the StyleId), else its AutomationId.</summary>
        internal static string Name(Element element) => element.StyleId ?? element.AutomationId;
    }
}
