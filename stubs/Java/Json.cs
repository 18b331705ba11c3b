// Stand-in for json-simple (org.json.simple): JSONObject and JSONArray as the Java collections
// whose text is JSON, and a JSONParser that hands the parsing to System.Text.Json.
using System.Text.Json;

namespace org.json.simple
{
    public class JSONObject : global::java.util.HashMap
    {
        public override string toString()
        {
            global::java.lang.StringBuilder text = new global::java.lang.StringBuilder("{");
            for (global::java.util.Iterator it = entrySet().iterator(); it.hasNext();)
            {
                global::java.util.Map.Entry entry = (global::java.util.Map.Entry)it.next();
                if (text.length() > 1)
                {
                    text.append(",");
                }
                // A null key comes out here as a bare null. json-simple writes it in quotes, as
                // "null".
                JSONValue.write(text, entry.getKey() == null ? null : entry.getKey().ToString());
                text.append(":");
                JSONValue.write(text, entry.getValue());
            }
            return text.append("}").toString();
        }
    }

    public class JSONArray : global::java.util.ArrayList
    {
        public override string toString()
        {
            global::java.lang.StringBuilder text = new global::java.lang.StringBuilder("[");
            for (int i = 0; i < size(); i++)
            {
                if (i > 0)
                {
                    text.append(",");
                }
                JSONValue.write(text, get(i));
            }
            return text.append("]").toString();
        }
    }

    internal static class JSONValue
    {
        /// <summary>
        /// Writes one value: null, a quoted and escaped string, a nested object or array, or the
        /// Java text of a number or boolean.
        /// </summary>
        internal static void write(global::java.lang.StringBuilder text, object value)
        {
            if (value == null)
            {
                text.append("null");
            }
            else if (value is string s)
            {
                text.append('"');
                foreach (char c in s)
                {
                    switch (c)
                    {
                        case '"': text.append("\\\""); break;
                        case '\\': text.append("\\\\"); break;
                        case '/': text.append("\\/"); break;
                        case '\b': text.append("\\b"); break;
                        case '\f': text.append("\\f"); break;
                        case '\n': text.append("\\n"); break;
                        case '\r': text.append("\\r"); break;
                        case '\t': text.append("\\t"); break;
                        default:
                            if (c < ' ')
                            {
                                text.append("\\u").append(((int)c).ToString("X4"));
                            }
                            else
                            {
                                text.append(c);
                            }
                            break;
                    }
                }
                text.append('"');
            }
            else
            {
                // Nested objects and arrays reach their toString through ToString. A NaN or
                // infinite Double comes out as NaN or Infinity here, while json-simple writes null
                // for those.
                text.append(value.ToString());
            }
        }
    }
}

namespace org.json.simple.parser
{
    public class ParseException : global::java.lang.Exception
    {
        public ParseException(string message) : base(message)
        {
        }
    }

    public class JSONParser : global::java.lang.Object
    {
        /// <summary>
        /// Objects become JSONObject, arrays JSONArray, whole numbers java.lang.Long, other numbers
        /// java.lang.Double, true and false java.lang.Boolean; text that is not JSON is a
        /// ParseException.
        /// </summary>
        public object parse(string s)
        {
            try
            {
                // A null string is parsed here as empty text, which System.Text.Json rejects, so
                // null ends as a ParseException. json-simple's parser throws NullPointerException
                // instead.
                using (JsonDocument document = JsonDocument.Parse(s ?? ""))
                {
                    return convert(document.RootElement);
                }
            }
            catch (JsonException e)
            {
                throw new ParseException(e.Message);
            }
        }

        private static object convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObject obj = new JSONObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj.put(property.Name, convert(property.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.add(convert(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out long l) ? global::java.lang.Long.valueOf(l) : new global::java.lang.Double(element.GetDouble());
                case JsonValueKind.True:
                    return new global::java.lang.Boolean(true);
                case JsonValueKind.False:
                    return new global::java.lang.Boolean(false);
                default:
                    return null;
            }
        }
    }
}
