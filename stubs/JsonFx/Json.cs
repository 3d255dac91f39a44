// Stand-in for JsonFx.Json: reads and writes JSON through System.Text.Json, with public fields.
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
	public class JsonReader
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions {
			IncludeFields = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			Converters = { new JsonStringEnumConverter(), new LooseObjectConverter() }
		};

		readonly string input;

		public JsonReader(string input) { this.input = input; }

		public T Deserialize<T>() { return Deserialize<T>(input); }

		// An empty or null text reads as null.
		public static T Deserialize<T>(string value)
		{
			return string.IsNullOrEmpty(value) ? default(T) : JsonSerializer.Deserialize<T>(value, Options);
		}
	}

	public class JsonWriter
	{
		readonly StringBuilder output;

		public JsonWriter(StringBuilder output) { this.output = output; }

		public void Write(object value) { output.Append(Serialize(value)); }

		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), JsonReader.Options);
		}
	}

	// Values typed object read as JsonFx gives them: int (or long, double), string, bool,
	// object[] and Dictionary<string, object>; they are written as their runtime type.
	class LooseObjectConverter : JsonConverter<object>
	{
		public override object Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
		{
			switch (reader.TokenType) {
			case JsonTokenType.Number:
				if (reader.TryGetInt32(out int i)) return i;
				if (reader.TryGetInt64(out long l)) return l;
				return reader.GetDouble();
			case JsonTokenType.String: return reader.GetString();
			case JsonTokenType.True: return true;
			case JsonTokenType.False: return false;
			case JsonTokenType.StartArray:
				List<object> list = new List<object>();
				while (reader.Read() && reader.TokenType != JsonTokenType.EndArray) list.Add(Read(ref reader, typeToConvert, options));
				return list.ToArray();
			case JsonTokenType.StartObject:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				while (reader.Read() && reader.TokenType != JsonTokenType.EndObject) {
					string key = reader.GetString();
					reader.Read();
					dict[key] = Read(ref reader, typeToConvert, options);
				}
				return dict;
			default: return null;
			}
		}

		public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
		{
			if (value.GetType() == typeof(object)) { writer.WriteStartObject(); writer.WriteEndObject(); }
			else JsonSerializer.Serialize(writer, value, value.GetType(), options);
		}
	}
}
