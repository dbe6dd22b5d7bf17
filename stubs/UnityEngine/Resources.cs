// Stand-in for UnityEngine.Resources and JsonUtility. Resources.Load finds a prefab that the host
// registered, a text asset in the folder the host names (any extension), or a blank placeholder
// for missing art. JsonUtility hands on to Newtonsoft.Json (public fields, case-sensitive names).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Host: the folder of the project's resources (text assets).</summary>
        public static string folder;

        /// <summary>Host: makes the asset at a Resources path (a prefab and its children) when first loaded.</summary>
        public static void Register(string path, Func<Object> make) { makers[path] = make; loaded.Remove(path); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(path, out Object o) && o != null && type.IsInstanceOfType(o)) return o;
            if (makers.TryGetValue(path, out Func<Object> make)) o = make();
            else if (type == typeof(TextAsset) || type == typeof(Object)) o = LoadText(path);
            // Unity's Resources.Load returns null for any path it can't find, but here only a
            // TextAsset request ends that way.
            if (o == null && type != typeof(TextAsset))
                o = Engine.Placeholder(type == typeof(Object) ? typeof(GameObject) : type, Path.GetFileName(path));
            if (o is GameObject g && g.inScene) { Engine.roots.Remove(g); foreach (GameObject x in Engine.Subtree(g)) x.inScene = false; }
            if (o != null) loaded[path] = o;
            return type.IsInstanceOfType(o) ? o : null;
        }

        static TextAsset LoadText(string path)
        {
            if (folder == null) return null;
            string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            string file = !Directory.Exists(dir) ? null : Directory.GetFiles(dir)
                .FirstOrDefault(f => Path.GetFileName(f) == Path.GetFileName(path) || Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), data = File.ReadAllBytes(file) };
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var all = Engine.AllObjects(type, true).Concat(loaded.Values.Where(type.IsInstanceOfType));
            Array result = Array.CreateInstance(type, 0);
            var list = all.ToList();
            result = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
            return (Object[])result;
        }

        internal static void Reset() { loaded.Clear(); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new FieldsConverter() } });

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            using (var reader = new JsonTextReader(new StringReader(json)))
                return serializer.Deserialize(reader, type);
        }
        public static string ToJson(object obj)
        {
            var writer = new StringWriter();
            serializer.Serialize(writer, obj);
            return writer.ToString();
        }

        // Unity reads and writes the public fields of a class (nested classes only when they are
        // [Serializable]), matching names exactly.
        class FieldsConverter : JsonConverter
        {
            public override bool CanConvert(Type t)
            {
                return !t.IsPrimitive && !t.IsEnum && t != typeof(string) && t != typeof(decimal) && !t.IsArray
                    && !typeof(System.Collections.IEnumerable).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
                    && (t.IsClass || (t.IsValueType && t.Namespace == "UnityEngine")) && Nullable.GetUnderlyingType(t) == null;
            }

            static IEnumerable<FieldInfo> Fields(Type t)
            {
                // Private fields marked [SerializeField] are skipped here, though Unity's
                // JsonUtility reads and writes them.
                return t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsNotSerialized && !f.IsInitOnly && Serialized(f.FieldType));
            }

            static bool Serialized(Type t)
            {
                if (t.IsArray) return Serialized(t.GetElementType());
                if (typeof(System.Collections.IDictionary).IsAssignableFrom(t)) return false;
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsSerializable || typeof(Object).IsAssignableFrom(t);
            }

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer s)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                JObject json = JObject.Load(reader);
                object target = existing ?? Activator.CreateInstance(type, true);
                foreach (FieldInfo f in Fields(type))
                {
                    JProperty p = json.Property(f.Name, StringComparison.Ordinal);
                    if (p != null) f.SetValue(target, p.Value.ToObject(f.FieldType, s));
                }
                return target;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s)
            {
                writer.WriteStartObject();
                foreach (FieldInfo f in Fields(value.GetType()))
                {
                    writer.WritePropertyName(f.Name);
                    s.Serialize(writer, f.GetValue(value));
                }
                writer.WriteEndObject();
            }
        }
    }
}
