// Stand-in for the phone's screen: reads the shown Xamarin.Forms page as text and finds what a user can tap or type into.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace FenroRio.Launcher
{
	public class Target
	{
		public string Kind, Text;
		public Action Tap;
		public Action<string> Type;
		public Action Enter;
	}

	public class Screen
	{
		public readonly StringBuilder Text = new StringBuilder();
		public readonly List<Target> Targets = new List<Target>();
		// List rows shown for the first time: raising them tells the list they appeared, as the platform does.
		public readonly List<Action> Appearing = new List<Action>();
		// A loading dialog or a refreshing list is up and no dialog waits for an answer: the user waits for it to go.
		public bool Busy;
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ListView, HashSet<object>> appeared = new System.Runtime.CompilerServices.ConditionalWeakTable<ListView, HashSet<object>>();
		public Page Page;
		int depth;
		static int icons, fields;

		public static Page VisiblePage()
		{
			var root = Application.Current?.MainPage;
			if (root == null)
				return null;
			var modal = root.Navigation.ModalStack;
			return Visible(modal.Count > 0 ? modal[modal.Count - 1] : root);
		}

		static Page Visible(Page p)
		{
			switch (p)
			{
				case MasterDetailPage md: return md.IsPresented ? Visible(md.Master) : Visible(md.Detail);
				case FlyoutPage fp: return fp.IsPresented ? Visible(fp.Flyout) : Visible(fp.Detail);
				case NavigationPage np: return np.CurrentPage == null ? np : Visible(np.CurrentPage);
				case TabbedPage tp: return tp.CurrentPage == null ? tp : Visible(tp.CurrentPage);
				case CarouselPage cp: return cp.CurrentPage == null ? cp : Visible(cp.CurrentPage);
				default: return p;
			}
		}

		public static Screen Read()
		{
			icons = fields = 0;
			var s = new Screen { Page = VisiblePage() };
			if (s.Page != null)
				s.ReadPage();
			s.ReadDialogs();
			return s;
		}

		void ReadPage()
		{
			Line($"== {Page.GetType().Name}" + (string.IsNullOrEmpty(Page.Title) ? "" : $": {Page.Title}"));
			var tabs = Page.Parent as TabbedPage;
			if (tabs != null)
				foreach (var child in tabs.Children)
					Add("tab", child.Title, () => tabs.CurrentPage = child, $"[Tab {child.Title}]");
			foreach (var item in ToolbarOf(Page).Where(x => !string.IsNullOrEmpty(x.Text)))
				Add("toolbar", item.Text, () => ((IMenuItemController)item).Activate(), $"[Toolbar {item.Text}]");
			if (NavigationPage.GetHasNavigationBar(Page))
				Walk(NavigationPage.GetTitleView(Page), null);
			switch (Page)
			{
				case ContentPage cp: Walk(cp.Content, null); break;
				case TemplatedPage tp: foreach (var c in ((IElementController)tp).LogicalChildren) Walk(c, null); break;
			}
			foreach (var item in ToolbarOf(Page).Where(x => string.IsNullOrEmpty(x.Text)))
				Add("toolbar", null, () => ((IMenuItemController)item).Activate(), "[Toolbar <>]");
		}

		static IEnumerable<ToolbarItem> ToolbarOf(Page p)
		{
			for (Element e = p; e != null; e = e.Parent)
				if (e is Page page)
					foreach (var t in page.ToolbarItems)
						yield return t;
		}

		void ReadDialogs()
		{
			Busy = (Busy || DialogHost.Loading != null) && DialogHost.Open.Count == 0;
			if (DialogHost.Loading != null)
				Line($"[Loading {DialogHost.Loading}]");
			foreach (var toast in DialogHost.Toasts)
				Line($"[Toast {toast}]");
			if (DialogHost.Open.Count > 0)
				Targets.Clear();
			foreach (var d in DialogHost.Open)
			{
				Line($"[Dialog {d.Kind}] {d.Title} {d.Message}".TrimEnd());
				if (d.Kind != "alert" && d.Kind != "confirm" && d.Kind != "actionsheet")
					Targets.Add(new Target { Kind = "dialog", Text = d.Placeholder ?? d.Title ?? "", Type = t => d.Text = t });
				if (d.Placeholder != null)
					Line($"  [Entry {d.Placeholder}: {d.Text}]");
				foreach (var o in d.Options)
					Add("dialog", o, () => d.Tap(o), $"  ({o})");
			}
		}

		void Line(string s) => Text.Append(new string(' ', depth * 2)).AppendLine(s);

		// A tappable with no text (an icon) is named by its number on the screen: "tap #2".
		void Add(string kind, string text, Action tap, string shown)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				text = "#" + ++icons;
				shown = shown.Replace("<>", $"<{text}>");
			}
			Targets.Add(new Target { Kind = kind, Text = text, Tap = tap });
			Line(shown);
		}

		static string LabelOf(object e)
		{
			var hint = e?.GetType().GetProperty("Hint")?.GetValue(e) as string;
			return hint;
		}

		void Walk(object o, string hint)
		{
			if (!(o is Element e) || (e is VisualElement ve && !ve.IsVisible))
				return;
			hint = LabelOf(e) ?? hint;
			var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
			if (taps?.Count > 0 && !(e is Button))
			{
				var inner = new Screen();
				if (e is Label tl)
					inner.Line(tl.FormattedText?.ToString() ?? tl.Text ?? "");
				else
					foreach (var c in ((IElementController)e).LogicalChildren)
						inner.Walk(c, null);
				var label = string.Join(" | ", inner.Text.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()));
				var view = (View)e;
				Add("tap", label, () => taps.ForEach(t => t.SendTapped(view)), $"<{label}>");
				Targets.AddRange(inner.Targets);
				return;
			}
			switch (e)
			{
				case Label l:
					var text = l.FormattedText?.ToString() ?? l.Text;
					if (!string.IsNullOrWhiteSpace(text))
						Line(text.Trim());
					return;
				case Button b:
					Add("button", b.Text ?? b.ImageSource?.ToString() ?? "", () => b.SendClicked(), $"[Button {b.Text}]" + (b.IsEnabled ? "" : " (disabled)"));
					return;
				case ImageButton ib:
					Add("button", ib.Source?.ToString() ?? "", () => ib.SendClicked(), $"[ImageButton {ib.Source}]");
					return;
				case SearchBar sb:
					// Typing into a search bar presses its search button at once, where a phone
					// leaves that step to the user.
					Targets.Add(new Target { Kind = "entry", Text = sb.Placeholder ?? hint ?? "", Type = t => { sb.Text = t; ((ISearchBarController)sb).OnSearchButtonPressed(); } });
					Line($"[Search {sb.Placeholder ?? hint}: {sb.Text}]");
					return;
				case Entry en:
					// Typing sets the text even on a disabled or read-only entry, which a phone's
					// keyboard could not change.
					Field(string.IsNullOrEmpty(en.Placeholder) ? hint : en.Placeholder, en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text, t => en.Text = t, "Entry");
					Targets[^1].Enter = en.SendCompleted;
					// A tap focuses the entry, as on a phone (the platform drops an earlier focus first).
					Targets[^1].Tap = () =>
					{
						((IElementController)en).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
						((IElementController)en).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
					};
					return;
				case Editor ed:
					Field(string.IsNullOrEmpty(ed.Placeholder) ? hint : ed.Placeholder, ed.Text, t => ed.Text = t, "Editor");
					return;
				case Picker p:
					// Text that matches no option sets SelectedIndex to -1 and clears the choice,
					// while a phone's picker only offers its listed items.
					Field(p.Title ?? hint, p.SelectedItem == null ? "" : p.ItemDisplayBinding == null ? p.SelectedItem.ToString() : p.Items.ElementAtOrDefault(p.SelectedIndex), t => p.SelectedIndex = p.Items.IndexOf(p.Items.FirstOrDefault(x => string.Equals(x, t, StringComparison.OrdinalIgnoreCase))), "Picker");
					if (p.Items.Count > 0)
						Line($"  options: {string.Join(", ", p.Items)}");
					return;
				case DatePicker dp:
					// Typed dates are read in pt-BR day/month/year form, and text that does not
					// parse throws FormatException, where a phone's date picker offers only a
					// calendar dialog.
					Field(hint ?? "Data", dp.Date.ToString("dd/MM/yyyy"), t => dp.Date = DateTime.Parse(t, new System.Globalization.CultureInfo("pt-BR")), "Date");
					return;
				case TimePicker tp:
					Field(hint ?? "Hora", tp.Time.ToString(@"hh\:mm"), t => tp.Time = TimeSpan.Parse(t), "Time");
					return;
				case Switch sw:
					Add("switch", hint ?? "Switch", () => sw.IsToggled = !sw.IsToggled, $"[Switch {hint} {(sw.IsToggled ? "on" : "off")}]");
					return;
				case CheckBox cb:
					Add("switch", hint ?? "CheckBox", () => cb.IsChecked = !cb.IsChecked, $"[CheckBox {hint} {(cb.IsChecked ? "on" : "off")}]");
					return;
				case ListView lv:
					WalkList(lv);
					return;
				case TableView tv:
					foreach (var section in tv.Root)
					{
						Line($"# {section.Title}");
						foreach (var cell in section)
							Row(cell, null);
					}
					return;
				case WebView wv:
					Browser.Of(wv).Show(Line, (name, type) => Field(name, "", type, "Web"), (text, tap) => Add("web", text, tap, $"[Web {text}]"));
					return;
				case ItemsView iv:
					WalkItems(iv);
					return;
			}
			if (e is Layout || e is ContentView || e is ScrollView)
			{
				string last = null;
				foreach (var c in ((IElementController)e).LogicalChildren)
				{
					Walk(c, last ?? hint);
					last = (c as Label)?.Text;
				}
				return;
			}
			foreach (var c in ((IElementController)e).LogicalChildren)
				Walk(c, hint);
		}

		// A field with no name is named by its number on the screen: "type campo2 TEXT".
		void Field(string name, string value, Action<string> type, string kind)
		{
			if (string.IsNullOrEmpty(name))
				name = "campo" + ++fields;
			Targets.Add(new Target { Kind = "entry", Text = name ?? "", Type = type });
			Line($"[{kind} {name}: {value}]");
		}

		void WalkList(ListView lv)
		{
			Busy |= lv.IsRefreshing;
			if (lv.Header is View h) Walk(h, null);
			var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
			if (lv.IsGroupingEnabled)
			{
				for (int g = 0; g < items.Count; g++)
				{
					var group = items.GetGroup(g);
					Line($"# {group.Name ?? group.HeaderContent?.BindingContext?.ToString()}");
					for (int i = 0; i < group.Count; i++)
					{
						int gi = g, ii = i;
						var cell = group[i];
						Row(cell, () => lv.NotifyRowTapped(gi, ii, cell));
						Shown(lv, cell);
					}
				}
			}
			else
				for (int i = 0; i < items.Count; i++)
				{
					int ii = i;
					var cell = items[i];
					Row(cell, () => lv.NotifyRowTapped(ii, cell));
					Shown(lv, cell);
				}
			if (lv.Footer is View f) Walk(f, null);
		}

		void Shown(ListView lv, Cell cell)
		{
			// Every bound row of the list counts as on screen, so rows past a phone's visible area
			// get their appearing event too; the per-list set raises each item at most once.
			var seen = appeared.GetOrCreateValue(lv);
			var item = cell.BindingContext;
			if (item != null && !seen.Contains(item))
				Appearing.Add(() => { if (seen.Add(item)) lv.SendCellAppearing(cell); });
		}

		void Row(Cell cell, Action tap)
		{
			var inner = new Screen();
			switch (cell)
			{
				case TextCell tc: inner.Line(tc.Text); if (!string.IsNullOrEmpty(tc.Detail)) inner.Line(tc.Detail); break;
				case ViewCell vc: inner.Walk(vc.View, null); break;
			}
			// A cell whose whole content takes a tap gets that tap, as on a phone.
			RowOf(inner, inner.Targets.FirstOrDefault(t => t.Kind == "tap" && inner.Text.ToString().Trim() == $"<{t.Text}>")?.Tap ?? tap);
		}

		void RowOf(Screen inner, Action tap)
		{
			var texts = inner.Text.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim());
			var label = string.Join(" | ", texts);
			Add("row", label, tap, $"- {label}");
			depth++;
			Targets.AddRange(inner.Targets.Where(t => t.Kind != "tap" || t.Text != label));
			depth--;
		}

		void WalkItems(ItemsView iv)
		{
			if (iv is StructuredItemsView sv && sv.Header is View h) Walk(h, null);
			if (iv.ItemsSource == null)
				return;
			// Every item gets a row built from its template at once, with no recycling or
			// scrolling, unlike a platform items view that builds only the rows on screen.
			foreach (var item in iv.ItemsSource)
			{
				var template = iv.ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, iv) : iv.ItemTemplate;
				var view = template?.CreateContent() as View;
				var inner = new Screen();
				if (view == null)
					inner.Line(item?.ToString());
				else
				{
					view.BindingContext = item;
					view.Parent = iv;
					inner.Walk(view, null);
				}
				var it = item;
				RowOf(inner, () =>
				{
					if (iv is SelectableItemsView s && s.SelectionMode != SelectionMode.None)
						s.SelectedItem = it;
					else
						inner.Targets.FirstOrDefault(t => t.Kind == "tap")?.Tap();
				});
			}
		}
	}
}
