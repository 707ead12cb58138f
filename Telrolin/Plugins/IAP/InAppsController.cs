/*
 * Relays Unity IAP to the menus. InitializeStore registers every id in ProductIds as
 * non-consumable and starts UnityPurchasing with this object as listener. OnInitialized keeps the
 * store controller and extensions and publishes the product ids through OnProductDataRecieved.
 * Purchases and restores go through that kept controller and those extensions, so they need the
 * store initialised first. The store's answers come back through ProcessPurchase, OnPurchaseFailed
 * and the restore callback, each raised again as an event only when something is subscribed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Telrolin.Plugins.IAP
{
    /// <summary>
    /// Listens to the store and relays its answers as events. Products are non-consumable.
    /// </summary>
    public class InAppsController : SingletonController, IStoreListener
    {
        public event Action<ProductInfo[]> OnProductDataRecieved;
        public event Action<Product, bool> OnProductPurchaseComplete;
        public event Action OnProductRestoreComplete;
        public event Action OnProductRestoreFailed;
        public event Action<Product, PurchaseFailureReason> OnProductPurchaseFailed;

        public string[] ProductIds;

        public static InAppsController Instance { get; private set; }

        private IStoreController storeController;
        private IExtensionProvider storeExtensions;

        public bool StoreIsInitialized
        {
            get
            {
                // Set only in OnInitialized, so this stays false until the store has answered.
                return storeController != null;
            }
        }

        public override void PersonalAwake()
        {
            // Runs only on the surviving instance, so Instance is the one object kept across
            // scenes.
            Instance = this;
        }

        /// <summary>
        /// Initialises the store once. Later calls hand the products on again, since each menu
        /// visit subscribes anew.
        /// </summary>
        public void InitializeStore()
        {
            if (StoreIsInitialized)
            {
                SendProducts();
                return;
            }

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string productId in ProductIds)
            {
                builder.AddProduct(productId, ProductType.NonConsumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            storeExtensions = extensions;
            SendProducts();
        }

        private void SendProducts()
        {
            // Each product becomes a ProductInfo holding only its id: ProductIds { "removeads" }
            // gives one ProductInfo with Id "removeads".
            if (OnProductDataRecieved != null)
                OnProductDataRecieved(storeController.products.all.Select(p => new ProductInfo { Id = p.definition.id }).ToArray());
        }

        public void PurchaseProduct(string productId)
        {
            // Uses the controller from OnInitialized; the result comes back later through
            // ProcessPurchase or OnPurchaseFailed.
            storeController.InitiatePurchase(productId);
        }

        public void RestoreProducts()
        {
            // Restore goes through the Apple store extension, and its bool result picks which of
            // the two restore events is raised.
            storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(RestoreCallback);
        }

        private void RestoreCallback(bool success)
        {
            if (success)
            {
                if (OnProductRestoreComplete != null)
                    OnProductRestoreComplete();
            }
            else
            {
                if (OnProductRestoreFailed != null)
                    OnProductRestoreFailed();
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // The flag is always true here; failures arrive through OnPurchaseFailed instead.
            if (OnProductPurchaseComplete != null)
                OnProductPurchaseComplete(e.purchasedProduct, true);
            // Complete tells the store the purchase is finished, so it is not handed back again as
            // pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
            if (OnProductPurchaseFailed != null)
                OnProductPurchaseFailed(product, reason);
        }
    }
}
