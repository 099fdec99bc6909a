/*
 * Flat record of a Facebook profile plus a phone number, where picture, cover and age range are
 * single values rather than the nested objects of FacebookResponse.
 */
using SQLite;

namespace VeldeZo.GenericClasses
{
    public class FacebookUser
    {
        /// <summary>
        /// Unlike the other SQLite records here, no property carries a PrimaryKey attribute.
        /// </summary>
        public int id_FacebookUser { get; set; }
        public string Name { get; set; }
        public string Picture { get; set; }
        public string Cover { get; set; }
        public int AgeRange { get; set; }
        public string Gender { get; set; }
        public bool IsVerified { get; set; }
        public string Locale { get; set; }
        public string Link { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Id { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }

        public override string ToString()
        {
            return "Facebookuser";
        }
    }
}
