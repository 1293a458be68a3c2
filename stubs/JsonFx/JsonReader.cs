// Stand-in for JsonFx.Json.JsonReader (JsonFx is not available here): hands the parsing to System.Text.Json
// and returns the untyped shapes the game expects: objects as Boo.Lang.Hash, arrays of objects (and empty
// arrays) as IDictionary[], other arrays as object[], whole numbers in int range as int, other numbers as
// double, strings, bools and null.
using System;
using System.Collections;
using System.Text.Json;
using Boo.Lang;

namespace JsonFx.Json {
	public class JsonReader {
		public static object Deserialize(string value) {
			using (JsonDocument document = JsonDocument.Parse(value, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip })) {
				return Read(document.RootElement);
			}
		}

		static object Read(JsonElement element) {
			switch (element.ValueKind) {
				case JsonValueKind.Object:
					Hash table = new Hash();
					foreach (JsonProperty property in element.EnumerateObject()) table[property.Name] = Read(property.Value);
					return table;
				case JsonValueKind.Array:
					object[] items = new object[element.GetArrayLength()];
					bool tables = true;
					int i = 0;
					foreach (JsonElement item in element.EnumerateArray()) {
						items[i] = Read(item);
						tables &= items[i++] is IDictionary;
					}
					if (!tables) return items;
					IDictionary[] result = new IDictionary[items.Length];
					Array.Copy(items, result, items.Length);
					return result;
				case JsonValueKind.Number:
					double number = element.GetDouble();
					if (Math.Floor(number) == number && number >= int.MinValue && number <= int.MaxValue) return (int) number;
					return number;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
