/*
 * Declares a contract of three parameterless, void operations that implementing classes must
 * provide.
 */
namespace Telrolin.Plugins.ExternalServices
{
    public interface IExternalService
    {
        void OpenMoreApps();
        void InitializeBasicSDKs();
        void InitializeAdditionalSDKs();
    }
}
