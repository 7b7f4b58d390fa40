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

            if (value is string item_1) return request.AddParameterIfNotNull(name, item_1);

            if (value is DateTime item_2) return request.AddParameterIfNotNull(name, item_2);

            if (value is DateTimeOffset item_3) return request.AddParameterIfNotNull(name, item_3);

            if (value is Gender item_4) return request.AddParameterIfNotNull(name, item_4);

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

            if (value == Gender.None) return request;

            return request.AddParameter(name, ((int)value).ToString());
        }
    }
}
