/*
 * Parses JSON text into plain .NET values (dictionaries, lists, numbers, strings) kept in
 * ParsedObjects, and converts objects to and from JSON with Json.NET.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanvania.Framework
{
    public class DynamicDataProvider : IDynamicDataProvider
    {
        public object ParsedObjects { get; private set; }

        public void LoadJson(string json)
        {
            // Invalid JSON throws from Parse before the assignment, so the earlier ParsedObjects
            // stays.
            ParsedObjects = ToPlain(JToken.Parse(json));
        }

        /// <summary>Turns a parsed value (or any object) into T, as if T had been read from its JSON.</summary>
        public T GetFromJson<T>(object parsed)
        {
            return JToken.FromObject(parsed).ToObject<T>();
        }

        public string GetJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    // Objects become Dictionary<string, object> and arrays become List<object>,
                    // converted recursively.
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JTokenType.Array:
                    return token.Select(ToPlain).ToList();
                case JTokenType.Integer:
                    var number = (long)token;
                    // Whole numbers that fit in an int become int and larger ones stay long: {"a":
                    // [1, 3000000000]} gives a list holding int 1 and long 3000000000.
                    return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
                default:
                    // Strings, floats, booleans and null come back as the JValue's own Value.
                    return ((JValue)token).Value;
            }
        }
    }
}
