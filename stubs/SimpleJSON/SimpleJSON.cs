// SimpleJSON, a JSON library that no registry serves: a small replacement written from the game's
// callers. JSON.Parse gives a tree of JSONNode (JSONClass, JSONArray, values) that the code indexes, casts
// and compares; a missing key gives a node that compares equal to null. Reading and writing JSON text are
// handed on to Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Decimal;
                return JSONNode.From(JToken.ReadFrom(reader));
            }
        }
    }

    public abstract class JSONNode
    {
        public virtual JSONNode this[string aKey]
        {
            get { return new JSONMissing(); }
            set { }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONMissing(); }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        // The text of a value: a string as it is, a number or true/false as JSON writes it.
        public virtual string Value
        {
            get { return ""; }
            set { }
        }

        // A missing key and JSON's null.
        protected virtual bool IsNull
        {
            get { return false; }
        }

        public int AsInt
        {
            get
            {
                double value;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
            }
        }

        public bool AsBool
        {
            get
            {
                bool value;
                if (bool.TryParse(Value, out value)) return value;
                double number;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
            }
        }

        // A node that is not an array gives an empty one.
        public JSONArray AsArray
        {
            // SimpleJSON's own AsArray gives null for a value or an object node. Here such a node
            // gives a new, unattached, empty array, so a foreach over it runs zero times and
            // adding to it changes nothing in the tree.
            get { return this as JSONArray ?? new JSONArray(); }
        }

        internal abstract JToken ToJToken();

        public override string ToString()
        {
            return ToJToken().ToString(Formatting.None);
        }

        internal static JSONNode From(JToken token)
        {
            JObject obj = token as JObject;
            if (obj != null)
            {
                JSONClass node = new JSONClass();
                foreach (JProperty property in obj.Properties()) node[property.Name] = From(property.Value);
                return node;
            }
            JArray array = token as JArray;
            if (array != null)
            {
                JSONArray node = new JSONArray();
                foreach (JToken item in array) node.Add(From(item));
                return node;
            }
            return new JSONData((JValue)token);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(new JValue(s));
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            JSONNode other = b as JSONNode;
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            bool bNull = b == null || (other is object && other.IsNull);
            return aNull && bNull;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }
    }

    // What indexing gives for a key or an index that is not there.
    internal class JSONMissing : JSONNode
    {
        protected override bool IsNull
        {
            get { return true; }
        }

        internal override JToken ToJToken()
        {
            return JValue.CreateNull();
        }
    }

    public class JSONData : JSONNode
    {
        private JValue data;

        public JSONData(JValue data)
        {
            this.data = data;
        }

        public override string Value
        {
            get
            {
                switch (data.Type)
                {
                    case JTokenType.Null:
                        return "";
                    case JTokenType.Boolean:
                        return (bool)data ? "true" : "false";
                    default:
                        return System.Convert.ToString(data.Value, CultureInfo.InvariantCulture);
                }
            }
            set { data = new JValue(value); }
        }

        protected override bool IsNull
        {
            get { return data.Type == JTokenType.Null; }
        }

        internal override JToken ToJToken()
        {
            return data;
        }
    }

    /// <summary>
    /// JSONClass has no index by position here, so obj[0] on it falls to the base indexer and gives
    /// a missing node. SimpleJSON's own JSONClass returns its members in order by index.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private readonly Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return members.TryGetValue(aKey, out node) ? node : new JSONMissing();
            }
            set { members[aKey] = value; }
        }

        public override int Count
        {
            get { return members.Count; }
        }

        internal override JToken ToJToken()
        {
            return new JObject(members.Select(m => new JProperty(m.Key, m.Value.ToJToken())));
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONMissing(); }
            set
            {
                if (aIndex >= 0 && aIndex < items.Count) items[aIndex] = value;
                else items.Add(value);
            }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public void Add(JSONNode aItem)
        {
            items.Add(aItem);
        }

        internal override JToken ToJToken()
        {
            return new JArray(items.Select(i => i.ToJToken()));
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
