/*
 * A response whose promocodes field deserializes into a read-only list of Promocode items; the
 * list is null if the field is absent.
 */
namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.ObjectModel;

    using Newtonsoft.Json;

    using global::Clients.SailPlay.Base;
    using global::Clients.SailPlay.Models;

    public class PromocodesResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("promocodes")]
        public ReadOnlyCollection<Promocode> Promocodes { get; set; }
    }
}
