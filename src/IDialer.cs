using System.Threading.Tasks;

namespace VeldeZo
{
    /// <summary>
    /// The phone's dialer, given by each platform through DependencyService.
    /// </summary>
    public interface IDialer
    {
        Task<bool> DialAsync(string number);
        string GetPhoneNumber();
    }
}
