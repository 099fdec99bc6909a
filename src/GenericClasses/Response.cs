/*
 * Generic result wrapper holding a success flag, a message and an untyped payload.
 */
namespace VeldeZo.GenericClasses
{
    public class Response
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }
}
