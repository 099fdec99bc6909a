/*
 * Plain payload carrying an email with its current and new password.
 */
namespace VeldeZo.GenericClasses
{
    public class ChangePasswordRequest
    {
        public string Email { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
