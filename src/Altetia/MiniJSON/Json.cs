using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Altetia.MiniJSON
{
	/// <summary>
	/// Converts between JSON text and plain objects. Parsed objects come back as
	/// Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, whole numbers as long and
	/// other numbers as double. Text that is not valid JSON gives null.
	/// </summary>
	public static class Json
	{
		#region Variables
		private static readonly JsonWriterOptions sz_writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		#endregion

		#region PUBLIC METHODS
		public static object Deserialize(string _json)
		{
			if (string.IsNullOrEmpty(_json))
			{
				return null;
			}

			try
			{
				using (JsonDocument document = JsonDocument.Parse(_json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// Writes dictionaries as objects, lists as arrays, and strings, booleans and numbers as
		/// themselves. A DateTime is written in a sortable form that converts back to the same
		/// date and time; any other value is written as its string.
		/// </summary>
		public static string Serialize(object _data)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, sz_writerOptions))
				{
					WriteValue(writer, _data);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
		#endregion

		#region PRIVATE METHODS
		private static object ToObject(JsonElement _element)
		{
			switch (_element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in _element.EnumerateObject())
					{
						dict[property.Name] = ToObject(property.Value);
					}
					return dict;

				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in _element.EnumerateArray())
					{
						list.Add(ToObject(item));
					}
					return list;

				case JsonValueKind.String:
					return _element.GetString();

				case JsonValueKind.Number:
					long whole;
					if (_element.TryGetInt64(out whole))
					{
						return whole;
					}
					return _element.GetDouble();

				case JsonValueKind.True:
					return true;

				case JsonValueKind.False:
					return false;

				default:
					return null;
			}
		}

		private static void WriteValue(Utf8JsonWriter _writer, object _value)
		{
			if (_value == null)
			{
				_writer.WriteNullValue();
			}
			else if (_value is string)
			{
				_writer.WriteStringValue((string)_value);
			}
			else if (_value is bool)
			{
				_writer.WriteBooleanValue((bool)_value);
			}
			else if (_value is IDictionary)
			{
				_writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)_value)
				{
					_writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					WriteValue(_writer, entry.Value);
				}
				_writer.WriteEndObject();
			}
			else if (_value is IList)
			{
				_writer.WriteStartArray();
				foreach (object item in (IList)_value)
				{
					WriteValue(_writer, item);
				}
				_writer.WriteEndArray();
			}
			else if (_value is char)
			{
				_writer.WriteStringValue(_value.ToString());
			}
			else if (_value is float)
			{
				_writer.WriteNumberValue((float)_value);
			}
			else if (_value is double)
			{
				_writer.WriteNumberValue((double)_value);
			}
			else if (_value is decimal)
			{
				_writer.WriteNumberValue((decimal)_value);
			}
			else if (_value is ulong)
			{
				_writer.WriteNumberValue((ulong)_value);
			}
			else if (_value is int || _value is uint || _value is long || _value is short || _value is ushort || _value is byte || _value is sbyte)
			{
				_writer.WriteNumberValue(Convert.ToInt64(_value, CultureInfo.InvariantCulture));
			}
			else if (_value is DateTime)
			{
				// No zone suffix, so reading it back keeps the same ticks instead of shifting
				// them to local time.
				_writer.WriteStringValue(((DateTime)_value).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff", CultureInfo.InvariantCulture));
			}
			else
			{
				_writer.WriteStringValue(Convert.ToString(_value, CultureInfo.InvariantCulture));
			}
		}
		#endregion
	}
}
