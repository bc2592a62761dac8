#nullable enable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.SystemLink.ServiceBase.ErrorHandling
{
    /// <summary>Helper to build HttpErrors, which are immutable.</summary>
    public class ErrorBuilder
    {
        /// <summary>
        /// State for the next Build call; every With method changes it in place and returns this,
        /// so one builder instance can produce several errors.
        /// </summary>
        string _name;
        int _code;
        string _message;
        IEnumerable<string> _args;
        string? _resourceType;
        string? _resourceId;
        IEnumerable<HttpError> _innerErrors;

        /// <summary>
        /// Creates a new instance of the HttpError.
        /// </summary>
        /// <param name="name">The name of the HttpError. This should be fully qualified.</param>
        /// <param name="code">The numeric error code of the HttpError.</param>
        /// <param name="message">The message of the HttpError. This message string should be able
        /// to be formatting using Args. So for example you might do 'var error = new HttpError('Foo.Bar', 123, 'Something went wrong with {0}., "SomeArg");</param>
        public ErrorBuilder(string name, int code, string message)
            : this(name, code, message, Enumerable.Empty<string>())
        {
        }

        /// <summary>
        /// Creates a new instance of the HttpError.
        /// </summary>
        /// <param name="name">The name of the HttpError. This should be fully qualified.</param>
        /// <param name="code">The numeric error code of the HttpError.</param>
        /// <param name="message">The message of the HttpError. This message string should be able
        /// to be formatting using Args. So for example you might do 'var error = new HttpError('Foo.Bar', 123, 'Something went wrong with {0}., "SomeArg");
        /// </param>
        /// <param name="args">Any arguments that should be used to format the message with.</param>
        public ErrorBuilder(string name, int code, string message, IEnumerable<string> args)
            : this(name, code, message, args, null, null, Enumerable.Empty<HttpError>())
        {
        }

        /// <summary>
        /// Creates a new instance of the HttpError.
        /// </summary>
        /// <param name="name">The name of the HttpError. This should be fully qualified.</param>
        /// <param name="code">The numeric error code of the HttpError.</param>
        /// <param name="message">The message of the HttpError. This message string should be able
        /// to be formatting using Args. So for example you might do 'var error = new HttpError('Foo.Bar', 123, 'Something went wrong with {0}., "SomeArg");
        /// </param>
        /// <param name="args">Any arguments that should be used to format the message with.</param>
        /// <param name="resourceType">If your error is with respect to a specific resource, like a file of named entity, you can
        /// provide the type of the resource (like 'File').</param>
        /// <param name="resourceId">If your error is with respect to a specific resource, like a file of named entity, you can
        /// provide the identifier of the resource (like 'D:\foo.txt')</param>
        /// <param name="innerErrors">If this error is actually composed of other errors, you can provide them here.</param>
        public ErrorBuilder(string name, int code, string message, IEnumerable<string>? args, string? resourceType, string? resourceId, IEnumerable<HttpError> innerErrors)
        {
            // Empty names are rejected as well as null ones, and both are reported as
            // ArgumentNullException; WithName repeats the same check.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException(nameof(message));
            }

            _name = name;
            _code = code;
            _message = message;
            _resourceType = resourceType;
            _resourceId = resourceId;

            // ToList copies the caller's sequence, so later changes to it do not reach the
            // builder. Null args become an empty sequence, which Build treats as no formatting.
            _args = args?.ToList() ?? Enumerable.Empty<string>();
            // Null inner errors also become an empty list, so this constructor never leaves the
            // field null.
            _innerErrors = innerErrors?.ToList() ?? new List<HttpError>();
        }

        /// <summary>
        /// Creates an instance of the builder from an existing HttpError object.
        /// </summary>
        /// <param name="error">The HttpError object from which to copy all property values.</param>
        /// <returns>A newly constructed ErrorBuilder object that contains all the property values from the given HttpError.</returns>
        public static ErrorBuilder From(HttpError error)
        {
            // All seven properties are carried over, including Args and InnerErrors, which the
            // constructor copies into new lists.
            return new ErrorBuilder(error.Name, error.Code, error.Message, error.Args, error.ResourceType, error.ResourceId, error.InnerErrors);
        }

        /// <summary>
        /// Creates an instance of the builder from an existing HttpError object.
        /// </summary>
        /// <param name="errorCode">The ErrorCode object from which to populate the child Name and Code values of the builder.</param>
        /// <returns>A newly constructed ErrorBuilder object that contains minimum data about the given ErrorCode.</returns>
        public static ErrorBuilder From(ErrorCode errorCode)
        {
            // The ErrorCode must have been registered with both a message and a numeric code. A
            // missing NumericCode makes Value throw InvalidOperationException, and a null Message
            // fails the constructor's check.
            return new ErrorBuilder(GetFullyQualifiedErrorName(errorCode), errorCode.NumericCode!.Value, errorCode.Message!);
        }

        /// <summary>
        /// Matches ErrorCode.ToString: category 'Foo' and name 'Bar' give 'Foo.Bar', and a null or
        /// empty category gives just 'Bar'.
        /// </summary>
        static string GetFullyQualifiedErrorName(ErrorCode errorCode)
        {
            if (string.IsNullOrEmpty(errorCode.Category))
            {
                return errorCode.Name;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", errorCode.Category, errorCode.Name);
        }

        /// <summary>Utility method to create an HttpError 'Skyline.OneOrMoreErrorsOccurred', which should be used when more than one thing goes wrong.</summary>
        /// <param name="innerErrors">The inner errors which caused this error.</param>
        public static ErrorBuilder OneOrMoreErrorsOccurred(IEnumerable<HttpError>? innerErrors)
        {
            // Unlike the constructor, WithInnerError stores the given sequence as it is, without
            // copying it.
            return ErrorBuilder.From(SkylineErrorCodes.OneOrMoreErrorsOccurred)
                .WithInnerError(innerErrors!);
        }

        /// <summary>Set the Name of the error.</summary>
        public ErrorBuilder WithName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            _name = name;
            return this;
        }

        /// <summary>Sets the numeric code of the error.</summary>
        public ErrorBuilder WithCode(int code)
        {
            _code = code;
            return this;
        }

        /// <summary>Sets the message of the error.</summary>
        public ErrorBuilder WithMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException(nameof(message));
            }

            _message = message;
            return this;
        }

        /// <summary>Sets the args for this error.</summary>
        public ErrorBuilder WithArgs(string arg)
        {
            return WithArgs(new List<string> { arg });
        }

        /// <summary>Sets the args for this error.</summary>
        public ErrorBuilder WithArgs(IEnumerable<string> args)
        {
            // Copied into a new list; a null sequence makes ToList throw ArgumentNullException.
            _args = args.ToList();
            return this;
        }

        /// <summary>Sets the args for this error.</summary>
        public ErrorBuilder WithArgs(params string[] args)
        {
            return WithArgs(args.ToList());
        }

        /// <summary>Sets the resource type.</summary>
        public ErrorBuilder WithResourceType(string resourceType)
        {
            _resourceType = resourceType;
            return this;
        }

        /// <summary>Sets the resource id.</summary>
        public ErrorBuilder WithResourceId(string resourceId)
        {
            _resourceId = resourceId;
            return this;
        }

        /// <summary>Sets the inner errors for this error.</summary>
        public ErrorBuilder WithInnerError(IEnumerable<HttpError> innerErrors)
        {
            // Stores the reference, so later changes to the caller's collection show up in errors
            // built afterwards.
            _innerErrors = innerErrors;
            return this;
        }

        /// <summary>Sets the inner error for this error.</summary>
        public ErrorBuilder WithInnerError(HttpError innerError)
        {
            // Replaces any inner errors set earlier rather than adding to them.
            return WithInnerError(new[] { innerError });
        }

        /// <summary>Builds the HttpError object.</summary>
        /// <returns>The HTTP Error object.</returns>
        /// <remarks>
        /// Pay attention to this method; if  Args is set, the args are used to format the message. The builder keeps the unformatted
        /// message, so building again gives the same message.
        /// </remarks>
        public HttpError Build()
        {
            var message = _message;
            // Formatting only runs when args are present, so a message with literal braces and no
            // args comes back unchanged.
            if (_args.Any())
            {
                // Uses the current culture. A placeholder index beyond the args, such as '{1}'
                // with one arg, makes string.Format throw FormatException.
                message = string.Format(_message, _args.ToArray());
            }

            // The built error gets the builder's own args and inner-error collections, not copies
            // of them.
            return new HttpError(_name, _code, message, _args, _resourceType, _resourceId, _innerErrors);
        }
    }
}
