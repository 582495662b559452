// Stand-in for the Android phone (not a product): plays MainActivity.OnCreate's part (the
// screen metrics, then new App()) and the touch screen, on headless Xamarin.Forms.
using CallaLio;
using CallaLio.CustomControls;
using CallaLio.UtilityClasses;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.RangeSlider.Forms;
using Calendar = XamForms.Controls.Calendar;

namespace AndroidHost
{
    public class Phone
    {
        public const int WidthPixels = 1080, HeightPixels = 1920, StatusBarPixels = 72, NavigationBarPixels = 0;
        public const float Density = 3;
        public static Phone Current { get; private set; }
        public readonly Dispatcher Main = new Dispatcher();
        readonly List<string> Output = new List<string>();
        Page LastTop;
        List<Page> LastChain = new List<Page>();
        /// <summary>Popups that close themselves with PopModalAsync, so open shows them modally.</summary>
        static readonly string[] ShownModally = { "LobbyTableSettingsPopup" };
        /// <summary>Popups shown as modal pages: appearing when opened, disappearing when they leave the modal stack.</summary>
        readonly HashSet<Page> ModalPopups = new HashSet<Page>();
        readonly Timer ScreenTimer;

        /// <summary>Everything the phone printed: screens, toasts and device actions.</summary>
        public string[] Lines { get { lock (Output) return Output.ToArray(); } }
        /// <summary>Run when the app closes itself (the shell exits).</summary>
        public Action AppClosed;
        /// <summary>The phone's network: on; a test may turn it off.</summary>
        public bool Online = true;
        public string[] Toasts => Lines.Where(l => l.StartsWith("[toast] ")).Select(l => l.Substring(8)).ToArray();

        Phone()
        {
            Device.PlatformServices = new HostPlatformServices(Main);
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
            DependencyService.Register<CallaLio.Models.IToastMessage, HostToast>();
            DependencyService.Register<CallaLio.Models.IOrientationService, HostOrientation>();
            DependencyService.Register<CallaLio.Models.ICloseApplication, HostCloseApplication>();
            DependencyService.Register<CallaLio.Models.IGPSPermission, HostGps>();
            DependencyService.Register<CallaLio.NativeControls.IImageCropperService, HostImageCropper>();
            Xamarin.Essentials.Platform.Init(new HostEssentials());
            SetScreenMetrics();
            // Kept in a field: an unreferenced timer is collected and the screen stops being watched.
            ScreenTimer = new Timer(_ => Main.Post(__ => CheckScreen(), null), null, 50, 50);
        }

        /// <summary>The App statics that MainActivity computes, for a 1080x1920 phone of density 3.</summary>
        static void SetScreenMetrics()
        {
            App.DisplayScreenWidth = WidthPixels;
            App.DisplayScreenHeight = HeightPixels - NavigationBarPixels;
            App.DSF = Density;
            App.DPI = (int)(160 * Density);
            App.FontScale = 1;
            App.BarHeight = HeightPixels - App.DisplayScreenHeight;
            App.DefaultFontSize8 = 8 * App.FontScale;
            App.DefaultFontSize9 = 9 * App.FontScale;
            App.DefaultFontSize10 = 10 * App.FontScale;
            App.DefaultFontSize11 = 11 * App.FontScale;
            App.DefaultFontSize12 = 12 * App.FontScale;
            App.DefaultFontSize13 = 13 * App.FontScale;
            App.DefaultFontSize14 = 14 * App.FontScale;
            App.DefaultFontSize15 = 15 * App.FontScale;
            App.DefaultFontSize16 = 16 * App.FontScale;
            App.DefaultFontSize17 = 17 * App.FontScale;
            App.DefaultFontSize18 = 18 * App.FontScale;
            App.DefaultFontSize19 = 19 * App.FontScale;
            App.DefaultFontSize20 = 20 * App.FontScale;
            App.DefaultFontSize22 = 22 * App.FontScale;
            App.DefaultFontSize25 = 25 * App.FontScale;
            App.DefaultFontSize30 = 30 * App.FontScale;
            App.DefaultFontSize45 = 45 * App.FontScale;
            double screenHeight = App.DisplayScreenHeight - StatusBarPixels - NavigationBarPixels;
            App.DisplayScaleX = App.DisplayScreenWidth / 1080f;
            App.DisplayScaleY = (float)(screenHeight / 1920f);
            float width = (WidthPixels / Density) / 360f;
            float height = (float)(screenHeight / Density) / 640f;
            App.DRummyScaleX = width + (width * 31) / 100;
            App.DRummyScaleY = height + (height * 31) / 100;
        }

        /// <summary>Starts the app against the game server at baseUrl, whose rummy table socket is on
        /// rummyPort, as the phone's launcher would.</summary>
        public static Phone Start(string baseUrl, int rummyPort)
        {
            if (Current == null)
                Current = new Phone();
            var phone = Current;
            phone.Main.Invoke(() =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(false);
                phone.LastTop = null;
                phone.LastChain = new List<Page>();
                // A new start is a new process: the last app's subscribers are gone.
                typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);
                phone.ListenForDialogs();
                ModCommon.BaseURL = baseUrl;
                ModCommon.TourneyGameIP = ModCommon.QuickJoinGameIP = new Uri(baseUrl).Host;
                ModCommon.TourneyGamePort = rummyPort;
                ModCommon.GetMyIPAddress();
                var app = new App();
                // As on Android, a new main page starts with no modal pages above it.
                app.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        while (app.MainPage.Navigation.ModalStack.Count > 0)
                            app.MainPage.Navigation.PopModalAsync(false);
                };
                app.SendStart();
                phone.CheckScreen();
            });
            return phone;
        }

        public void Print(string line)
        {
            lock (Output) Output.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>The page on top: a popup, a modal page or the main page's current page.</summary>
        public Page TopPage => Main.Invoke(() => FindTop());

        static Page FindTop()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                return popups[popups.Count - 1];
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            var modals = main.Navigation.ModalStack;
            return Inner(modals.Count > 0 ? modals[modals.Count - 1] : main);
        }

        static Page Inner(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null && container.CurrentPage != page)
                page = container.CurrentPage;
            return page;
        }

        /// <summary>Prints a line when the page on top changes, and sends it appearing, as the phone's screen would.</summary>
        void CheckScreen()
        {
            // Appearing goes, as on the phone, to the outermost page that changed; a container
            // hands it on to its current page.
            var chain = PageChain();
            int same = 0;
            while (same < chain.Count && same < LastChain.Count && chain[same] == LastChain[same])
                same++;
            if (same < LastChain.Count && !(LastChain[same] is PopupPage))
                LastChain[same].SendDisappearing();
            foreach (var closed in ModalPopups.Where(p => !Application.Current.MainPage.Navigation.ModalStack.Contains(p)).ToList())
            {
                ModalPopups.Remove(closed);
                closed.SendDisappearing();
            }
            if (same < chain.Count && !(chain[same] is PopupPage))
                chain[same].SendAppearing();
            LastChain = chain;
            var top = FindTop();
            if (top == LastTop)
                return;
            LastTop = top;
            // A shown page may show dialogs (action sheets, alerts).
            if (top != null)
                typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(top, true);
            Print("[screen] " + top?.GetType().Name);
        }

        /// <summary>The main page or the top modal page, and the current page of each container in it.</summary>
        static List<Page> PageChain()
        {
            var chain = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null)
                return chain;
            var modals = main.Navigation.ModalStack;
            for (var page = modals.Count > 0 ? modals[modals.Count - 1] : main; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
            {
                if (chain.Contains(page))
                    break;
                chain.Add(page);
            }
            return chain;
        }

        #region Dialogs
        ActionSheetArguments PendingSheet;
        string[] SheetChoices;
        AlertArguments PendingAlert;

        /// <summary>Action sheets and alerts print their choices, numbered; `pick dialog N` answers.</summary>
        void ListenForDialogs()
        {
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (page, args) =>
            {
                PendingSheet = args;
                SheetChoices = (args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Destruction, args.Cancel }).Where(c => c != null).ToArray();
                Print("[actionsheet] " + args.Title + ": " + string.Join(" | ", SheetChoices.Select((c, i) => i + " " + c)));
            });
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, args) =>
            {
                PendingAlert = args;
                Print("[alert] " + args.Title + ": " + args.Message + " (0 " + args.Accept + (args.Cancel != null ? " | 1 " + args.Cancel : "") + ")");
            });
        }

        bool AnswerDialog(int index)
        {
            if (PendingSheet != null)
            {
                var sheet = PendingSheet;
                PendingSheet = null;
                sheet.SetResult(SheetChoices[index]);
                return true;
            }
            if (PendingAlert != null)
            {
                var alert = PendingAlert;
                PendingAlert = null;
                alert.SetResult(index == 0);
                return true;
            }
            return false;
        }
        #endregion

        #region The touch screen
        public string Screen() => Main.Invoke(() =>
        {
            var page = FindTop();
            var text = new StringBuilder(page?.GetType().Name + "\n");
            if (page == null)
                return text.ToString();
            foreach (var element in Visible(page))
            {
                string name = NameOf(page, element);
                string value = TextOf(element);
                if (name != null || !string.IsNullOrEmpty(value))
                    text.Append("  " + element.GetType().Name + (name != null ? " " + name : "") + (string.IsNullOrEmpty(value) ? "" : ": " + value) + "\n");
            }
            return text.ToString();
        });

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Cell, object> Appeared = new System.Runtime.CompilerServices.ConditionalWeakTable<Cell, object>();

        static IEnumerable<Element> Visible(Element root)
        {
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
            {
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                yield return child;
                foreach (var inner in Visible(child))
                    yield return inner;
            }
            if (root is Page page && page is TemplatedPage templated && templated.ControlTemplate != null)
                yield break;
            // A list's rows, as the screen would draw them.
            if (root is ListView list && list.ItemsSource != null)
                foreach (Cell cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Cell>().Except(((IElementController)list).LogicalChildren).ToList())
                {
                    // A row drawn for the first time appears, as the phone's list raises it.
                    if (!Appeared.TryGetValue(cell, out _))
                    {
                        Appeared.Add(cell, null);
                        ((IListViewController)list).SendCellAppearing(cell);
                    }
                    yield return cell;
                    foreach (var inner in Visible(cell))
                        yield return inner;
                }
        }

        static string NameOf(Page page, Element element)
        {
            for (var type = page.GetType(); type != null && type.Assembly != typeof(Page).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(field.FieldType) && ReferenceEquals(field.GetValue(page), element))
                        return field.Name;
            return null;
        }

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label: return label.Text ?? label.FormattedText?.ToString();
                case Button button: return button.Text;
                case Entry entry: return entry.Text ?? "(" + entry.Placeholder + ")";
                case Editor editor: return editor.Text;
                case Switch toggle: return toggle.IsToggled ? "on" : "off";
                case CheckBox check: return check.IsChecked ? "checked" : "unchecked";
                case WebView web: return (web.Source as UrlWebViewSource)?.Url;
                case Picker picker: return picker.SelectedItem?.ToString();
                case Slider slider: return slider.Value.ToString();
                case RangeSlider range: return range.UpperValue.ToString();
                case CustomRangeSlider custom: return custom.RightValue.ToString();
                case Calendar calendar: return ShownMonth(calendar).ToString("MMMM yyyy");
            }
            return null;
        }

        /// <summary>A shown element of the page on top, by its x:Name or its visible text.</summary>
        Element Find(string key)
        {
            var page = FindTop() ?? throw new InvalidOperationException("No page is shown");
            for (var type = page.GetType(); type != null && type != typeof(Page); type = type.BaseType)
            {
                var field = type.GetField(key, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null && field.GetValue(page) is Element named && Shown(named))
                    return named;
            }
            var byName = page.FindByName<Element>(key);
            if (byName != null && Shown(byName))
                return byName;
            // A name inside a shown sub-view with its own XAML (a menu, a picker slide).
            var inner = Visible(page).OfType<Layout>().Select(v => NameScope.GetNameScope(v)?.FindByName(key) as Element)
                .FirstOrDefault(e => e != null && Shown(e));
            if (inner != null)
                return inner;
            return Visible(page).FirstOrDefault(e => TextOf(e) == key || (e as TouchView)?.ClassId == key || ((e as Image)?.Source as FileImageSource)?.File == key)
                ?? Visible(page).OfType<Label>().SelectMany(l => l.FormattedText?.Spans ?? Enumerable.Empty<Span>()).FirstOrDefault(s => s.Text?.Trim() == key.Trim())
                ?? throw new InvalidOperationException("No element " + key + " on " + page.GetType().Name);
        }

        /// <summary>Whether X is shown on the page on top, for a finger to reach.</summary>
        public bool Shows(string key) => Main.Invoke(() =>
        {
            try { return Find(key) != null; }
            catch (InvalidOperationException) { return false; }
        });

        /// <summary>Whether the element is on a page and neither it nor a view that holds it is hidden.</summary>
        static bool Shown(Element element)
        {
            for (; element != null; element = element.Parent)
            {
                if (element is Page)
                    return true;
                if (element is VisualElement visual && !visual.IsVisible)
                    return false;
            }
            return false;
        }

        public void Tap(string key) => Run(() =>
        {
            if (SelectTab(Application.Current?.MainPage, key))
                return;
            var element = Find(key);
            switch (element)
            {
                case Button button: ((IButtonController)button).SendClicked(); return;
                case ImageButton imageButton: ((IButtonController)imageButton).SendClicked(); return;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
                case CheckBox check: check.IsChecked = !check.IsChecked; return;
                case Span span:
                    // A span's tap reaches its gesture, with the label as the tapped view.
                    var label = (View)span.Parent.Parent;
                    span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label);
                    return;
            }
            for (var target = element; target != null && !(target is Page); target = target.Parent)
            {
                if (target is TouchView touch)
                {
                    touch.RaiseCompleted();
                    return;
                }
                if (target is View view)
                {
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                    {
                        tap.SendTapped(view);
                        return;
                    }
                    // A finger on a text also lands on a tap area laid over it in the same grid cell.
                    if (view.Parent is Grid grid)
                    {
                        var over = grid.Children.Skip(grid.Children.IndexOf(view) + 1).Where(c => c.IsVisible && Covers(c, view))
                            .Select(c => (c, t: c.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault()))
                            .LastOrDefault(x => x.t != null);
                        if (over.t != null)
                        {
                            over.t.SendTapped(over.c);
                            return;
                        }
                    }
                }
            }
            throw new InvalidOperationException(key + " can't be tapped");
        });

        /// <summary>A tap on a tab's title: selects that tab, and the tabs that hold it.</summary>
        static bool SelectTab(Page page, string title)
        {
            if (page is TabbedPage tabs)
            {
                foreach (var child in tabs.Children)
                {
                    if (child.Title == title || SelectTab(child, title))
                    {
                        tabs.CurrentPage = child;
                        return true;
                    }
                }
            }
            return false;
        }

        public void Type(string key, string text) => Run(() =>
        {
            var element = Find(key);
            switch (element)
            {
                case Entry entry: entry.Text = text; break;
                case Editor editor: editor.Text = text; break;
                case SearchBar search: search.Text = text; break;
                default: throw new InvalidOperationException(key + " takes no text");
            }
            // Leaving the field, as the next touch would: Focused, then Unfocused.
            var focused = typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null) as BindablePropertyKey;
            element.SetValue(focused, true);
            element.SetValue(focused, false);
        });

        public void Pick(string key, int index) => Run(() =>
        {
            if (key == "dialog")
            {
                if (!AnswerDialog(index))
                    throw new InvalidOperationException("No dialog is shown");
                return;
            }
            var element = Find(key);
            switch (element)
            {
                case FlowListView flow: flow.RaiseFlowItemTapped(Item(flow.FlowItemsSource, index)); return;
                case ListView list:
                    list.NotifyRowTapped(index, null);
                    return;
                case Picker picker: picker.SelectedIndex = index; return;
                // A slider's thumb dragged to N; a calendar's day N tapped, in the month it shows.
                case Slider slider: slider.Value = index; return;
                case RangeSlider range: range.UpperValue = index; return;
                case CustomRangeSlider custom: custom.RightValue = index; return;
                case Calendar calendar:
                    var month = ShownMonth(calendar);
                    calendar.SendDateClicked(new DateTime(month.Year, month.Month, index));
                    return;
                // A grouped list's rows are the items of its groups, in order.
                case CollectionView collection: collection.SelectedItem = Item(collection.IsGrouped ? collection.ItemsSource.Cast<IEnumerable>().SelectMany(g => g.Cast<object>()) : collection.ItemsSource, index); return;
            }
            // A control that holds a list (a dropdown menu): its list.
            var inner = Visible(element).OfType<ListView>().FirstOrDefault();
            if (inner != null)
            {
                inner.NotifyRowTapped(index, null);
                return;
            }
            throw new InvalidOperationException(key + " has no rows");
        });

        /// <summary>The month a calendar shows: its selected date's, else this month.</summary>
        static DateTime ShownMonth(Calendar calendar) => calendar.SelectedDate ?? DateTime.Today;

        static bool Covers(View area, View view) =>
            Grid.GetRow(area) <= Grid.GetRow(view) && Grid.GetRow(view) < Grid.GetRow(area) + Grid.GetRowSpan(area)
            && Grid.GetColumn(area) <= Grid.GetColumn(view) && Grid.GetColumn(view) < Grid.GetColumn(area) + Grid.GetColumnSpan(area);

        static object Item(IEnumerable items, int index) => items.Cast<object>().ElementAt(index);

        /// <summary>A two-finger pinch on X, from start to end, sent to the nearest pinch gesture.</summary>
        public void Pinch(string key) => Run(() =>
        {
            for (var target = Find(key); target != null && !(target is Page); target = target.Parent)
            {
                var pinch = (target as View)?.GestureRecognizers.OfType<PinchGestureRecognizer>().FirstOrDefault();
                if (pinch != null)
                {
                    IPinchGestureController controller = pinch;
                    controller.SendPinchStarted(target, new Point(0.5, 0.5));
                    controller.SendPinch(target, 0.5, new Point(0.5, 0.5));
                    controller.SendPinchEnded(target);
                    return;
                }
            }
            throw new InvalidOperationException(key + " can't be pinched");
        });

        public void Back() => Run(() =>
        {
            var top = FindTop();
            if (top is PopupPage)
            {
                PopupNavigation.SendBackPressed();
                return;
            }
            var main = Application.Current.MainPage;
            var modals = main.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
                return;
            }
            if (!main.SendBackButtonPressed())
                Print("[host] back leaves the app");
        });

        /// <summary>Pushes a screen whose opener is not in the first commit, as a modal page.</summary>
        /// <param name="id">An id the screen's opener would hand it (e.g. a tournament id): the
        /// constructor's one argument, else set on its TourID.</param>
        public void Open(string className, string id = null) => Run(() =>
        {
            var type = typeof(App).Assembly.GetTypes().FirstOrDefault(t => t.Name == className && typeof(Page).IsAssignableFrom(t))
                ?? throw new InvalidOperationException("No screen " + className);
            var withId = id == null ? null : type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1);
            var page = (Page)(withId != null ? withId.Invoke(new[] { IdArgument(id, withId.GetParameters()[0].ParameterType) }) : Activator.CreateInstance(type));
            var tourId = id == null || withId != null ? null : type.GetField("TourID");
            if (tourId != null)
                tourId.SetValue(page, Convert.ChangeType(id, tourId.FieldType));
            if (page is PopupPage popup && !ShownModally.Contains(className))
                PopupNavigation.Instance.PushAsync(popup);
            else
            {
                Application.Current.MainPage.Navigation.PushModalAsync(page);
                if (page is PopupPage)
                {
                    ModalPopups.Add(page);
                    page.SendAppearing();
                }
            }
        });

        /// <summary>The id as the parameter's type; for an object parameter, a number when it is one.</summary>
        static object IdArgument(string id, Type type)
        {
            if (type == typeof(object))
                return int.TryParse(id, out int number) ? number : (object)id;
            return Convert.ChangeType(id, type);
        }

        void Run(Action action)
        {
            Main.Invoke(action);
            Main.Invoke(CheckScreen);
        }

        /// <summary>Waits until the condition holds, checking it on the main thread.</summary>
        public bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < until)
            {
                if (Main.Invoke(condition))
                    return true;
                Thread.Sleep(20);
            }
            return Main.Invoke(condition);
        }

        public void Wait(int milliseconds)
        {
            Thread.Sleep(milliseconds);
            Main.Invoke(CheckScreen);
        }
        #endregion
    }
}
