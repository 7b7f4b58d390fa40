namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.ObjectModel;
    using Newtonsoft.Json;
    using Clients.SailPlay.Base;
    using Clients.SailPlay.Models;


    public class UserTagsResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("events")]
        public ReadOnlyCollection<UserTag> Events { get; set; }
    }
}
