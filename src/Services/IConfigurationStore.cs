/*
 * Keeps the app's configuration on the device between starts.
 */
using System.Threading.Tasks;
using TortaTor.Models;

namespace TortaTor.Services
{
    public interface IConfigurationStore
    {
        Task<HeadlessConfiguration> LoadAsync();
        Task SaveAsync(HeadlessConfiguration configuration);
    }
}
