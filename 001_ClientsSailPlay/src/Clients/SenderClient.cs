/*
 * Asks the remote service to send an SMS code to a phone number, as a single GET call with a
 * ten-second timeout. The text parameter is always the fixed SmsText value, and the phone is
 * passed through as given. Authentication parameters are attached by the authenticator the base
 * class installs. Exceptions are logged and returned inside a RestResponse rather than rethrown.
 */
using System;
using Clients.SailPlay.Base;
using Clients.SailPlay.Extensions;
using Clients.SailPlay.Interfaces;
using Clients.SailPlay.Models;
using Clients.SailPlay.ResponceContent;
using RestSharp;
using Serilog;

namespace Clients.SailPlay.Clients
{
    /// <summary>
    /// Клиент для работы с отправками.
    /// </summary>
    public class SenderClient : BaseSailPlayClient, ISenderClient
    {
        /// <summary>
        /// url для отправки SMS с кодом
        /// </summary>
        private const string UriPathForSendSmsCode = "api/v2/sender/messages/send/sms-code";

        private const string NameParamText = "text";

        private const string NameParamPhone = "phone";

        /// <summary>
        /// Sent unchanged as the text parameter on every call; callers cannot supply their own
        /// message.
        /// </summary>
        private const string SmsText = "$[sms_code]";

        /// <inheritdoc />
        public SenderClient(SailPlayConfig config)
            : base(config)
        {
        }

        /// <summary>
        /// Отправить SMS с кодом.
        /// </summary>
        /// <param name="phone">Номер телефона.</param>
        /// <returns>Модель данных о регистрации телефона.</returns>
        public RestResponse<SmsCodeResponceContent> SendSmsCode(string phone)
        {
            try
            {
                var request = new RestRequest
                              {
                                  Resource = UriPathForSendSmsCode,
                                  Method = Method.Get,
                                  Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds
                              }
                              .AddParameterIfNotNull(NameParamText, SmsText)
                              .AddParameterIfNotNull(NameParamPhone, phone);

                // Uses plain Execute rather than CachedExecute or SafeExecute.
                return RestClient.Execute<SmsCodeResponceContent>(request, Log.Logger);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while sending SMS: {ErrorMessage}", e.Message);
                return new RestResponse<SmsCodeResponceContent>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }
    }
}
