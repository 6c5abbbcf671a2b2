/*
 * Maps BrokerType to JSON strings: reading accepts any casing of a member name, while writing
 * emits the lowercase name, so written values always read back.
 */
using System;
using System.Text.Json.Serialization;
using System.Text.Json;
using FenvoRa.Domain.Shared.Enums;

namespace FenvoRa.LordeLin.Helpers
{
    public class BrokerTypeJsonConverter : JsonConverter<BrokerType>
    {
        public override BrokerType Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Numbers, nulls and unknown names all end in the JsonException below; a numeric
            // string still parses through Enum.TryParse.
            if (reader.TokenType == JsonTokenType.String && Enum.TryParse(reader.GetString(), true, out BrokerType result))
            {
                return result;
            }

            throw new JsonException("Unable to convert value to BrokerType.");
        }

        public override void Write(
            Utf8JsonWriter writer,
            BrokerType value,
            JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString().ToLowerInvariant());
        }
    }
}
