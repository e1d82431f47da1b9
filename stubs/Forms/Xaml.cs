// Stand-in for Xamarin.Forms' XAML loading (not served here): builds a page's element tree from the .xaml that
// the app embeds, with {Binding}, event attributes wired to the page's methods and x:Name in the name scope.
// Attributes whose values only style a view and don't convert are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            XamlLoader.Load(view, callingType);
            return view;
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public static class ValueConverter
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null) return p;
            }
            return null;
        }

        static double D(string s) => double.Parse(s.Trim(), Inv);

        public static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null) { if (type.IsValueType) result = Activator.CreateInstance(type); return true; }
            if (type.IsInstanceOfType(value)) { result = value; return true; }
            if (type == typeof(string)) { result = Convert.ToString(value, CultureInfo.CurrentCulture); return true; }
            try
            {
                if (value is string s)
                {
                    s = s.Trim();
                    if (type == typeof(Color))
                    {
                        var named = typeof(Color).GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                        result = named != null ? named.GetValue(null) : Color.FromHex(s);
                    }
                    else if (type == typeof(Thickness))
                    {
                        var n = s.Split(',').Select(D).ToArray();
                        result = n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
                    }
                    else if (type == typeof(Rectangle))
                    {
                        var n = s.Split(',').Select(D).ToArray();
                        result = new Rectangle(n[0], n[1], n[2], n[3]);
                    }
                    else if (type == typeof(GridLength))
                    {
                        if (s.Equals("auto", StringComparison.OrdinalIgnoreCase)) result = GridLength.Auto;
                        else if (s.EndsWith("*")) result = new GridLength(s == "*" ? 1 : D(s.TrimEnd('*')), GridUnitType.Star);
                        else result = new GridLength(D(s));
                    }
                    else if (type == typeof(LayoutOptions) || type == typeof(Keyboard))
                    {
                        var member = (MemberInfo)type.GetField(s, BindingFlags.Public | BindingFlags.Static) ?? type.GetProperty(s, BindingFlags.Public | BindingFlags.Static);
                        if (member == null) return false;
                        result = member is FieldInfo f ? f.GetValue(null) : ((PropertyInfo)member).GetValue(null);
                    }
                    else if (type == typeof(ImageSource)) result = ImageSource.FromFile(s);
                    else if (type.IsEnum) result = Enum.Parse(type, s, true);
                    else if (type == typeof(object)) result = s;
                    else if (typeof(IConvertible).IsAssignableFrom(type)) result = Convert.ChangeType(s, type, Inv);
                    else return false;
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
                {
                    result = Convert.ChangeType(value, type, Inv);
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException || e is IndexOutOfRangeException)
            {
            }
            return false;
        }
    }

    static class XamlLoader
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly Dictionary<Assembly, Dictionary<string, XDocument>> documents = new Dictionary<Assembly, Dictionary<string, XDocument>>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static XDocument Find(Type type)
        {
            lock (documents)
            {
                if (!documents.TryGetValue(type.Assembly, out var byClass))
                {
                    documents[type.Assembly] = byClass = new Dictionary<string, XDocument>();
                    foreach (var name in type.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                    {
                        using var stream = type.Assembly.GetManifestResourceStream(name);
                        var doc = XDocument.Load(stream);
                        var cls = (string)doc.Root.Attribute(XName.Get("Class", XNs));
                        if (cls != null) byClass[cls] = doc;
                    }
                }
                return byClass.TryGetValue(type.FullName, out var d) ? d : null;
            }
        }

        public static void Load(object root, Type type)
        {
            var doc = Find(type) ?? throw new InvalidOperationException("No XAML for " + type.FullName);
            var scope = new NameScope();
            NameScope.SetNameScope((BindableObject)root, scope);
            Fill(root, doc.Root, scope, root);
        }

        static Type Resolve(XName name)
        {
            var ns = name.NamespaceName;
            string full;
            if (ns == FormsNs) full = "Xamarin.Forms." + name.LocalName;
            else if (ns.StartsWith("clr-namespace:")) full = ns.Substring(14).Split(';')[0] + "." + name.LocalName;
            else return null;
            lock (types)
            {
                if (!types.TryGetValue(full, out var t))
                    types[full] = t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(full)).FirstOrDefault(x => x != null);
                return t;
            }
        }

        static void Fill(object target, XElement xe, INameScope scope, object page)
        {
            var type = target.GetType();
            foreach (var a in xe.Attributes())
            {
                if (a.IsNamespaceDeclaration) continue;
                if (a.Name.Namespace == XNs)
                {
                    if (a.Name.LocalName == "Name") scope.RegisterName(a.Value, target);
                    continue;
                }
                if (a.Name.Namespace != XNamespace.None) continue;
                var name = a.Name.LocalName;
                if (name.Contains('.')) { SetAttached(target, name, a.Value); continue; }
                var ev = type.GetEvent(name);
                if (ev != null) { Wire(target, ev, a.Value, page); continue; }
                var prop = ValueConverter.FindProperty(type, name);
                if (prop == null) continue;
                var value = a.Value.Trim();
                // Any other markup extension, such as StaticResource, is skipped by the next test.
                // Xamarin.Forms evaluates these.
                if (value.StartsWith("{Binding") && target is BindableObject bo) bo.SetBinding(BindableProperty.Of(type, name), ParseBinding(value));
                else if (value.StartsWith("{")) continue;
                else Set(target, prop, prop.PropertyType == typeof(string) ? a.Value : value);
            }
            foreach (var child in xe.Elements())
            {
                var local = child.Name.LocalName;
                if (local.Contains('.'))
                {
                    var prop = ValueConverter.FindProperty(type, local.Substring(local.IndexOf('.') + 1));
                    if (prop == null) continue;
                    foreach (var inner in child.Elements())
                    {
                        var value = Create(inner, scope, page);
                        if (value == null) continue;
                        if (prop.GetValue(target) is IList list && !(value is IList)) list.Add(value);
                        else Set(target, prop, value);
                    }
                    if (!child.HasElements && !string.IsNullOrWhiteSpace(child.Value)) Set(target, prop, child.Value);
                    continue;
                }
                var content = Create(child, scope, page);
                if (content != null) AddContent(target, content);
            }
        }

        static void AddContent(object target, object content)
        {
            foreach (var name in new[] { "Children", "Content", "View", "Spans" })
            {
                var prop = ValueConverter.FindProperty(target.GetType(), name);
                if (prop == null) continue;
                if (prop.GetValue(target) is IList list && name != "Content" && name != "View") list.Add(content);
                else Set(target, prop, content);
                return;
            }
        }

        static void Set(object target, PropertyInfo prop, object value)
        {
            // A value that can't be converted, or a read-only property, is silently skipped here.
            // Xamarin.Forms' XAML loader reports an error instead.
            if (prop.CanWrite && ValueConverter.TryConvert(value, prop.PropertyType, out var v)) prop.SetValue(target, v);
        }

        static void SetAttached(object target, string name, string value)
        {
            if (!(target is BindableObject b)) return;
            // Only the Grid placements and AbsoluteLayout.LayoutBounds are applied. Every other
            // attached property, such as AbsoluteLayout.LayoutFlags, is ignored.
            switch (name)
            {
                case "Grid.Row": Grid.SetRow(b, int.Parse(value)); break;
                case "Grid.Column": Grid.SetColumn(b, int.Parse(value)); break;
                case "Grid.RowSpan": Grid.SetRowSpan(b, int.Parse(value)); break;
                case "Grid.ColumnSpan": Grid.SetColumnSpan(b, int.Parse(value)); break;
                case "AbsoluteLayout.LayoutBounds":
                    if (ValueConverter.TryConvert(value, typeof(Rectangle), out var r)) AbsoluteLayout.SetLayoutBounds(b, (Rectangle)r);
                    break;
            }
        }

        static void Wire(object target, EventInfo ev, string handler, object page)
        {
            var method = page.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A missing handler, or one whose signature doesn't fit the event, is skipped without
            // an error. Xamarin.Forms' loader throws for these.
            if (method == null) return;
            var d = Delegate.CreateDelegate(ev.EventHandlerType, page, method, false);
            if (d != null) ev.AddEventHandler(target, d);
        }

        /// <summary>
        /// Only Path and StringFormat are read. Mode, Converter, Source and other binding options
        /// are ignored.
        /// </summary>
        static Binding ParseBinding(string text)
        {
            var body = text.Substring(8, text.Length - 9).Trim();
            var binding = new Binding();
            var format = Regex.Match(body, "StringFormat='([^']*)'");
            if (format.Success) binding.StringFormat = format.Groups[1].Value;
            var path = Regex.Match(body, @"^(?:Path=)?([\w\.\[\]]+)");
            binding.Path = path.Success && !path.Value.Contains("=") ? path.Groups[1].Value : ".";
            return binding;
        }

        static object Create(XElement xe, INameScope scope, object page)
        {
            var local = xe.Name.LocalName;
            if (local == "DataTemplate")
            {
                var body = xe.Elements().FirstOrDefault();
                if (body == null) return null;
                return new DataTemplate(() =>
                {
                    var ns = new NameScope();
                    var content = Create(body, ns, page);
                    if (content is BindableObject b) NameScope.SetNameScope(b, ns);
                    return content;
                });
            }
            if (local == "OnPlatform") return PlatformValue(xe);
            var type = Resolve(xe.Name);
            // An unknown or abstract type, or one without a parameterless constructor, gives null
            // and its element is dropped. Xamarin.Forms' loader fails on an unknown type.
            if (type == null || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var obj = Activator.CreateInstance(type);
            Fill(obj, xe, scope, page);
            return obj;
        }

        static string PlatformValue(XElement xe)
        {
            var platform = Device.RuntimePlatform;
            foreach (var on in xe.Elements().Where(e => e.Name.LocalName == "On"))
                if (((string)on.Attribute("Platform") ?? "").Split(',').Select(p => p.Trim()).Contains(platform))
                    return (string)on.Attribute("Value") ?? on.Value;
            var old = xe.Elements().FirstOrDefault(e => e.Name.LocalName == "OnPlatform." + platform);
            return old?.Value.Trim() ?? (string)xe.Attribute(platform) ?? (string)xe.Attribute("Default");
        }
    }
}
