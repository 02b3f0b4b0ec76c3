// Stand-in for the Windows Phone platform: controls, XAML pages, navigation, application bar,
// launchers, address book and local database; only the members the app calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public class RoutedEventArgs : EventArgs { }
    public class FrameworkElement
    {
        public string Name { get; set; }
        public object Tag { get; set; }
        public Visibility Visibility { get; set; }
        public List<FrameworkElement> Children = new();
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<RoutedEventArgs> Loaded;
        public void OnTap() => Tap?.Invoke(this, new GestureEventArgs());
        public void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
        public IEnumerable<FrameworkElement> All() => Children.SelectMany(c => c.All()).Prepend(this);
    }
    /// <summary>
    /// Prints the text, where the platform's MessageBox.Show opens a modal dialog.
    /// </summary>
    public static class MessageBox { public static void Show(string text) => Console.WriteLine(text); }
    public class DataTemplate { public XElement Row; public object Page; }
    public class Application
    {
        public static void LoadComponent(object page, Uri uri) =>
            Fill(page, XElement.Load(typeof(Application).Assembly.GetManifestResourceStream("contacts." + uri)), page, null);

        public static object Build(XElement e, object page, object item)
        {
            object o = Activator.CreateInstance(typeof(Application).Assembly.GetTypes().First(t => t.Name == e.Name.LocalName));
            if (o is DataTemplate d) { d.Row = e.Elements().First(); d.Page = page; }
            else Fill(o, e, page, item);
            return o;
        }

        static void Fill(object o, XElement e, object page, object item)
        {
            foreach (XAttribute a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string n = a.Name.LocalName, v = a.Value;
                EventInfo ev = o.GetType().GetEvent(n);
                PropertyInfo p = o.GetType().GetProperty(n);
                if (n == "Name") page.GetType().GetField(v, BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(page, o);
                if (ev != null) ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, page, v));
                else if (p?.PropertyType.IsEnum == true) p.SetValue(o, Enum.Parse(p.PropertyType, v));
                else if (p?.PropertyType.IsAssignableFrom(typeof(string)) == true)
                    p.SetValue(o, v.StartsWith("{Binding ") ? item.GetType().GetProperty(v[9..^1]).GetValue(item) : v);
            }
            foreach (XElement c in e.Elements())
            {
                string[] parts = c.Name.LocalName.Split('.');
                if (parts.Length == 1) { ((FrameworkElement)o).Children.Add((FrameworkElement)Build(c, page, item)); continue; }
                PropertyInfo p = o.GetType().GetProperty(parts[1]);
                IEnumerable<object> built = c.Elements().Select(k => Build(k, page, item));
                if (p.GetValue(o) is IList list) foreach (object b in built) list.Add(b);
                else p.SetValue(o, built.First());
            }
        }
    }
}
namespace System.Windows.Ink { }
namespace System.Windows.Media.Animation { }
namespace System.Windows.Input { public class GestureEventArgs : RoutedEventArgs { } }
namespace System.Windows.Controls
{
    public class TextBlock : FrameworkElement { public virtual string Text { get; set; } = ""; }
    public class TextChangedEventArgs : RoutedEventArgs { }
    public class TextBox : TextBlock
    {
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public override string Text { get => base.Text; set { base.Text = value; TextChanged?.Invoke(this, new TextChangedEventArgs()); } }
        public void Focus() { }
    }
    public class Image : FrameworkElement { }
    public class StackPanel : FrameworkElement { }
    public class ProgressBar : FrameworkElement { }
    public class ListBox : FrameworkElement
    {
        public DataTemplate ItemTemplate { get; set; }
        /// <summary>
        /// Builds items once, when set; the platform's ListBox also follows later changes to
        /// observable collections and accepts null, which throws here.
        /// </summary>
        public IEnumerable ItemsSource { set => Children = value.Cast<object>().Select(i => (FrameworkElement)Application.Build(ItemTemplate.Row, ItemTemplate.Page, i)).ToList(); }
    }
}
namespace System.Windows.Navigation
{
    public class NavigationService
    {
        public Stack<PhoneApplicationPage> Pages = new();
        public void Navigate(Uri uri)
        {
            var page = (PhoneApplicationPage)Activator.CreateInstance(Type.GetType("contacts." + Path.GetFileNameWithoutExtension(uri + "")));
            page.NavigationService = this;
            Pages.Push(page);
            page.OnLoaded();
        }
        /// <summary>
        /// Pops even the last page, where the platform's GoBack throws when there is nothing to go
        /// back to.
        /// </summary>
        public void GoBack() { Pages.Pop(); Pages.FirstOrDefault()?.OnLoaded(); }
    }
}
namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public NavigationService NavigationService;
        public ApplicationBar ApplicationBar { get; set; }
        protected void InitializeComponent() => Application.LoadComponent(this, new Uri(GetType().Name + ".xaml", UriKind.Relative));
    }
}
namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public List<ApplicationBarMenuItem> Buttons { get; } = new();
        public List<ApplicationBarMenuItem> MenuItems { get; } = new();
    }
    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;
        public void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }
    public class ApplicationBarIconButton : ApplicationBarMenuItem { }
}
namespace Microsoft.Phone.Tasks
{
    /// <summary>
    /// These launchers print a line instead of opening the phone's call, message or save screens.
    /// </summary>
    public class PhoneCallTask { public string DisplayName, PhoneNumber; public void Show() => Console.WriteLine($"call {PhoneNumber} {DisplayName}".Trim()); }
    public class SmsComposeTask { public string To; public void Show() => Console.WriteLine("message " + To); }
    public class SavePhoneNumberTask { public string PhoneNumber; public void Show() => Console.WriteLine("save " + PhoneNumber); }
}
namespace Microsoft.Phone.UserData
{
    public enum FilterKind { None }
    public class ContactPhoneNumber { public string PhoneNumber; }
    public class Contact { public string DisplayName; public IEnumerable<ContactPhoneNumber> PhoneNumbers; }
    public class ContactsSearchEventArgs : EventArgs { public IEnumerable<Contact> Results; }
    public class Contacts
    {
        public static string Book;
        public event EventHandler<ContactsSearchEventArgs> SearchCompleted;
        /// <summary>
        /// Ignores filter, kind and state and raises SearchCompleted before returning, with one
        /// contact per line of the Book file; the platform searches the address book and reports
        /// later.
        /// </summary>
        public void SearchAsync(string filter, FilterKind kind, object state) =>
            SearchCompleted?.Invoke(this, new ContactsSearchEventArgs { Results = File.ReadLines(Book).Select(l => l.Split(','))
                .Select(f => new Contact { DisplayName = f[0], PhoneNumbers = f.Skip(1).Select(n => new ContactPhoneNumber { PhoneNumber = n }) }) });
    }
}
namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        static bool exists;
        internal List<Action> pending = new();
        public DataContext(string connection)
        {
            foreach (FieldInfo f in GetType().GetFields().Where(f => f.FieldType.Name == "Table`1"))
                f.SetValue(this, Activator.CreateInstance(f.FieldType, this));
        }
        /// <summary>
        /// A static flag shared by every context and lost when the process ends; the platform
        /// checks for the database file.
        /// </summary>
        public bool DatabaseExists() => exists;
        public void CreateDatabase() => exists = true;
        public void SubmitChanges() { pending.ForEach(a => a()); pending.Clear(); }
        public void Dispose() { }
    }
    // Rows that every DataContext shares; a string test on a null column is false, as in SQL.
    public class Table<T> : EnumerableQuery<T>, IQueryProvider
    {
        static List<T> rows = new();
        DataContext db;
        public Table(DataContext db) : base(rows) => this.db = db;
        public void InsertOnSubmit(T row) => db.pending.Add(() => rows.Add(row));
        public void DeleteAllOnSubmit(IEnumerable<T> gone) { List<T> list = gone.ToList(); db.pending.Add(() => rows.RemoveAll(list.Contains)); }
        IQueryable<E> IQueryProvider.CreateQuery<E>(Expression e) => new EnumerableQuery<E>(new NullIsFalse().Visit(e));
    }
    class NullIsFalse : ExpressionVisitor
    {
        protected override Expression VisitMethodCall(MethodCallExpression m) => m.Method.Name == "StartsWith"
            ? Expression.AndAlso(Expression.ReferenceNotEqual(m.Object, Expression.Constant(null)), m) : base.VisitMethodCall(m);
    }
}
namespace System.Data.Linq.Mapping
{
    public class TableAttribute : Attribute { }
    /// <summary>
    /// These flags are never read, so generated keys stay 0 after SubmitChanges, unlike LINQ to
    /// SQL.
    /// </summary>
    public class ColumnAttribute : Attribute { public bool IsPrimaryKey, IsDbGenerated; }
}
