// Stand-in for Resources.Load, TextAsset and JsonUtility. Resources.Load gives one shared instance per path for
// the whole run, made from the data file under Resources/ beside the game assembly (src/Resources): a .json
// file whose "m_Script" names a ScriptableObject class fills that class's fields; any other file is a TextAsset.
// Missing art (sprites, clips, materials, textures) comes back as a blank placeholder with the path's name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        /// <summary>
        /// Re-encodes the text as UTF-8, unlike Unity, which gives the file's raw bytes, so a
        /// binary file does not come back unchanged.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static void Reset() { loaded.Clear(); }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
            o = Make(path, type);
            if (o != null) { o.name = Path.GetFileName(path); loaded[path] = o; }
            return o;
        }

        static Object Make(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return typeof(Sprite).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type) || typeof(Material).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type)
                    ? (Object)Activator.CreateInstance(type) : null;
            string text = File.ReadAllText(file);
            if (file.EndsWith(".json") && JsonNode.Parse(text) is JsonObject json && json["m_Script"] != null)
            {
                string script = (string)json["m_Script"];
                Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).FirstOrDefault(x => x != null);
                if (t == null || !type.IsAssignableFrom(t)) return null;
                ScriptableObject so = (ScriptableObject)Activator.CreateInstance(t);
                JsonUtility.FromJsonOverwrite(text, so);
                return so;
            }
            return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(text) : null;
        }
    }

    /// <summary>Unity's JSON rules: the public and [SerializeField] fields, enums as numbers, no top-level arrays.</summary>
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object target)
        {
            if (string.IsNullOrEmpty(json)) return;
            Fill(JsonNode.Parse(json) as JsonObject ?? throw new ArgumentException("JSON must represent an object type."), target);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) yield return f;
        }

        static void Fill(JsonObject json, object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (json.TryGetPropertyValue(f.Name, out JsonNode node))
                    f.SetValue(target, FromNode(node, f.FieldType, f.GetValue(target)));
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static object FromNode(JsonNode node, Type type, object existing)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return (string)node;
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type.IsPrimitive) return node.Deserialize(type);
            Type element = ElementType(type);
            if (element != null)
            {
                JsonArray array = node.AsArray();
                IList list = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = FromNode(array[i], element, null);
                    if (type.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            // Any nested class or struct is filled, unlike Unity, which only fills nested types
            // marked [Serializable].
            object value = existing ?? Activator.CreateInstance(type);
            Fill(node.AsObject(), value);
            return value;
        }

    }
}
