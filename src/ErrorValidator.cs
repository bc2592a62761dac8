/*
 * Turns FluentValidation failures into one HttpError: only the first failure counts, its
 * CustomState supplies the error, and its property path, camel-cased segment by segment, becomes
 * the error's argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using NationalInstruments.SystemLink.ServiceBase.ErrorHandling;
using FluentValidation.Results;

namespace NationalInstruments.SystemLink.ServiceBase
{
    /// <summary>
    /// Converts validation failures into a Skyline standard error.
    /// </summary>
    internal static class ErrorValidator
    {
        public static HttpError GetError(IEnumerable<ValidationFailure> errors)
        {
            var firstError = errors.FirstOrDefault();
            // With no failures at all, the result is the malformed-request-body error, the same
            // one BaseController.Validate returns for a null request.
            if (firstError == null)
            {
                return ErrorBuilder.From(WebServicesErrorCodes.MalformedJsonRequestBody).Build();
            }

            var skylineError = GetSkylineError(firstError);
            var fieldName = GetFieldName(firstError);
            if (string.IsNullOrEmpty(fieldName))
            {
                return skylineError;
            }
            return ErrorBuilder.From(skylineError).WithArgs(fieldName).Build();
        }

        private static HttpError GetSkylineError(ValidationFailure error)
        {
            // A validator rule must attach an HttpError as its custom state; any other state gives
            // null here.
            return error.CustomState as HttpError;
        }

        private static string GetFieldName(ValidationFailure error)
        {
            if (string.IsNullOrEmpty(error.PropertyName))
            {
                return string.Empty;
            }
            // For example, "Address.StreetName" splits into "Address" and "StreetName", becomes
            // "address" and "streetName", and rejoins as "address.streetName".
            return JoinFieldNames(SplitFieldNames(error.PropertyName).Select(ToCamelCase));
        }

        private static IEnumerable<string> SplitFieldNames(string fieldNamePath)
        {
            return fieldNamePath.Split('.');
        }

        private static string JoinFieldNames(IEnumerable<string> fieldNames)
        {
            return string.Join(".", fieldNames);
        }

        private static string ToCamelCase(string fieldName)
        {
            char[] array = fieldName.ToCharArray();
            // Only the first character is lowered, so "URLPath" becomes "uRLPath".
            array[0] = char.ToLowerInvariant(array[0]);
            return new string(array);
        }
    }
}
