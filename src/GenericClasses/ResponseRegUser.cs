/*
 * Reply shape with a status flag, a message and a tkn string.
 */
namespace VeldeZo.GenericClasses
{
    public class ResponseRegUser
    {
        public bool status { get; set; }
        public string message { get; set; }
        public string tkn { get; set; }
    }
}
