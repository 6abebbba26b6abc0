// Stand-in for the Unity engine's PlayerPrefs (kept in memory, loaded from and saved to a file in
// Application.persistentDataPath) and JsonUtility (the fields the engine serialises, enums as
// numbers; System.Text.Json does the work).
using System;
using System.Collections;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static JsonObject data;

        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static JsonObject Data => data = data ?? (File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : new JsonObject());

        internal static void Unload() => data = null;

        public static string GetString(string key, string defaultValue) =>
            Data[key] is JsonValue v && v.TryGetValue(out string s) ? s : defaultValue;

        public static int GetInt(string key, int defaultValue) =>
            Data[key] is JsonValue v && v.TryGetValue(out int i) ? i : defaultValue;

        public static void SetString(string key, string value) => Data[key] = value;

        public static void SetInt(string key, int value) => Data[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, Data.ToJsonString());
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToNode(obj)?.ToJsonString() ?? string.Empty;

        public static T FromJson<T>(string json) => (T)FromNode(JsonNode.Parse(json), typeof(T));

        static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null:
                case Object _:
                case Delegate _:
                    return null;
                case string s:
                    return JsonValue.Create(s);
                case bool b:
                    return JsonValue.Create(b);
                case Enum e:
                    return JsonValue.Create(Convert.ToInt64(e));
                case IList list:
                    var array = new JsonArray();
                    foreach (var item in list) array.Add(ToNode(item));
                    return array;
            }
            if (value.GetType().IsPrimitive) return JsonValue.Create(Convert.ToDouble(value));
            var obj = new JsonObject();
            foreach (var f in Engine.SerializedFields(value.GetType())) obj[f.Name] = ToNode(f.GetValue(value));
            return obj;
        }

        static object FromNode(JsonNode node, Type type)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (type.IsArray)
            {
                var items = node.AsArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(FromNode(items[i], type.GetElementType()), i);
                return array;
            }
            var obj = Activator.CreateInstance(type, true);
            foreach (var f in Engine.SerializedFields(type))
                if (node.AsObject().TryGetPropertyValue(f.Name, out var field)) f.SetValue(obj, FromNode(field, f.FieldType));
            return obj;
        }
    }
}
