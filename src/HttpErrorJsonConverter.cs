/*
 * Reads and writes HttpError as a JSON object with the fixed keys below. Read walks the object
 * token by token, keeps known properties in locals, skips unknown ones, and then builds the
 * HttpError through its constructor; inner errors recurse through the same reader. Write emits the
 * same keys, leaves out null resource fields, always writes the args and innerErrors arrays, and
 * recurses for each inner error.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace NationalInstruments.SystemLink.ServiceBase
{
    public class HttpErrorJsonConverter : JsonConverter<HttpError>
    {
        /// <summary>
        /// These literal names are used for both reading and writing, so a naming policy in the
        /// serializer options does not change them, and Read matches them exactly and
        /// case-sensitively.
        /// </summary>
        private const string NamePropertyName = "name";
        private const string CodePropertyName = "code";
        private const string MessagePropertyName = "message";
        private const string ResourceTypePropertyName = "resourceType";
        private const string ResourceIdPropertyName = "resourceId";
        private const string ArgsPropertyName = "args";
        private const string InnerErrorsPropertyName = "innerErrors";

        public override HttpError Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Anything other than an object, such as null or a string, is rejected before any
            // property is read.
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException("Reader did not contain serialized HttpError object.");
            }

            return ReadHttpError(ref reader);
        }

        private static HttpError ReadHttpError(ref Utf8JsonReader reader)
        {
            string name = null;
            // Absent properties keep these defaults: code 0, null strings and empty lists.
            int code = 0;
            string message = null;
            string resourceType = null;
            string resourceId = null;
            var args = new List<string>();
            var innerErrors = new List<HttpError>();

            // The helpers and Skip consume nested arrays and objects, so the EndObject that stops this loop
            // belongs to this error.
            while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
            {
                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    var propertyName = reader.GetString();
                    // Moves from the property name to its value token, which each case below reads
                    // or, for an array, consumes to its end.
                    reader.Read();
                    switch (propertyName)
                    {
                        case NamePropertyName:
                            name = reader.GetString();
                            break;
                        case CodePropertyName:
                            code = reader.GetInt32();
                            break;
                        case MessagePropertyName:
                            message = reader.GetString();
                            break;
                        case ResourceTypePropertyName:
                            resourceType = reader.GetString();
                            break;
                        case ResourceIdPropertyName:
                            resourceId = reader.GetString();
                            break;
                        case ArgsPropertyName:
                            args = ReadHttpErrorArgs(ref reader);
                            break;
                        case InnerErrorsPropertyName:
                            innerErrors = ReadHttpErrorInnerErrors(ref reader);
                            break;
                        default:
                            // Skip passes over the whole value of an unknown property, nested
                            // objects and arrays included.
                            reader.Skip();
                            break;
                    }
                }
            }

            // Only a missing name raises a JsonException here; an empty name, or a missing or
            // empty message, reaches the HttpError constructor, which throws
            // ArgumentNullException.
            if (name == null)
            {
                throw new JsonException("Could not parse HttpError");
            }

            return new HttpError(name, code, message, args, resourceType, resourceId, innerErrors);
        }

        private static List<string> ReadHttpErrorArgs(ref Utf8JsonReader reader)
        {
            var args = new List<string>();
            // A non-array value for args, such as null, is skipped and leaves args empty; array
            // elements must be strings, because GetString throws for other token types.
            if (reader.TokenType == JsonTokenType.StartArray)
            {
                while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                {
                    args.Add(reader.GetString());
                }
            }
            else
            {
                reader.Skip();
            }
            return args;
        }

        private static List<HttpError> ReadHttpErrorInnerErrors(ref Utf8JsonReader reader)
        {
            var innerErrors = new List<HttpError>();
            if (reader.TokenType == JsonTokenType.StartArray)
            {
                while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                {
                    // ReadHttpError starts from the element's current token and leaves the reader
                    // on that element's EndObject, ready for the next Read in this loop.
                    innerErrors.Add(ReadHttpError(ref reader));
                }
            }
            else
            {
                reader.Skip();
            }
            return innerErrors;
        }

        public override void Write(Utf8JsonWriter writer, HttpError value, JsonSerializerOptions options)
        {
            WriteHttpError(writer, value);
        }

        private static void WriteHttpError(Utf8JsonWriter writer, HttpError error)
        {
            writer.WriteStartObject();

            writer.WriteString(NamePropertyName, error.Name);
            writer.WriteNumber(CodePropertyName, error.Code);
            writer.WriteString(MessagePropertyName, error.Message);

            // Null resource fields are omitted entirely rather than written as JSON null.
            if (error.ResourceType != null)
            {
                writer.WriteString(ResourceTypePropertyName, error.ResourceType);
            }

            if (error.ResourceId != null)
            {
                writer.WriteString(ResourceIdPropertyName, error.ResourceId);
            }

            // An empty Args is still written as an empty array, which Read turns back into an
            // empty list.
            writer.WritePropertyName(ArgsPropertyName);

            writer.WriteStartArray();
            foreach (var arg in error.Args)
            {
                writer.WriteStringValue(arg);
            }
            writer.WriteEndArray();

            writer.WritePropertyName(InnerErrorsPropertyName);

            writer.WriteStartArray();
            foreach (var innerError in error.InnerErrors)
            {
                WriteHttpError(writer, innerError);
            }
            writer.WriteEndArray();

            writer.WriteEndObject();
        }
    }
}
