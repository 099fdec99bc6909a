/*
 * Payload carrying iddispositivo together with user and pass strings.
 */
namespace VeldeZo.GenericClasses
{
    public class PostDevice
    {
        public string iddispositivo { get; set; }
        public string user { get; set; }
        public string pass { get; set; }
    }
}
