/*
 * Wraps Unity IAP behind request objects that callers create, hand in and then poll through IsDone
 * and State. Each kind of request has one current slot, filled by GetProducts, BuyProduct or
 * RestoreProducts. The matching store callback, or RestoreProduct, records the outcome and clears
 * the slot. GetProducts must succeed first, since storeController is set only in OnInitialized,
 * and buying and product lookup depend on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace tactical.storeandaccount
{
    public class StoreInterface : MonoBehaviour, IStoreListener
    {
        #region enum

        /// <summary>
        /// Progress and outcome of a request; the WAITING values mean a callback is still pending.
        /// </summary>
        public enum RequestState

        {
            REQUEST_IDLE = 0,
            GET_PRODUCTS_WAITING = 1,
            GET_PRODUCTS_SUCCESS = 2,
            GET_PRODUCTS_FAILURE = 3,
            GET_PRODUCTS_STORE_EMPTY = 4,
            BUY_PRODUCT_ALREADY_HAS_PRODUCT = 5,
            BUY_PRODUCT_WAITING = 6,
            BUY_PRODUCT_SUCCESS = 7,
            BUY_PRODUCT_FAILURE = 8,
            BUY_PRODUCT_CANCELLED = 9,
            RESTORE_PRODUCTS_WAITING = 10,
            RESTORE_PRODUCTS_SUCCESS = 11,
            RESTORE_PRODUCTS_FAILURE = 12
        };

        #endregion

        #region Enumerators

        public abstract class BaseRequest
        {
            public RequestState State;
            public bool IsDone;
        }

        public class GetProductsRequest : BaseRequest
        {
            public ProductCollection Products;
        }

        public class BuyProductRequest : BaseRequest
        {
            public Product Product;
            public string FailureReason = string.Empty;
        }

        public class RestoreProductsRequest : BaseRequest
        {
        }

        #endregion

        private GetProductsRequest currentGetProductsRequest;
        private BuyProductRequest currentBuyProductRequest;
        private RestoreProductsRequest currentRestoreProductsRequest;

        /// <summary>
        /// True while any request is still waiting for its callback.
        /// </summary>
        public bool TransactionInProgress
        {
            get
            {
                return currentGetProductsRequest != null || currentBuyProductRequest != null ||
                       currentRestoreProductsRequest != null;
            }
        }

        private IStoreController storeController;
        private IExtensionProvider storeExtensionProvider;


        public Product GetProductForId(string productId)
        {
            return storeController.products.WithID(productId);
        }

        public void GetProducts(GetProductsRequest request)
        {
            currentGetProductsRequest = request;
            request.State = RequestState.GET_PRODUCTS_WAITING;

            ConfigurationBuilder builder =
                ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Every id from StoreProductInfo is registered as consumable, with the same id used
            // for Google Play, so StoreProductInfo's Awake must have run first.
            List<string> ids = StoreProductInfo.Instance.AllProductIdsList;
            for (int i = 0; i < ids.Count; ++i)
            {
                builder.AddProduct(
                    ids[i],
                    ProductType.Consumable,
                    new IDs
                    {
                        {ids[i], "GooglePlay"}
                    });
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void BuyProduct(BuyProductRequest request)
        {
            currentBuyProductRequest = request;
            // A non-consumable product that already has a receipt is refused at once, and the
            // request finishes without contacting the store.
            if (request != null && request.Product.definition.type != ProductType.Consumable &&
                request.Product.hasReceipt)
            {
                currentBuyProductRequest.State = RequestState.BUY_PRODUCT_ALREADY_HAS_PRODUCT;
                currentBuyProductRequest.IsDone = true;
                currentBuyProductRequest = null;
                return;
            }

            currentBuyProductRequest.State = RequestState.BUY_PRODUCT_WAITING;
            storeController.InitiatePurchase(request.Product);
        }

        /// <summary>
        /// Only marks the request as waiting; it stays pending until RestoreProduct is called with
        /// the outcome.
        /// </summary>
        public void RestoreProducts(RestoreProductsRequest request)
        {
            currentRestoreProductsRequest = request;
            request.State = RequestState.RESTORE_PRODUCTS_WAITING;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extension)
        {
            storeController = controller;
            storeExtensionProvider = extension;

            currentGetProductsRequest.Products = controller.products;
            currentGetProductsRequest.State = RequestState.GET_PRODUCTS_SUCCESS;
            currentGetProductsRequest.IsDone = true;
            currentGetProductsRequest = null;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // AppNotKnown and any unlisted reason count as failure; only NoProductsAvailable is
            // reported as an empty store.
            currentGetProductsRequest.IsDone = true;
            if (error == InitializationFailureReason.AppNotKnown)
            {
                currentGetProductsRequest.State = RequestState.GET_PRODUCTS_FAILURE;
            }
            else if (error == InitializationFailureReason.NoProductsAvailable)
            {
                currentGetProductsRequest.State = RequestState.GET_PRODUCTS_STORE_EMPTY;
            }
            else
            {
                currentGetProductsRequest.State = RequestState.GET_PRODUCTS_FAILURE;
            }

            currentGetProductsRequest = null;
        }

        /// <summary>
        /// Returning Complete tells the store the purchase is finished right away. A purchase that
        /// arrives with no current buy request is only logged.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log("ProcessPurchase: " + args.purchasedProduct.metadata.localizedTitle);

            if (currentBuyProductRequest != null)
            {
                currentBuyProductRequest.State = RequestState.BUY_PRODUCT_SUCCESS;
                currentBuyProductRequest.IsDone = true;
                currentBuyProductRequest = null;
            }

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            if (failureReason == PurchaseFailureReason.UserCancelled)
            {
                currentBuyProductRequest.State = RequestState.BUY_PRODUCT_CANCELLED;
            }
            else
            {
                currentBuyProductRequest.State = RequestState.BUY_PRODUCT_FAILURE;
            }

            currentBuyProductRequest.FailureReason = failureReason.ToString();
            currentBuyProductRequest.IsDone = true;
            currentBuyProductRequest = null;
        }

        public void RestoreProduct(bool success)
        {
            currentRestoreProductsRequest.IsDone = true;
            if (success)
            {
                currentRestoreProductsRequest.State = RequestState.RESTORE_PRODUCTS_SUCCESS;
            }
            else
            {
                currentRestoreProductsRequest.State = RequestState.RESTORE_PRODUCTS_FAILURE;
            }

            currentRestoreProductsRequest = null;
        }
    }
}
