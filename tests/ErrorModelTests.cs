/*
 * Tests the error model: registering and looking up error codes, building errors with formatted
 * messages and inner errors, and the JSON converters for HttpError and doubles, including
 * round-trips and the skipping of unknown values.
 */
using System.Text.Json;
using NationalInstruments.SystemLink.ServiceBase;
using NationalInstruments.SystemLink.ServiceBase.ErrorHandling;

namespace ServiceBase.Tests
{
    public class ErrorModelTests
    {
        /// <summary>
        /// These are the same converters the example service adds to its JSON options, so the tests
        /// exercise the shape clients receive.
        /// </summary>
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            Converters = { new HttpErrorJsonConverter(), new DoubleJsonConverter() },
        };

        [Fact]
        public void RegisteredCodeIsFoundByItsQualifiedName()
        {
            var code = ErrorCode.Register("Tests", "Registered", "Registered {0}.", System.Net.HttpStatusCode.Conflict, 42);

            Assert.Equal("Tests.Registered", code.ToString());
            Assert.Same(code, ErrorCode.Lookup("Tests.Registered"));
            Assert.Same(SkylineErrorCodes.NotFound, ErrorCode.Lookup("Skyline.NotFound"));
            Assert.Null(ErrorCode.Lookup("Tests.NeverRegistered"));
            // Registering a qualified name a second time throws ArgumentException, even when only
            // category and name are given.
            Assert.Throws<ArgumentException>(() => ErrorCode.Register("Tests", "Registered"));
        }

        [Fact]
        public void BuildFormatsTheMessageWithItsArgs()
        {
            var error = ErrorBuilder.From(WebServicesErrorCodes.MissingRequiredJsonKey).WithArgs("name").WithResourceId("7").Build();

            Assert.Equal("SkylineWebServices.MissingRequiredJsonKey", error.Name);
            Assert.Equal(-252205, error.Code);
            // The expected message shows the arg name placed, quoted, inside the code's template.
            Assert.Equal("Missing required JSON key: 'name'.", error.Message);
            Assert.Equal("7", error.ResourceId);
        }

        [Fact]
        public void OneOrMoreErrorsOccurredCarriesItsInnerErrors()
        {
            var inner = new[] { ErrorBuilder.From(SkylineErrorCodes.NotFound).Build(), ErrorBuilder.From(SkylineErrorCodes.IOError).Build() };

            var error = ErrorBuilder.OneOrMoreErrorsOccurred(inner).Build();

            Assert.Equal("Skyline.OneOrMoreErrorsOccurred", error.Name);
            Assert.Equal(inner, error.InnerErrors);
        }

        [Fact]
        public void ErrorWithArgsAndInnerErrorsIsReadBackEqual()
        {
            var inner = new HttpError("Tests.Inner", 2, "Inner.", new[] { "x" });
            var error = new HttpError("Tests.Outer", 1, "Outer {0}.", new[] { "a", "b" }, "File", "f.txt", new[] { inner });

            var json = JsonSerializer.Serialize(error, _options);
            var read = JsonSerializer.Deserialize<HttpError>(json, _options);

            Assert.Contains("\"innerErrors\":[{\"name\":\"Tests.Inner\"", json);
            // The error reads back equal with an equal hash code, while the same error with its
            // args swapped is unequal, so args compare in order.
            Assert.Equal(error, read);
            Assert.Equal(error.GetHashCode(), read.GetHashCode());
            Assert.NotEqual(error, new HttpError("Tests.Outer", 1, "Outer {0}.", new[] { "b", "a" }, "File", "f.txt", new[] { inner }));
        }

        [Fact]
        public void UnknownObjectAndArrayValuesAreSkipped()
        {
            // Unknown keys holding an object or array are skipped whole, so the name inside extra
            // does not replace the outer name; args given as an object is skipped too, leaving it
            // null.
            var json = "{\"name\":\"Tests.Outer\",\"extra\":{\"name\":\"Tests.Other\",\"list\":[1]},\"code\":1,\"more\":[{}],\"message\":\"Outer.\",\"args\":{\"a\":\"b\"},\"resourceId\":\"7\"}";

            var read = JsonSerializer.Deserialize<HttpError>(json, _options);

            Assert.Equal(new HttpError("Tests.Outer", 1, "Outer.", null, null, "7", null), read);
        }

        [Fact]
        public void ErrorWithoutNameIsNotRead()
        {
            // A missing name, or a root that is not an object, gives a JsonException.
            Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<HttpError>("{\"code\":1,\"message\":\"m\"}", _options));
            Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<HttpError>("[]", _options));
        }

        [Fact]
        public void NaNAndInfinitiesAreWrittenAndReadAsStrings()
        {
            var values = new[] { double.NaN, double.PositiveInfinity, double.NegativeInfinity, 1.5 };

            var json = JsonSerializer.Serialize(values, _options);

            // NaN and the infinities go out as strings and finite values as numbers, and the
            // strings read back; the match is case-sensitive, so nan is refused.
            Assert.Equal("[\"NaN\",\"Infinity\",\"-Infinity\",1.5]", json);
            Assert.Equal(values, JsonSerializer.Deserialize<double[]>(json, _options));
            Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<double>("\"nan\"", _options));
        }
    }
}
