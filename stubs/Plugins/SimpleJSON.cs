// Stand-in for the SimpleJSON plug-in: a small JSON tree (objects with keys kept in insertion order,
// arrays, string values) with the string/int indexers, Count, implicit string conversions and the
// Base64 save/load the game uses. The text form is written and parsed with System.Text.Json.
// Reading a missing key or index gives an empty node (Count 0, string value null); assigning through
// it creates the missing objects and arrays along the chain. An object or array converted to string
// gives its JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual JSONNode this[string key]
        {
            get { return new JSONMissing(null, key, -1); }
            set { throw new InvalidOperationException("JSON node " + GetType().Name + " has no keys"); }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONMissing(null, null, index); }
            set { throw new InvalidOperationException("JSON node " + GetType().Name + " has no indices"); }
        }

        public virtual int Count { get { return 0; } }

        public virtual string Value { get { return null; } }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }

        public static implicit operator JSONNode(string value)
        {
            return new JSONData(value);
        }

        internal abstract void Write(Utf8JsonWriter writer);

        public override string ToString()
        {
            return Encoding.UTF8.GetString(ToUtf8Json());
        }

        byte[] ToUtf8Json()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                {
                    Write(writer);
                }
                return stream.ToArray();
            }
        }

        public string SaveToBase64()
        {
            return Convert.ToBase64String(ToUtf8Json());
        }

        public static JSONNode LoadFromBase64(string base64)
        {
            byte[] utf8 = Convert.FromBase64String(base64);
            using (JsonDocument doc = JsonDocument.Parse(utf8))
            {
                return FromElement(doc.RootElement);
            }
        }

        static JSONNode FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject())
                        obj[p.Name] = FromElement(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                        arr.Add(FromElement(item));
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                case JsonValueKind.Null:
                    return new JSONData(null);
                default:
                    // Numbers and booleans are kept as their text, since every value here is a string.
                    return new JSONData(e.GetRawText());
            }
        }
    }

    public class JSONData : JSONNode
    {
        readonly string value;

        public JSONData(string value)
        {
            this.value = value;
        }

        public override string Value { get { return value; } }

        internal override void Write(Utf8JsonWriter writer)
        {
            if (value == null)
                writer.WriteNullValue();
            else
                writer.WriteStringValue(value);
        }
    }

    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                return values.TryGetValue(key, out node) ? node : new JSONMissing(this, key, -1);
            }
            set
            {
                if (!values.ContainsKey(key))
                    keys.Add(key);
                values[key] = value ?? new JSONData(null);
            }
        }

        // The index-th value in insertion order.
        public override JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= keys.Count)
                    return new JSONMissing(null, null, index);
                return values[keys[index]];
            }
        }

        public override int Count { get { return keys.Count; } }

        // As a string, an object reads as its JSON text.
        public override string Value { get { return ToString(); } }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (string key in keys)
                yield return new KeyValuePair<string, JSONNode>(key, values[key]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (string key in keys)
            {
                writer.WritePropertyName(key);
                values[key].Write(writer);
            }
            writer.WriteEndObject();
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= items.Count)
                    return new JSONMissing(this, null, index);
                return items[index];
            }
            set
            {
                // Writing at an index outside the array appends.
                if (index < 0 || index >= items.Count)
                    items.Add(value ?? new JSONData(null));
                else
                    items[index] = value ?? new JSONData(null);
            }
        }

        public override int Count { get { return items.Count; } }

        public override string Value { get { return ToString(); } }

        internal void Add(JSONNode node)
        {
            items.Add(node);
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (JSONNode item in items)
                item.Write(writer);
            writer.WriteEndArray();
        }
    }

    // What reading a missing key or index returns: empty until something is assigned through it.
    // The first string-key assignment turns it into an object, the first int-index assignment into an
    // array, and the new node is then stored in its parent under the key or index it was read with.
    internal sealed class JSONMissing : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        readonly int index;
        JSONNode created;

        internal JSONMissing(JSONNode parent, string key, int index)
        {
            this.parent = parent;
            this.key = key;
            this.index = index;
        }

        public override JSONNode this[string k]
        {
            get { return created != null ? created[k] : new JSONMissing(this, k, -1); }
            set { Create<JSONClass>()[k] = value; }
        }

        public override JSONNode this[int i]
        {
            get { return created != null ? created[i] : new JSONMissing(this, null, i); }
            set { Create<JSONArray>()[i] = value; }
        }

        public override int Count { get { return created != null ? created.Count : 0; } }

        public override string Value { get { return created != null ? created.Value : null; } }

        T Create<T>() where T : JSONNode, new()
        {
            if (created == null)
            {
                created = new T();
                if (parent != null)
                {
                    if (key != null)
                        parent[key] = created;
                    else
                        parent[index] = created;
                }
            }
            T typed = created as T;
            if (typed == null)
                throw new InvalidOperationException("JSON node was already created as " + created.GetType().Name);
            return typed;
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            if (created != null)
                created.Write(writer);
            else
                writer.WriteNullValue();
        }
    }
}
