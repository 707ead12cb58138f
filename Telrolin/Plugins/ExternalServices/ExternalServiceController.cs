using System.Collections;
using UnityEngine;

namespace Telrolin.Plugins.ExternalServices
{
    public class ExternalServiceController : SingletonController, IExternalService
    {
        public static ExternalServiceController Instance { get; private set; }

        private IExternalService externalService;

        public override void PersonalAwake()
        {
#if UNITY_ANDROID || UNITY_AMAZON
            externalService = new AndroidExternalServiceController();
#elif UNITY_IOS
            externalService = new IosExternalServiceController();
#endif
            Instance = this;
        }

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(2f);
            InitializeBasicSDKs();
            InitializeAdditionalSDKs();
        }

        public void OpenMoreApps()
        {
            externalService.OpenMoreApps();
        }

        public void InitializeBasicSDKs()
        {
            externalService.InitializeBasicSDKs();
        }

        public void InitializeAdditionalSDKs()
        {
            externalService.InitializeAdditionalSDKs();
        }
    }
}
