// Stand-in for Mono.Android's runtime, resource, Java.Lang, Java.IO, Android.OS, Android.Net and
// Android.Util types that apitankmain uses: plain .NET that reads the app's resources from the
// Resources folder beside its assembly and writes real files.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android
{
    // the framework's own resource ids
    public class Resource
    {
        public class Id
        {
            public const int Content = 16908290;
        }

        public class Layout
        {
            public const int SimpleDropDownItem1Line = 17367050;
        }
    }

    // The app's resources: ids from its Resource class, found through the ResourceDesigner attribute,
    // values from the xml files in the Resources folder beside its assembly.
    internal class ResourceTable
    {
        static readonly ConcurrentDictionary<Assembly, ResourceTable> sTables = new ConcurrentDictionary<Assembly, ResourceTable>();
        static readonly XNamespace sAndroid = "http://schemas.android.com/apk/res/android";

        readonly Dictionary<int, string> mNames = new Dictionary<int, string>();
        readonly Dictionary<string, int> mIds = new Dictionary<string, int>();
        readonly Dictionary<string, string> mStrings = new Dictionary<string, string>();
        readonly Dictionary<string, string[]> mArrays = new Dictionary<string, string[]>();
        public readonly string Folder;

        public static ResourceTable For(Assembly app)
        {
            return sTables.GetOrAdd(app, a => new ResourceTable(a));
        }

        ResourceTable(Assembly app)
        {
            Folder = Path.GetDirectoryName(app.Location);
            var designer = app.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
            foreach (var kind in app.GetType(designer.FullName).GetNestedTypes())
            {
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    string name = kind.Name.ToLowerInvariant() + "/" + field.Name;
                    mNames[(int)field.GetValue(null)] = name;
                    mIds[name] = (int)field.GetValue(null);
                }
            }
            var values = XDocument.Load(Path.Combine(Folder, "Resources", "values", "strings.xml")).Root;
            foreach (var s in values.Elements("string"))
            {
                mStrings[(string)s.Attribute("name")] = s.Value;
            }
            foreach (var a in values.Elements("string-array"))
            {
                mArrays[(string)a.Attribute("name")] = a.Elements("item").Select(i => Text(i.Value)).ToArray();
            }
        }

        public string Name(int id)
        {
            return mNames.TryGetValue(id, out var name) ? name : throw new ArgumentException("no resource with id " + id);
        }

        // "@+id/x", "@id/x", "@xml/x" or "id/x"
        public int Id(string reference)
        {
            string name = reference.TrimStart('@', '+');
            return mIds.TryGetValue(name, out int id) ? id : throw new ArgumentException("no resource " + name);
        }

        public string String(int id)
        {
            return mStrings[Name(id).Substring("string/".Length)];
        }

        public string[] Array(int id)
        {
            return mArrays[Name(id).Substring("array/".Length)];
        }

        // a literal, or the value of @string/x
        public string Text(string value)
        {
            return value != null && value.StartsWith("@string/") ? mStrings[value.Substring("@string/".Length)] : value;
        }

        public XElement Xml(int id)
        {
            return XDocument.Load(Path.Combine(Folder, "Resources", Name(id) + ".xml")).Root;
        }

        public static string Attr(XElement element, string name)
        {
            return (string)element.Attribute(sAndroid + name);
        }

        // the preferences of an xml resource: key, title, values and default value
        public IEnumerable<(string Key, string Title, string[] Values, string Default)> Preferences(int xmlId)
        {
            return Xml(xmlId).Descendants().Where(p => Attr(p, "key") != null).Select(p => (Text(Attr(p, "key")), Text(Attr(p, "title")),
                Attr(p, "entryValues") == null ? null : mArrays[Attr(p, "entryValues").Substring("@array/".Length)], Text(Attr(p, "defaultValue"))));
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public string GetString(string key)
        {
            return Values.TryGetValue(key, out var value) ? value as string : null;
        }

        public override string ToString()
        {
            return "Bundle[{" + string.Join(", ", Values.Select(v => v.Key + "=" + v.Value)) + "}]";
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string mUri;

        Uri(string uri)
        {
            mUri = uri;
        }

        public static Uri Parse(string uriString)
        {
            // Android's Uri.Parse throws on a null string and gives a parsed hierarchical or
            // opaque Uri; this stub keeps any string, null included, and parses nothing.
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return mUri;
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density { get; set; }
        public int HeightPixels { get; set; }
        public int WidthPixels { get; set; }
    }
}

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public sealed class String : ICharSequence
    {
        readonly string mValue;

        public String(string value)
        {
            mValue = value;
        }

        public override string ToString()
        {
            return mValue;
        }
    }

    public class IllegalArgumentException : System.Exception
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class File
    {
        /// <summary>
        /// Java's File throws a NullPointerException on a null path; this stub stores null without
        /// a check.
        /// </summary>
        public File(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Java joins the child onto the parent's path even when the child starts with a separator,
        /// and takes the child alone when the parent is null; here Path.Combine returns a rooted
        /// child as it is, and a null parent throws.
        /// </summary>
        public File(File parent, string child) : this(System.IO.Path.Combine(parent.Path, child))
        {
        }

        public string Path { get; }

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || Directory.Exists(Path);
        }

        public bool CreateNewFile()
        {
            if (Exists())
            {
                return false;
            }
            System.IO.File.Create(Path).Dispose();
            return true;
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public class FileOutputStream
    {
        readonly FileStream mStream;

        public FileOutputStream(File file)
        {
            mStream = new FileStream(file.Path, FileMode.Create);
        }

        public void Write(int oneByte)
        {
            mStream.WriteByte((byte)oneByte);
        }

        public void Close()
        {
            mStream.Dispose();
        }
    }
}

// Namespaces that the sources import without using a type of them: one empty type of the real API each.
namespace Java.Interop
{
    public class ExportAttribute : System.Attribute
    {
    }
}

namespace Android.Appwidget
{
    public class AppWidgetManager
    {
    }
}

namespace Android.Support.V4.OS
{
    public static class BuildCompat
    {
    }
}

namespace Android.Preferences
{
    public class PreferenceCategory
    {
    }
}
