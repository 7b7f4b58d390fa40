/*
 * A response carrying a single string, the SMS code from the field sms_code.
 */
namespace Clients.SailPlay.ResponceContent
{
    using Newtonsoft.Json;

    using global::Clients.SailPlay.Base;


    public class SmsCodeResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("sms_code")]
        public string SmsCode { get; set; }
    }
}
