namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.ObjectModel;

    using Newtonsoft.Json;

    using Clients.SailPlay.Base;
    using Clients.SailPlay.Models;

    public class PromocodesResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("promocodes")]
        public ReadOnlyCollection<Promocode> Promocodes { get; set; }
    }
}
