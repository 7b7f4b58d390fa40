/*
 * A response whose events field deserializes into a read-only list of UserTag items for the user.
 */
namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.ObjectModel;
    using Newtonsoft.Json;
    using global::Clients.SailPlay.Base;
    using global::Clients.SailPlay.Models;


    public class UserTagsResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("events")]
        public ReadOnlyCollection<UserTag> Events { get; set; }
    }
}
