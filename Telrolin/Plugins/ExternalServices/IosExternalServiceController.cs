/*
 * iOS version of the external-service interface. More apps calls a native function, and the
 * cross-promo event is logged during basic initialization rather than additional initialization.
 */
using System.Runtime.InteropServices;
using Appboy;

namespace Telrolin.Plugins.ExternalServices
{
    public class IosExternalServiceController : IExternalService
    {
        /// <summary>
        /// "__Internal" binds to a symbol statically linked into the iOS build. That native
        /// function must exist there, or the call fails at runtime.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _OpenMoreApps();

        public void OpenMoreApps()
        {
            _OpenMoreApps();
        }

        public void InitializeBasicSDKs()
        {
            AppboyBinding.LogCustomEvent("ShowCrossPromo");
        }

        public void InitializeAdditionalSDKs()
        {
        }
    }
}
