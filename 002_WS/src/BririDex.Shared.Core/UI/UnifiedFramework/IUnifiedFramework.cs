using System.Threading.Tasks;

namespace BririDex.Shared.Core.UI.UnifiedFramework
{
    // A screen of the unified framework (the platform parts of its life cycle stay with the platform class)
    public interface IUnifiedFrameworkScreen
    {
        Task UfPopulateScreen();

        Task UfRefreshScreen();
    }

    // A form (part of a screen) of the unified framework
    public interface IUnifiedFrameworkForm
    {
        Task UfPopulateForm();

        Task UfRefreshForm();
    }
}
