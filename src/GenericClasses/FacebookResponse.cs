/*
 * Newtonsoft.Json models for a Facebook user profile, with FacebookResponse as the root. Its
 * picture, cover, age_range and devices keys deserialize into the small nested classes defined
 * here. Each JsonProperty ties a snake_case JSON key to a PascalCase property, so a property can
 * be renamed freely, but changing an attribute string breaks the mapping. UserRequest is a
 * separate one-field payload that carries only an email.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VeldeZo.GenericClasses
{
    public class DataFacebook
    {
        [JsonProperty("is_silhouette")]
        public bool IsSilhouette { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
    }

    /// <summary>
    /// The picture URL sits two levels down, under picture.data.url.
    /// </summary>
    public class Picture
    {
        [JsonProperty("data")]
        public DataFacebook Data { get; set; }
    }

    public class Cover
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("offset_y")]
        public int OffsetY { get; set; }
        [JsonProperty("source")]
        public string Source { get; set; }
    }

    public class AgeRange
    {
        /// <summary>
        /// Only the minimum bound is read; any other age_range key is ignored under Newtonsoft's
        /// default handling of unknown members.
        /// </summary>
        [JsonProperty("min")]
        public int Min { get; set; }
    }

    public class oDevice
    {
        [JsonProperty("hardware")]
        public string Hardware { get; set; }
        [JsonProperty("os")]
        public string Os { get; set; }
    }

    public class FacebookResponse
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("picture")]
        public Picture Picture { get; set; }
        [JsonProperty("cover")]
        public Cover Cover { get; set; }
        [JsonProperty("age_range")]
        public AgeRange AgeRange { get; set; }
        [JsonProperty("devices")]
        public List<oDevice> Devices { get; set; }
        [JsonProperty("gender")]
        public string Gender { get; set; }
        [JsonProperty("is_verified")]
        public bool IsVerified { get; set; }
        [JsonProperty("locale")]
        public string Locale { get; set; }
        [JsonProperty("link")]
        public string Link { get; set; }
        [JsonProperty("first_name")]
        public string FirstName { get; set; }
        [JsonProperty("last_name")]
        public string LastName { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
    }

    public class UserRequest
    {
        public string Email { get; set; }
    }

}
