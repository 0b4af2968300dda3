// The Forms host: the text screen. It prints the top page (MainPage -> flyout Detail -> tab
// CurrentPage -> navigation top -> modal top -> popup top) with its actionable parts numbered,
// shows the alerts and action sheets the pages raise, and takes commands from a reader:
//   tap #n, type #n TEXT, item #n, tab #n, back, answer TEXT, show, quit, and the renderers'
//   gestures: press #n (long press on a list row), refresh (pull the list), arrow (the navigation
//   bar's back arrow), scan FILE (a PNG/JPEG as the scanner's camera frame).
// Pages shown get Appearing/Disappearing and IsPlatformEnabled, as a renderer gives them; list
// rows printed report ItemAppearing once, as rows scrolled into view.
// Where a phone's page renderer drew a page (no Forms views in the shared code), the head
// registers its stand-in (AddRenderer): made once per page as it is pushed (else before it first
// appears), its view is printed and numbered after the page's own.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public class TextScreen
    {
        static TextScreen current;
        static readonly Dictionary<Type, Func<Page, View>> renderers = new Dictionary<Type, Func<Page, View>>();
        static readonly ConditionalWeakTable<Page, View> rendered = new ConditionalWeakTable<Page, View>();
        static readonly Dictionary<Type, Action<ListView, int>> longPresses = new Dictionary<Type, Action<ListView, int>>();
        static readonly ConditionalWeakTable<StreamImageSource, string> written = new ConditionalWeakTable<StreamImageSource, string>();
        static readonly ConditionalWeakTable<ListView, HashSet<object>> appeared = new ConditionalWeakTable<ListView, HashSet<object>>();
        static readonly MethodInfo cellTapped = typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic);

        readonly TextReader input;
        readonly TextWriter output;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<Target> targets = new List<Target>();
        readonly List<ListView> lists = new List<ListView>();
        readonly List<Tuple<ListView, Cell>> appearing = new List<Tuple<ListView, Cell>>();
        List<Page> shown = new List<Page>();
        StringBuilder screen;
        string printed;
        bool quit, prompt;
        Action start;

        bool Terminal => input == Console.In && !Console.IsInputRedirected;

        public TextScreen(TextReader input, TextWriter output)
        {
            this.input = input;
            this.output = output;
        }

        /// <summary>Pause after the last piece of main-thread work before the next command is taken.</summary>
        public TimeSpan Settle { get; set; } = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Runs the screen on the calling thread (the main thread) until quit or the end of input;
        /// start runs first on that thread (the app's creation and start, as a phone's launch).
        /// </summary>
        public void Run(Action start = null)
        {
            this.start = start;
            current = this;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) =>
                Show(new Dialog(a.Title, a.Message, new[] { a.Accept, a.Cancel }, answer => a.SetResult(a.Accept != null && answer == a.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) =>
                Show(new Dialog(a.Title, null, new[] { a.Destruction }.Concat(a.Buttons ?? new string[0]).Concat(new[] { a.Cancel }).ToArray(), a.SetResult)));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) =>
                Show(new Dialog(a.Title, a.Message, new[] { a.Accept, a.Cancel }, answer => a.SetResult(answer == a.Cancel ? null : answer == a.Accept ? a.InitialValue : answer)) { TakesText = true }));
            var reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    lines.Add(line);
                lines.Add(null);
            }) { IsBackground = true, Name = "text screen input" };
            reader.Start();
            try
            {
                Host.Run(Step, Settle);
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
                MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
                current = null;
            }
        }

        /// <summary>The renderer part of a page type: what the phone's renderer drew and did, as Forms views.</summary>
        public static void AddRenderer<TPage>(Func<TPage, View> render) where TPage : Page =>
            renderers[typeof(TPage)] = page => render((TPage)page);

        /// <summary>The long press on a row of a list type, as its renderer reported it (the row's position).</summary>
        public static void AddLongPress<TList>(Action<TList, int> press) where TList : ListView =>
            longPresses[typeof(TList)] = (list, position) => press((TList)list, position);

        /// <summary>A line from the app or a device stand-in (a toast, an opened address...).</summary>
        public static void Notice(string text)
        {
            var screen = current;
            if (screen == null)
            {
                Console.WriteLine("* " + text);
                return;
            }
            lock (screen.output)
                screen.output.WriteLine("* " + text);
        }

        /// <summary>Shows a dialog with the given buttons; the task ends with the button answered (or the text, for a prompt).</summary>
        public static Task<string> Ask(string title, string message, params string[] buttons) => Ask(false, title, message, buttons);

        /// <summary>As Ask, but any other text typed as the answer is the result (an entry dialog).</summary>
        public static Task<string> AskText(string title, string message, params string[] buttons) => Ask(true, title, message, buttons);

        static Task<string> Ask(bool takesText, string title, string message, string[] buttons)
        {
            var done = new TaskCompletionSource<string>();
            var dialog = new Dialog(title, message, buttons, done.SetResult) { TakesText = takesText };
            Host.Post(() =>
            {
                if (current == null)
                    done.SetResult(null);
                else
                    current.Show(dialog);
            });
            return done.Task;
        }

        // Alerts may be raised from any thread; the list is the main thread's.
        void Show(Dialog dialog) => Host.Post(() => dialogs.Add(dialog));

        bool Step()
        {
            if (start != null)
            {
                var launch = start;
                start = null;
                try
                {
                    launch();
                    // A phone's platform makes a page's renderer as the page is pushed, before work the page posted runs.
                    Application.Current.DescendantAdded += (s, e) => { if (e.Element is Page page) MakeRenderer(page); };
                }
                catch (Exception e)
                {
                    // On a phone the app would stop here; the screen shows why.
                    Notice("start failed: " + e);
                }
                return true;
            }
            if (UpdateShown())
                return true;
            var text = Render();
            if (text != printed)
            {
                lock (output)
                    output.Write(text);
            }
            if (text != printed || prompt)
            {
                // At a terminal a prompt asks for the next command; piped commands are echoed.
                if (Terminal)
                    lock (output)
                        output.Write("> ");
                prompt = false;
                printed = text;
            }
            if (appearing.Count > 0)
            {
                foreach (var row in appearing)
                    row.Item1.SendCellAppearing(row.Item2);
                return true;
            }
            if (!lines.TryTake(out var line))
                return true;
            if (line == null)
                return false;
            prompt = true;
            if (!Terminal)
                lock (output)
                    output.WriteLine("> " + line);
            try
            {
                Execute(line.Trim());
            }
            catch (Exception e)
            {
                Notice("error: " + e.Message);
            }
            return !quit && !Host.QuitRequested;
        }

        void Execute(string line)
        {
            var match = Regex.Match(line, @"^(\w+)\s*#?(\d+)?\s*(.*)$", RegexOptions.Singleline);
            var verb = match.Groups[1].Value.ToLowerInvariant();
            var number = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 0;
            var rest = match.Groups[3].Value;
            switch (verb)
            {
                case "quit":
                    quit = true;
                    return;
                case "show":
                    printed = null;
                    return;
                case "back":
                    Back();
                    return;
                case "arrow":
                    Arrow();
                    return;
                case "refresh":
                    // Only the first list that allows pulling is refreshed; on a phone each such
                    // list on the screen can be pulled by itself.
                    var pullable = lists.FirstOrDefault(l => l.IsPullToRefreshEnabled);
                    if (pullable == null)
                        Notice("refresh: no list here pulls to refresh");
                    else
                        pullable.SendRefreshing();
                    return;
                case "scan":
                    Scan(line.Substring(4).Trim());
                    return;
                case "answer":
                    Answer(number > 0 && rest == "" ? "#" + number : line.Substring(6).Trim());
                    return;
                case "tap":
                case "item":
                case "tab":
                case "type":
                case "press":
                    var target = targets.FirstOrDefault(t => t.Number == number);
                    if (target == null)
                        Notice("no #" + number + " on this screen");
                    else if (verb == "press")
                    {
                        if (target.Press == null)
                            Notice("#" + number + " takes no long press");
                        else
                            target.Press();
                    }
                    else if ((verb == "type") != target.TakesText)
                        Notice("#" + number + (target.TakesText ? " takes: type #n TEXT" : " takes: tap #n"));
                    else
                        target.Act(rest);
                    return;
                default:
                    Notice("commands: tap #n, type #n TEXT, item #n, tab #n, back, answer TEXT, show, quit, press #n, refresh, arrow, scan FILE");
                    return;
            }
        }

        void Answer(string text)
        {
            var dialog = dialogs.FirstOrDefault();
            if (dialog == null)
            {
                Notice("no question to answer");
                return;
            }
            var buttons = dialog.Buttons.Where(b => b != null).ToList();
            string answer = buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
            if (answer == null && text.StartsWith("#") && int.TryParse(text.Substring(1), out var n) && n >= 1 && n <= buttons.Count)
                answer = buttons[n - 1];
            if (answer == null && dialog.TakesText)
                answer = text;
            if (answer == null)
            {
                Notice("answer one of: " + string.Join(", ", buttons));
                return;
            }
            dialogs.Remove(dialog);
            dialog.Complete(answer);
        }

        void Back()
        {
            var popup = Host.PopupTop?.Invoke();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    Host.PopPopup?.Invoke();
                return;
            }
            var main = Application.Current?.MainPage;
            if (main == null)
                return;
            var page = main.Navigation.ModalStack.LastOrDefault() ?? main;
            if (!page.SendBackButtonPressed())
                Notice("back: nothing to go back to (on a phone the app would go to the background)");
        }

        /// <summary>The navigation bar's back arrow: as the phone's bar, it pops the innermost navigation page (no back button press).</summary>
        void Arrow()
        {
            var navigation = Chain().OfType<NavigationPage>().LastOrDefault();
            if (!HasArrow(navigation))
                Notice("arrow: this page's bar has no back arrow");
            else
                navigation.PopAsync();
        }

        static bool HasArrow(NavigationPage navigation) =>
            navigation != null && ((INavigationPageController)navigation).StackDepth > 1
            && NavigationPage.GetHasNavigationBar(navigation.CurrentPage) && NavigationPage.GetHasBackButton(navigation.CurrentPage);

        /// <summary>A picture file as the camera's frame: its luminance goes to the scanner view on screen.</summary>
        void Scan(string file)
        {
            var top = Chain().LastOrDefault();
            var scanner = top is ContentPage content ? Views(content.Content).OfType<ZXing.Net.Mobile.Forms.ZXingScannerView>().FirstOrDefault() : null;
            if (scanner == null)
            {
                Notice("scan: no scanner on this screen");
                return;
            }
            using (var image = SixLabors.ImageSharp.Image.Load<SixLabors.ImageSharp.PixelFormats.L8>(file))
            {
                var luminance = new byte[image.Width * image.Height];
                image.CopyPixelDataTo(luminance);
                if (scanner.AnalyzeFrame(new ZXing.RGBLuminanceSource(luminance, image.Width, image.Height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8)) == null)
                    Notice("scan: no code read" + (scanner.IsScanning && scanner.IsAnalyzing ? "" : " (the scanner is not scanning)"));
            }
        }

        static IEnumerable<Element> Views(Element element) =>
            element == null ? Enumerable.Empty<Element>() : new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Views));

        /// <summary>The pages on screen, outermost first.</summary>
        List<Page> Chain()
        {
            var chain = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null)
                return chain;
            Follow(main, chain);
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                chain.Clear();
                Follow(modal, chain);
            }
            var popup = Host.PopupTop?.Invoke();
            if (popup != null)
                chain.Add(popup);
            return chain;
        }

        static void Follow(Page page, List<Page> chain)
        {
            while (page != null)
            {
                chain.Add(page);
                if (page is FlyoutPage flyout)
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (page is TabbedPage tabbed)
                    page = tabbed.CurrentPage;
                else if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else
                    page = null;
            }
        }

        static void MakeRenderer(Page page)
        {
            if (renderers.TryGetValue(page.GetType(), out var render) && !rendered.TryGetValue(page, out _))
                rendered.Add(page, render(page));
        }

        /// <summary>Sends Disappearing/Appearing as pages leave and come on screen; true if any did.</summary>
        bool UpdateShown()
        {
            var chain = Chain();
            bool changed = false;
            foreach (var page in shown.Where(p => !chain.Contains(p)).Reverse().ToList())
            {
                page.SendDisappearing();
                changed = true;
            }
            foreach (var page in chain.Where(p => !shown.Contains(p)).ToList())
            {
                page.IsPlatformEnabled = true;
                MakeRenderer(page);
                page.SendAppearing();
                changed = true;
            }
            shown = chain;
            return changed;
        }

        string Render()
        {
            targets.Clear();
            lists.Clear();
            appearing.Clear();
            screen = new StringBuilder();
            var chain = Chain();
            var top = chain.LastOrDefault();
            if (top == null)
                Line("(no page)");
            else
            {
                Line("== " + (string.IsNullOrEmpty(top.Title) ? "" : top.Title + " ") + "(" + top.GetType().Name + ") ==");
                foreach (var page in chain)
                {
                    if (page is FlyoutPage flyout)
                        Add("tap", "[menu]" + (flyout.IsPresented ? " (open)" : ""), _ => flyout.IsPresented = !flyout.IsPresented);
                    else if (page is TabbedPage tabbed)
                        Line("tabs: " + string.Join("  ", tabbed.Children.Select(child =>
                            Add(null, null, _ => tabbed.CurrentPage = child) + " " + TabTitle(child) + (child == tabbed.CurrentPage ? "*" : ""))));
                }
                var toolbar = chain.SelectMany(p => p.ToolbarItems).ToList();
                if (toolbar.Count > 0)
                    Line("toolbar: " + string.Join("  ", toolbar.Select(item =>
                        Add(null, null, WhenEnabled(() => item.IsEnabled, ((IMenuItemController)item).Activate)) + " ["
                        + (string.IsNullOrEmpty(item.Text) ? ImageName(item.IconImageSource) : item.Text) + "]" + Disabled(item.IsEnabled))));
                if (top is ContentPage content)
                    Walk(content.Content, "");
                if (rendered.TryGetValue(top, out var drawn))
                    Walk(drawn, "");
            }
            foreach (var dialog in dialogs)
            {
                Line("-- " + (dialog.TakesText ? "question" : "alert") + ": " + dialog.Title + " --");
                if (!string.IsNullOrEmpty(dialog.Message))
                    Line(dialog.Message);
                Line("answer: " + string.Join("  ", dialog.Buttons.Where(b => b != null).Select(b => "[" + b + "]")) + (dialog.TakesText ? "  or a text" : ""));
            }
            return screen.ToString();
        }

        void Line(string text) => screen.AppendLine(text);

        static string TabTitle(Page page) =>
            !string.IsNullOrEmpty(page.Title) ? page.Title : page is NavigationPage navigation && navigation.RootPage != null ? TabTitle(navigation.RootPage) : page.GetType().Name;

        /// <summary>Numbers an actionable part; with a text, also writes its line.</summary>
        string Add(string kind, string text, Action<string> act, string indent = "")
        {
            var target = new Target { Number = targets.Count + 1, TakesText = kind == "type", Act = act };
            targets.Add(target);
            if (text != null)
                Line(indent + "#" + target.Number + " " + text);
            return "#" + target.Number;
        }

        /// <summary>A tap on a view, as a phone gives it: a disabled view reads "(disabled)" and takes none.</summary>
        void AddTap(VisualElement view, string text, Action tap, string indent) =>
            Add("tap", text + Disabled(view.IsEnabled), WhenEnabled(() => view.IsEnabled, tap), indent);

        static string Disabled(bool enabled) => enabled ? "" : " (disabled)";

        /// <summary>An act that does nothing while its part (a view, a toolbar item) is disabled.</summary>
        static Action<string> WhenEnabled(Func<bool> enabled, Action act) => _ =>
        {
            if (enabled())
                act();
        };

        void Walk(Element element, string indent)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;
            var view = element as View;
            var tap = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            switch (element)
            {
                case Label label:
                    var text = LabelText(label);
                    if (tap != null)
                        AddTap(label, text, () => tap.SendTapped(view), indent);
                    else if (!string.IsNullOrWhiteSpace(text))
                        Line(indent + text);
                    return;
                case Button button:
                    // Only Clicked is raised; a phone's button renderer also raises Pressed and
                    // Released around it.
                    AddTap(button, ButtonText(button), button.SendClicked, indent);
                    return;
                case Entry entry:
                    // Typing sets Text in one step: unlike a phone's keyboard return key it sends
                    // no Completed, and a disabled entry still takes the text.
                    Add("type", Field(entry.Placeholder, entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text), s => entry.Text = s, indent);
                    return;
                case Editor editor:
                    // As with the entry, no Completed is sent and a disabled editor still takes
                    // the text.
                    Add("type", Field(editor.Placeholder, editor.Text), s => editor.Text = s, indent);
                    return;
                case SearchBar search:
                    // The typed text is always submitted at once; on a phone Text changes with
                    // each key and the search button is pressed separately.
                    Add("type", Field(search.Placeholder, search.Text) + " (search)", s =>
                    {
                        search.Text = s;
                        search.OnSearchButtonPressed();
                    }, indent);
                    return;
                case Switch toggle:
                    // Unlike on a phone, a disabled switch still flips here, and its line never
                    // reads (disabled).
                    Add("tap", "switch " + (toggle.IsToggled ? "[on]" : "[off]"), _ => toggle.IsToggled = !toggle.IsToggled, indent);
                    return;
                case CheckBox check:
                    // Unlike on a phone, a disabled check box still toggles here, and its line
                    // never reads (disabled).
                    Add("tap", check.IsChecked ? "[x]" : "[ ]", _ => check.IsChecked = !check.IsChecked, indent);
                    return;
                case Picker picker:
                    var items = picker.Items.ToList();
                    // The typed text is looked up with a case-sensitive IndexOf over the items, so
                    // text that is not among them gives -1 and clears the selection, which a
                    // phone's picker, offering only its items, cannot do; a disabled picker still
                    // takes the choice.
                    Add("type", "choose: " + picker.SelectedItem + " (" + string.Join(" | ", items) + ")", s => picker.SelectedIndex = items.IndexOf(s), indent);
                    return;
                case Image image:
                    var name = "[" + ImageName(image.Source) + "]";
                    if (tap != null)
                        AddTap(image, name, () => tap.SendTapped(view), indent);
                    else
                        Line(indent + name);
                    return;
                case ImageButton imageButton:
                    // Only Clicked is sent, with no Pressed or Released as a phone's renderer
                    // raises them.
                    Add("tap", "[" + ImageName(imageButton.Source) + "]", _ => ((IButtonController)imageButton).SendClicked(), indent);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Line(indent + "(busy)");
                    return;
                case WebView web:
                    // No page is loaded and the source is only printed, so Navigating and
                    // Navigated are never raised, as a phone's web view raises them.
                    Line(indent + "web: " + (web.Source is HtmlWebViewSource html ? Plain(html.Html) : (web.Source as UrlWebViewSource)?.Url));
                    return;
                case ListView list:
                    WalkList(list, indent);
                    return;
                case TableView table:
                    foreach (var section in table.Root)
                    {
                        if (!string.IsNullOrEmpty(section.Title))
                            Line(indent + section.Title);
                        foreach (var cell in section)
                            WalkCell(cell, indent + "  ");
                    }
                    return;
            }
            if (tap != null)
            {
                Add("tap", string.Join(" ", Texts(element)), _ => tap.SendTapped(view), indent);
                // an image inside it with a tap of its own (the side menu header's bell) stays reachable
                foreach (var image in Views(element).OfType<Image>().Where(i => i.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                    Walk(image, indent + "  ");
                return;
            }
            if (element is ListView || element is ItemsView)
                return;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, indent);
        }

        void WalkList(ListView list, string indent)
        {
            lists.Add(list);
            longPresses.TryGetValue(list.GetType(), out var press);
            var appearedRows = appeared.GetOrCreateValue(list);
            if (list.Header is View header)
                Walk(header, indent);
            var items = list.TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < items.Count; g++)
                {
                    Line(indent + CellText(items[g]));
                    var group = ((ITemplatedItemsList<Cell>)items).GetGroup(g);
                    for (int i = 0; i < group.Count; i++)
                    {
                        int gi = g, ii = i;
                        var cell = group[i];
                        // Grouped rows take no long press and never report ItemAppearing, which a
                        // phone's list renderer sends for grouped rows too.
                        Add("tap", CellText(cell), _ => list.NotifyRowTapped(gi, ii, cell), indent + "  ");
                    }
                }
            }
            else
            {
                for (int i = 0; i < items.Count; i++)
                {
                    int ii = i;
                    var cell = items[i];
                    Add("tap", CellText(cell), _ => list.NotifyRowTapped(ii, cell), indent + "  ");
                    if (press != null)
                        targets.Last().Press = () => press(list, ii);
                    // A row reports ItemAppearing once for each binding context (or cell) in a
                    // list, not again as it scrolls back into view on a phone; rows with equal
                    // contexts count as one, so only the first of them reports.
                    if (appearedRows.Add(cell.BindingContext ?? cell))
                        appearing.Add(Tuple.Create(list, cell));
                }
            }
            if (list.Footer is View footer)
                Walk(footer, indent);
        }

        void WalkCell(Cell cell, string indent)
        {
            switch (cell)
            {
                case SwitchCell switchCell:
                    Add("tap", switchCell.Text + " " + (switchCell.On ? "[on]" : "[off]"), _ => switchCell.On = !switchCell.On, indent);
                    return;
                case EntryCell entryCell:
                    Add("type", Field(entryCell.Label + " " + entryCell.Placeholder, entryCell.Text), s => entryCell.Text = s, indent);
                    return;
                case ViewCell viewCell when !HasTapped(viewCell):
                    Walk(viewCell.View, indent);
                    return;
            }
            Add("tap", CellText(cell), _ => cellTapped.Invoke(cell, null), indent);
        }

        static bool HasTapped(Cell cell) => typeof(Cell).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(cell) != null;

        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell text:
                    return text.Text + (string.IsNullOrEmpty(text.Detail) ? "" : " - " + text.Detail);
                case SwitchCell toggle:
                    return toggle.Text + " " + (toggle.On ? "[on]" : "[off]");
                case EntryCell entry:
                    return entry.Label + " " + entry.Text;
                case ViewCell view:
                    return string.Join(" | ", Texts(view.View));
                default:
                    return cell?.ToString();
            }
        }

        /// <summary>The texts shown inside an element, in order.</summary>
        static IEnumerable<string> Texts(Element element)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                yield break;
            string text = null;
            switch (element)
            {
                case Label label: text = LabelText(label); break;
                case Button button: text = ButtonText(button); break;
                case Image image: text = ImageText(image.Source); break;
                case ImageButton imageButton: text = ImageText(imageButton.Source); break;
                case InputView input: text = (input as Entry)?.Text ?? (input as Editor)?.Text; break;
                case Switch toggle: text = toggle.IsToggled ? "[on]" : "[off]"; break;
                case CheckBox check: text = check.IsChecked ? "[x]" : "[ ]"; break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                        foreach (var t in Texts(child))
                            yield return t;
                    break;
            }
            if (!string.IsNullOrWhiteSpace(text))
                yield return text;
        }

        static string LabelText(Label label) =>
            Flat(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.TextType == TextType.Html ? Plain(label.Text) : label.Text);

        /// <summary>A button's text, or for one drawn by its image alone, the image's name.</summary>
        static string ButtonText(Button button) =>
            (string.IsNullOrEmpty(button.Text) ? ImageText(button.ImageSource) : null) ?? "[" + button.Text + "]";

        /// <summary>An image as "[image NAME]"; none where it has no source.</summary>
        static string ImageText(ImageSource source) =>
            source == null || source is FileImageSource file && string.IsNullOrEmpty(file.File) ? null : "[" + ImageName(source) + "]";

        static string ImageName(ImageSource source) =>
            source is FileImageSource file ? "image " + file.File : source is UriImageSource uri ? "image " + uri.Uri
            : source is StreamImageSource stream ? "image " + written.GetValue(stream, Write) : "image";

        /// <summary>An image drawn from a stream (a business card's QR code), written once as a PNG file in the temporary folder.</summary>
        static string Write(StreamImageSource source)
        {
            var path = Path.Combine(Path.GetTempPath(), "image-" + Guid.NewGuid().ToString("N") + ".png");
            using (var stream = source.Stream(CancellationToken.None).Result)
            using (var image = SixLabors.ImageSharp.Image.Load(stream))
                SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, path);
            return path;
        }

        static string Field(string placeholder, string text) =>
            "<" + Flat(placeholder) + ">: " + text;

        static string Flat(string text) => text == null ? null : Regex.Replace(text, @"\s*\n\s*", " ").Trim();

        static string Plain(string html) => html == null ? null :
            System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>|<[^>]+>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), @"\s+", " ")).Trim();

        class Target
        {
            public int Number;
            public bool TakesText;
            public Action<string> Act;
            public Action Press;
        }

        class Dialog
        {
            public Dialog(string title, string message, string[] buttons, Action<string> complete)
            {
                Title = title;
                Message = message;
                Buttons = buttons;
                Complete = complete;
            }

            public string Title { get; }
            public string Message { get; }
            public string[] Buttons { get; }
            public Action<string> Complete { get; }
            public bool TakesText { get; set; }
        }
    }
}
