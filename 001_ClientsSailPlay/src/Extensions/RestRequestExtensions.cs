using Clients.SailPlay.Enums;
using Clients.SailPlay.Params;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;

namespace Clients.SailPlay.Extensions
{
    public static class RestRequestExtensions
    {
        /// <summary>
        /// Only the date is sent. The time of day and any offset are dropped.
        /// </summary>
        private const string DateStringFormat = "yyyy-MM-dd";

        /// <summary>
        /// Если значение не нулл, тогда добавляем в запрос параметр
        /// </summary>
        /// <param name="request"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, string value)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Only null is skipped. An empty string is still added.
            if (value == null) return request;

            return request.AddParameter(name, value);
        }

        /// <summary>
        /// Если значение не нулл, тогда добавляем в запрос параметр
        /// </summary>
        /// <param name="request"></param>
        /// <param name="valuePair"></param>
        /// <returns></returns>
        public static RestRequest AddParameterIfNotNull<TKey>(this RestRequest request, KeyValuePair<TKey, object> valuePair) where TKey : Enum
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            return request.AddParameterIfNotNull(valuePair.Key.GetParamName(), valuePair.Value);
        }

        /// <summary>
        /// Если значение не нулл, тогда добавляем в запрос параметр
        /// </summary>
        /// <param name="request"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, object value)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            if (value == null) return request;

            // The order matters. Strings go first so they are not JSON-quoted. A boxed DateTime?
            // or Gender? that has a value arrives as the plain type and matches here.
            if (value is string text) return request.AddParameterIfNotNull(name, text);

            if (value is DateTime date) return request.AddParameterIfNotNull(name, date);

            if (value is DateTimeOffset dateOffset) return request.AddParameterIfNotNull(name, dateOffset);

            if (value is Gender gender) return request.AddParameterIfNotNull(name, gender);

            // All other values are sent as JSON text with default settings. For example, 5 gives
            // "5", true gives "true", a list gives "[1,2]", and another enum gives its number.
            return request.AddParameterIfNotNull(name, JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// Если значение не нулл, тогда добавляем в запрос параметр
        /// </summary>
        /// <param name="request"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, DateTime value)
        {
            // A value type is never null, so this overload always adds the parameter.
            if (request == null) throw new ArgumentNullException(nameof(request));

            return request.AddParameter(name, value.ToString(DateStringFormat));
        }

        /// <summary>
        /// Если значение не нулл, тогда добавляем в запрос параметр
        /// </summary>
        /// <param name="request"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, DateTimeOffset value)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The date is the offset's own local date with no UTC conversion, so the same instant
            // can yield different dates.
            return request.AddParameter(name, value.ToString(DateStringFormat));
        }

        /// <summary>
        /// Если значение не нулл, тогда добавляем в запрос параметр
        /// </summary>
        /// <param name="request"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static RestRequest AddParameterIfNotNull(this RestRequest request, string name, Gender value)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // None means unset and is left out. Other values are sent as their numeric value.
            if (value == Gender.None) return request;

            return request.AddParameter(name, ((int)value).ToString());
        }
    }
}
