/*
 * Android version of the external-service interface. More apps opens the Appboy news feed, basic
 * initialization does nothing, and additional initialization logs the cross-promo custom event.
 */
using UnityEngine;
using Appboy;

namespace Telrolin.Plugins.ExternalServices
{
    public class AndroidExternalServiceController : IExternalService
    {
        private AndroidJavaObject bridge;

        public void OpenMoreApps()
        {
            AppboyBinding.OpenNewsFeed();
        }

        public void InitializeBasicSDKs()
        {
        }

        public void InitializeAdditionalSDKs()
        {
            AppboyBinding.LogCustomEvent("ShowCrossPromo");
        }
    }
}
