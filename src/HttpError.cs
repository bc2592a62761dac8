using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.SystemLink.ServiceBase
{
    /// <summary>
    /// The Skyline standard error response.
    /// </summary>
    public class HttpError
    {
        /// <summary>
        /// Constructor for an Error object
        /// </summary>
        /// <param name="name">A globally unique identifier for the error, shared between the HTTP response and REPL when applicable.</param>
        /// <param name="code">Identifier for the error, unique to individual services.</param>
        /// <param name="message">The description of the error in the language associated with the current context.</param>
        /// <param name="resourceType">Optional. Indicates the type of the resource related to this error if not clear from context</param>
        /// <param name="resourceId">Optional. Resource id of the resource related to the request that caused this error
        /// associated with the current context.</param>
        /// <param name="args">Optional. List of string data inserted into the localized message. Can be any data that helps the user know which
        /// resource the error occurred on, e.g. type of a mis-typed property, name of an unknown service, etc.</param>
        public HttpError(
            string name,
            int code,
            string message,
            IEnumerable<string> args,
            string resourceType = null,
            string resourceId = null,
            IEnumerable<HttpError> innerErrors = null
            )
        {
            // An empty name is rejected as well as null. Both throw ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }
            // Message is required too. This includes errors built by the JSON converter, which
            // surfaces a missing message as this exception.
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException(nameof(message));
            }

            Name = name;
            Code = code;
            Message = message;
            ResourceType = resourceType;
            ResourceId = resourceId;
            // The copy keeps later changes to the caller's collection out of this error. Null
            // becomes an empty sequence, so Equals, GetHashCode and the serializer can enumerate
            // without null checks.
            Args = args?.ToList() ?? Enumerable.Empty<string>();
            // Same copy-and-default rule for inner errors.
            InnerErrors = innerErrors?.ToList() ?? Enumerable.Empty<HttpError>();
        }

        /// <summary>
        /// A globally unique identifier for the error, shared between the HTTP response and REPL when applicable.
        /// </summary>
        /// <example>skyline.tag.ValueOutOfRange</example>
        /// <example>core.filesystem.directory.DirectoryNotEmpty</example>
        // NOTE: not marking this with a JsonPropertyName since config has snake casing, which will happen via serialization options
        public string Name { get; }

        /// <summary>
        /// Identifier for the error, unique to individual services.
        /// 
        /// Codes should be stable from one deployment of a service to the next deployment of the same service (unless a code is
        /// intentionally changed between releases), but should NOT be considered stable from one service to the next, e.g. the
        /// skyline.tags.NotFound (which currently has a code of 25296) is independent of core.registry.TagNotFound (currently 52316).
        /// </summary>
        /// <example>25296</example>
        /// <example>40405</example>
        public int Code { get; }

        /// <summary>
        /// The description of the error in the language associated with the current context.
        /// </summary>
        /// <example>Invalid operation: new value for property Path is not a valid path</example>
        public string Message { get; }

        /// <summary>
        /// Indicates the type of the resource related to this error if not clear from context
        /// </summary>
        /// <example>WebServerUser</example>
        // NOTE: not marking this with a JsonPropertyName since config has snake casing, which will happen via serialization options
        public string ResourceType { get; }

        /// <summary>
        /// Resource id of the resource related to the request that caused this error
        /// associated with the current context.
        /// </summary>
        // NOTE: not marking this with a JsonPropertyName since config has snake casing, which will happen via serialization options
        public string ResourceId { get; }

        /// <summary>
        /// List of string data inserted into the localized message. Can be any data that helps the user know which
        /// resource the error occurred on, e.g. type of a mis-typed property, name of an unknown service, etc.
        /// </summary>
        public IEnumerable<string> Args { get; }

        /// <summary>
        /// List of inner errors that provide more detail.
        /// </summary>
        public IEnumerable<HttpError> InnerErrors { get; }

        /// <summary>
        /// Value equality over every field. Args and InnerErrors must match in order, and inner
        /// errors are compared recursively through this same method.
        /// </summary>
        public override bool Equals(object obj)
        {
            var error = obj as HttpError;
            return error != null &&
                   Name == error.Name &&
                   Code == error.Code &&
                   Message == error.Message &&
                   ResourceType == error.ResourceType &&
                   ResourceId == error.ResourceId &&
                   Args.SequenceEqual(error.Args) &&
                   InnerErrors.SequenceEqual(error.InnerErrors);
        }

        // NOTE: Should not share objects identities outside
        // of this process, but should be fine for high-levelish logic in currently
        // only-in-process code.
        public override int GetHashCode()
        {
            // Multiply-add hash combining. This relies on unchecked arithmetic, the C# default, so
            // overflow wraps instead of throwing.
            var hashCode = -2106564822;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + Code.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Message);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ResourceType);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ResourceId);
            // Order of args changes the hash, which matches the ordered SequenceEqual in Equals.
            foreach (var arg in Args)
            {
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(arg);
            }
            foreach (var innerError in InnerErrors)
            {
                // Recurses into each inner error, so cost grows with the whole error tree.
                hashCode = hashCode * -1521134295 + EqualityComparer<HttpError>.Default.GetHashCode(innerError);
            }
            return hashCode;
        }
    }
}
