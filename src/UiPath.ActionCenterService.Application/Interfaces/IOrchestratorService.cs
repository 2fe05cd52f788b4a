using System.Threading.Tasks;

namespace UiPath.ActionCenterService.Application.Interfaces
{
    /// <summary>
    /// Service for Orchestrator API calls
    /// </summary>
    public interface IOrchestratorService
    {
        /// <summary>
        /// Asynchronous; callers await the returned task to get the installation id.
        /// </summary>
        Task<string> FetchInstallationIdAsync();
    }
}
