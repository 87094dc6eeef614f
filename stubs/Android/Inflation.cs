// Stand-in for Android's resource compiler and inflaters: the app's Resources/ folder (values, layout
// and menu XML) read at start, with ids taken by name from the app's Resource class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Runtime
{
    public static class AppResources
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private static string resourcesDir;

        /// <summary>Reads the values of resourcesDir/values into DeviceState and inflates its layouts and menus from then on.</summary>
        public static void Load(Type resourceClass, string resourcesDir)
        {
            AppResources.resourcesDir = resourcesDir;
            foreach (Type table in resourceClass.GetNestedTypes())
            {
                var map = new Dictionary<string, int>();
                foreach (FieldInfo field in table.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    int value = (int)field.GetValue(null);
                    map[field.Name] = value;
                    if (table.Name == "Id") names[value] = field.Name;
                }
                ids[table.Name] = map;
            }
            foreach (string file in Directory.GetFiles(Path.Combine(resourcesDir, "values"), "*.xml"))
                foreach (XElement e in XDocument.Load(file).Root.Elements())
                    LoadValue(e);
            // Any layout id whose top 16 bits are 0x0109 gives a lone TextView with id Text1,
            // whatever that layout holds, whereas Android inflates the real framework layout.
            DeviceState.LayoutFactory = (context, layout, parent) => layout >> 16 == 0x0109
                ? new TextView(context) { Id = Android.Resource.Id.Text1 }
                : Inflate(context, Element("layout", "Layout", layout), parent);
            DeviceState.MenuFactory = (context, menu, target) => InflateMenu(context, Element("menu", "Menu", menu), target);
        }

        /// <summary>The name of a view id ("login_button"), or null for an id the app does not name.</summary>
        public static string IdName(int id) => names.TryGetValue(id, out string name) ? name : null;

        /// <summary>The id of a resource by table and name ("Id", "login_button").</summary>
        public static int Id(string table, string name) =>
            ids.TryGetValue(table, out var map) && map.TryGetValue(name, out int id) ? id : throw new Content.Res.Resources.NotFoundException(table + "." + name);

        private static void LoadValue(XElement e)
        {
            string name = (string)e.Attribute("name");
            switch (e.Name.LocalName)
            {
                case "string":
                    Put("String", name, Text(e.Value));
                    break;
                case "color":
                    Put("Color", name, ParseColor(e.Value.Trim()));
                    break;
                case "dimen":
                    Put("Dimension", name, Dimension(e.Value.Trim()));
                    break;
                case "bool":
                    Put("Boolean", name, bool.Parse(e.Value.Trim()));
                    break;
                case "integer":
                    Put("Integer", name, int.Parse(e.Value.Trim(), CultureInfo.InvariantCulture));
                    break;
                case "string-array":
                    Put("Array", name, e.Elements("item").Select(i => Text(i.Value)).ToArray());
                    break;
            }
        }

        private static void Put(string table, string name, object value)
        {
            if (ids.TryGetValue(table, out var map) && map.TryGetValue(name, out int id))
                lock (DeviceState.ResourceValues) DeviceState.ResourceValues[id] = value;
        }

        private static string Text(string value) => value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");

        /// <summary>
        /// '#RRGGBB' gets full alpha and '#AARRGGBB' is kept as is. Unlike Android, the short forms
        /// are not expanded, so '#F00' gives 0xFF000F00 rather than opaque red.
        /// </summary>
        private static int ParseColor(string value)
        {
            uint argb = uint.Parse(value.TrimStart('#'), NumberStyles.HexNumber);
            return (int)(value.Length <= 7 ? 0xFF000000 | argb : argb);
        }

        private static float Dimension(string value)
        {
            string number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float size = float.Parse(number, CultureInfo.InvariantCulture);
            // Every unit but px, sp, pt, in and mm included, is multiplied by DeviceState.Density,
            // whereas Android scales sp by the font scale and converts pt, in and mm from physical
            // size.
            return value.EndsWith("px") ? size : size * DeviceState.Density;
        }

        private static string Resolve(Context context, string value)
        {
            if (value != null && value.StartsWith("@string/"))
                return context.Resources.GetString(Id("String", value.Substring(8)));
            return value;
        }

        private static XElement Element(string folder, string table, int id)
        {
            string name = ids[table].FirstOrDefault(kv => kv.Value == id).Key
                          ?? throw new Content.Res.Resources.NotFoundException(table + " #0x" + id.ToString("x"));
            return XDocument.Load(Path.Combine(resourcesDir, folder, name + ".xml")).Root;
        }

        private static Type ViewType(string elementName)
        {
            if (viewTypes.Count == 0)
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    Type[] types;
                    try { types = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in types.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
                    {
                        viewTypes[t.FullName.Replace('+', '.')] = t;
                        if (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views")
                            viewTypes[t.Name] = t;
                    }
                }
            return viewTypes.TryGetValue(elementName, out Type type) ? type : throw new InvalidOperationException("Unknown view " + elementName);
        }

        private static View Inflate(Context context, XElement element, ViewGroup parent)
        {
            Type type = ViewType(element.Name.LocalName);
            var attrs = new XmlAttributes(element);
            ConstructorInfo withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = (View)(withAttrs != null ? withAttrs.Invoke(new object[] { context, attrs }) : Activator.CreateInstance(type, context));

            view.LayoutParameters = LayoutParams(parent, element);
            string id = Attr(element, "id");
            if (id != null && id.Contains("id/"))
                view.Id = Id("Id", id.Substring(id.IndexOf('/') + 1));
            switch (Attr(element, "visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
            }
            if (Attr(element, "enabled") == "false") view.Enabled = false;
            if (view is TextView text)
            {
                if (Attr(element, "text") != null) text.Text = Resolve(context, Attr(element, "text"));
                if (Attr(element, "hint") != null) text.Hint = Resolve(context, Attr(element, "hint"));
                if (Attr(element, "inputType")?.Contains("Password") ?? false)
                    text.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
            }
            if (view is ImageView image && Attr(element, "src")?.StartsWith("@drawable/") == true)
                image.SetImageResource(Id("Drawable", Attr(element, "src").Substring(10)));
            if (view is CompoundButton check && Attr(element, "checked") == "true") check.Checked = true;
            if (view is LinearLayout linear && Attr(element, "orientation") == "horizontal") linear.Orientation = Orientation.Horizontal;
            if (view is ViewGroup group)
                foreach (XElement child in element.Elements())
                    group.AddView(Inflate(context, child, group));
            return view;
        }

        /// <summary>The parent's kind of layout parameters (as Android's generateLayoutParams), sized from layout_width/height.</summary>
        private static ViewGroup.LayoutParams LayoutParams(ViewGroup parent, XElement element)
        {
            // A missing layout_width or layout_height counts as match_parent here, where Android's
            // inflater throws; margins and weights are never read.
            int width = Size(Attr(element, "layout_width")), height = Size(Attr(element, "layout_height"));
            for (Type t = parent?.GetType(); t != null; t = t.BaseType)
            {
                Type nested = t.GetNestedType("LayoutParams");
                if (nested != null && nested.GetConstructor(new[] { typeof(int), typeof(int) }) != null && nested != typeof(ViewGroup.LayoutParams))
                    return (ViewGroup.LayoutParams)Activator.CreateInstance(nested, width, height);
            }
            return new ViewGroup.MarginLayoutParams(width, height);
        }

        private static int Size(string value) =>
            value == null || value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
            : value == "wrap_content" ? ViewGroup.LayoutParams.WrapContent : (int)Dimension(value);

        private static string Attr(XElement element, string name) => (string)element.Attribute(AndroidNs + name);

        private static void InflateMenu(Context context, XElement menu, IMenu target)
        {
            int order = target.Size();
            // Descendants flattens the items of nested menus and groups into the one target menu,
            // where Android builds submenus and takes group ids from groups.
            foreach (XElement item in menu.Descendants("item"))
            {
                string id = Attr(item, "id");
                IMenuItem added = target.Add(0, id == null ? 0 : Id("Id", id.Substring(id.IndexOf('/') + 1)), order++, Resolve(context, Attr(item, "title")));
                string icon = Attr(item, "icon");
                if (icon != null) added.SetIcon(Id("Drawable", icon.Substring(icon.IndexOf('/') + 1)));
                if (Attr(item, "visible") == "false") added.SetVisible(false);
                if (Attr(item, "enabled") == "false") added.SetEnabled(false);
            }
        }

        /// <summary>The attributes of a layout element, as views read them when they are built.</summary>
        private class XmlAttributes : Java.Lang.Object, IAttributeSet
        {
            private readonly List<XAttribute> attributes;
            public XmlAttributes(XElement element) { attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList(); }
            public int AttributeCount => attributes.Count;
            public string GetAttributeName(int index) => attributes[index].Name.LocalName;
            public string GetAttributeValue(int index) => attributes[index].Value;
        }
    }
}
