/*
 * Keeps a single Purchaser across scene loads: the first copy registers the non-consumable no-ads
 * product with the store, and any later copy destroys itself. The store hands over its controller
 * in OnInitialized; until that happens, IsProductPurchased answers false and BuyNoAds does
 * nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Persistent singleton for the no-ads purchase; the store is asked whether it holds a receipt.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance;

    public const string productNoAds = "noads";

    IStoreController storeController;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);

            UnityPurchasing.Initialize(this, ConfigurationBuilder.Instance().AddProduct(productNoAds, ProductType.NonConsumable));
        }
    }

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
    }

    public bool IsProductPurchased()
    {
        return storeController != null && storeController.products.WithID(productNoAds).hasReceipt;
    }

    public void BuyNoAds()
    {
        if (storeController != null)
        {
            storeController.InitiatePurchase(productNoAds);
        }
    }
}
