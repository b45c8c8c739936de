using System.Threading.Tasks;

namespace BRINOLIA.Services
{
    /// <summary>
    /// Registers the device for push notifications; the phone's platform code hands it in through
    /// ServiceContainer.
    /// </summary>
    public interface INotificationRegistrationService
    {
        Task RegisterDeviceAsync();
    }
}
