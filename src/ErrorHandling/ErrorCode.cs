#nullable enable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Runtime.Serialization;

namespace NationalInstruments.SystemLink.ServiceBase.ErrorHandling
{
    /// <summary>
    /// Error category
    /// </summary>
    [Serializable]
    public class ErrorCode : ISerializable
    {
        /// <summary>Gets a name for this set of error codes, and the namespace….</summary>
        public string? Category { get; }

        /// <summary>Gets the name of this specific error.</summary>
        public string Name { get; }

        /// <summary>
        /// Gets an error message for the ErrorCode
        /// </summary>
        public string? Message { get; }

        /// <summary>
        /// Gets the HttpStatusCode to which this error should map.
        /// </summary>
        public HttpStatusCode? HttpStatusCode { get; }

        /// <summary>Gets a numeric code for this error.</summary>
        public int? NumericCode { get; }

        /// <summary>
        /// Private, so instances come only from Register, which also adds them to Codes, or from
        /// UnknownErrorCode and deserialization, which do not.
        /// </summary>
        private ErrorCode(string? category, string name, string? message = null, HttpStatusCode? statusCode = null, int? numericCode = null)
        {
            Category = category;
            Name = name;
            Message = message;
            HttpStatusCode = statusCode;
            NumericCode = numericCode;
        }

        // The dictionary key is 'ExceptionClassName.ErrorName', and the value is the actual ErrorCode.
        private static readonly Dictionary<string, ErrorCode> Codes = new Dictionary<string, ErrorCode>();

        /// <summary>A default error that is encountered when the real error cannot be determined.</summary>
        public static readonly ErrorCode Unknown = Register(string.Empty, "Unknown");

        /// <summary>
        /// Returns the ErrorCode in the format 'Category.Name'
        /// </summary>
        /// <returns>A string which is the ErrorCode name fully qualified by Category.</returns>
        public override string ToString()
        {
            // This string is also the registry key, so Unknown, registered with an empty category,
            // is stored under 'Unknown'.
            if (string.IsNullOrEmpty(Category))
            {
                return Name;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Category, Name);
        }

        /// <summary>
        /// Register a new error code for a given category and name.
        /// </summary>
        /// <param name="category">The name of the category.</param>
        /// <param name="name">The name of the error within its category.</param>
        public static ErrorCode Register(string category, string name)
        {
            // Codes is declared above Unknown because static initializers run in textual order,
            // and Unknown's Register call needs the dictionary to exist already.
            var errorCode = new ErrorCode(category, name);
            // Dictionary.Add throws ArgumentException when the key is already present, so each
            // qualified name can be registered only once, whatever its message or codes.
            Codes.Add(errorCode.ToString(), errorCode);
            return errorCode;
        }

        /// <summary>
        /// Registers a new error code with a message.
        /// </summary>
        /// <param name="category">The name of the category.</param>
        /// <param name="name">The name of the error within its category.</param>
        /// <param name="message">The message for this error code.</param>
        public static ErrorCode Register(string category, string name, string message)
        {
            var errorCode = new ErrorCode(category, name, message);
            Codes.Add(errorCode.ToString(), errorCode);
            return errorCode;
        }

        /// <summary>
        /// Register a new error code for a given category, name and numeric HTTP Status Code value.
        /// </summary>
        /// <param name="category">The name of the category.</param>
        /// <param name="name">The name of the error within its category.</param>
        /// <param name="message">The message for this error.</param>
        /// <param name="numericCode">The numeric HTTP Status Code value for this error code.</param>
        public static ErrorCode Register(string category, string name, string message, int numericCode)
        {
            // Only NumericCode is set; HttpStatusCode stays null.
            var errorCode = new ErrorCode(category, name, message, numericCode: numericCode);
            Codes.Add(errorCode.ToString(), errorCode);
            return errorCode;
        }

        /// <summary>
        /// Register a new error code for a given category, name and HTTP Status Code value.
        /// </summary>
        /// <param name="category">The name of the category.</param>
        /// <param name="name">The name of the error within its category.</param>
        /// <param name="message">The message for this error.</param>
        /// <param name="statusCode">The HTTP Status Code value for this error code.</param>
        public static ErrorCode Register(string category, string name, string message, HttpStatusCode statusCode)
        {
            // NumericCode stays null here, so ErrorBuilder.From cannot be used with codes
            // registered through this overload.
            var errorCode = new ErrorCode(category, name, message, statusCode);
            Codes.Add(errorCode.ToString(), errorCode);
            return errorCode;
        }

        /// <summary>
        /// Register a new error code for a given category, name and HTTP Status Code value.
        /// </summary>
        /// <param name="category">The name of the category.</param>
        /// <param name="name">The name of the error within its category.</param>
        /// <param name="message">The message for this error.</param>
        /// <param name="statusCode">The HTTP Status Code value for this error code.</param>
        /// <param name="numericCode">The numeric HTTP Status Code value for this error code.</param>
        public static ErrorCode Register(string category, string name, string message, HttpStatusCode statusCode, int numericCode)
        {
            var errorCode = new ErrorCode(category, name, message, statusCode, numericCode);
            Codes.Add(errorCode.ToString(), errorCode);
            return errorCode;
        }

        /// <summary>
        /// Lookup an already registered ErrorCode.
        /// </summary>
        /// <param name="qualifiedName">The fully qualified name of the error code to lookup.</param>
        public static ErrorCode? Lookup(string qualifiedName)
        {
            // Returns null for an unknown name instead of throwing.
            Codes.TryGetValue(qualifiedName, out ErrorCode? errorCode);
            return errorCode;
        }

        internal static ErrorCode UnknownErrorCode(string qualifiedName)
        {
            // Splits at the first dot only: 'A.B.C' gives category 'A' and name 'B.C'. The result
            // is not registered and has no message or codes.
            var dot = qualifiedName.IndexOf('.', StringComparison.InvariantCulture);
            if (dot != -1)
            {
                return new ErrorCode(qualifiedName.Substring(0, dot), qualifiedName.Substring(dot + 1));
            }

            // The category is empty rather than null, so UnknownErrorCode("Unknown") equals
            // ErrorCode.Unknown.
            return new ErrorCode(string.Empty, qualifiedName);
        }

        /// <inheritdoc />
        protected ErrorCode(SerializationInfo info, StreamingContext context)
        {
            // Keys must match the names written in GetObjectData. Category and Message may have
            // been written as null.
            Category = info.GetString(nameof(Category))!;
            Name = info.GetString(nameof(Name))!;
            Message = info.GetString(nameof(Message))!;
            HttpStatusCode = (HttpStatusCode?)info.GetValue(nameof(HttpStatusCode), typeof(HttpStatusCode?));
            NumericCode = (int?)info.GetValue(nameof(NumericCode), typeof(int?));
        }

        /// <inheritdoc/>
        [System.Security.SecurityCritical]  // auto-generated
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // The explicit interface member checks for null and then hands off to the protected
            // virtual method, so derived classes can add their own values.
            GetObjectData(info, context);
        }

        /// <inheritdoc/>
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(Category), Category, typeof(string));
            info.AddValue(nameof(Name), Name, typeof(string));
            info.AddValue(nameof(Message), Message, typeof(string));
            info.AddValue(nameof(HttpStatusCode), HttpStatusCode, typeof(HttpStatusCode?));
            info.AddValue(nameof(NumericCode), NumericCode, typeof(int?));
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Only Category and Name are compared, matching the registry key; message and codes
            // are ignored. A null Category and an empty Category are not equal here.
            var objErrorCode = obj as ErrorCode;
            return objErrorCode != null &&
                   Category == objErrorCode.Category &&
                   Name == objErrorCode.Name;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal codes get equal hashes.
            // The multiplications rely on unchecked integer overflow.
            var hashCode = -1660003265;
            hashCode = hashCode * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(Category);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            return hashCode;
        }

        /// <summary>
        /// Performs an equality check of the two ErrorCodes.
        /// </summary>
        /// <param name="code1">The first ErrorCode.</param>
        /// <param name="code2">The second ErrorCode.</param>
        public static bool operator ==(ErrorCode code1, ErrorCode code2)
        {
            // Handles nulls: two nulls compare equal, and a single null compares unequal before
            // Equals is ever called.
            return EqualityComparer<ErrorCode>.Default.Equals(code1, code2);
        }

        /// <summary>
        /// Performs an equality check of the two ErrorCodes.
        /// </summary>
        /// <param name="code1">The first ErrorCode.</param>
        /// <param name="code2">The second ErrorCode.</param>
        public static bool operator !=(ErrorCode code1, ErrorCode code2)
        {
            return !(code1 == code2);
        }
    }
}
