/*
 * Serializes doubles to JSON so that NaN and the two infinities, which JSON numbers cannot hold,
 * are written as the strings "NaN", "Infinity" and "-Infinity", and Read maps those strings back,
 * so these values round-trip unchanged.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace NationalInstruments.SystemLink.ServiceBase
{
    public class DoubleJsonConverter : JsonConverter<double>
    {
        private const string NaNString = "NaN";
        private const string PositiveInfinityString = "Infinity";
        private const string NegativeInfinityString = "-Infinity";

        public override double Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Only these three exact, case-sensitive strings are mapped; any other string token,
            // such as "nan" or "1.5", falls through to GetDouble, which throws for a string token.
            if (reader.TokenType == JsonTokenType.String)
            {
                var stringValue = reader.GetString();
                if (stringValue == NaNString)
                {
                    return double.NaN;
                }
                if (stringValue == PositiveInfinityString)
                {
                    return double.PositiveInfinity;
                }
                if (stringValue == NegativeInfinityString)
                {
                    return double.NegativeInfinity;
                }
            }

            return reader.GetDouble();
        }

        public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
        {
            // These checks must run before WriteNumberValue, because Utf8JsonWriter rejects NaN
            // and infinite values as numbers.
            if (double.IsNaN(value))
            {
                writer.WriteStringValue(NaNString);
            }
            else if (double.IsPositiveInfinity(value))
            {
                writer.WriteStringValue(PositiveInfinityString);
            }
            else if (double.IsNegativeInfinity(value))
            {
                writer.WriteStringValue(NegativeInfinityString);
            }
            else
            {
                writer.WriteNumberValue(value);
            }
        }
    }
}
