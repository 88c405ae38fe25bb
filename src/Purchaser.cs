/*
 * Registers the game's in-app products with Unity IAP, starts purchases, and turns completed
 * purchases into unlocked skins and the ad-removal flag on GameManager. InitializePurchasing
 * builds the catalogue and hands this object to UnityPurchasing.Initialize. The library then calls
 * OnInitialized, which stores the controller and extension provider in static fields that every
 * other method checks before it touches the store. Buy calls resolve a product id, through
 * GetProductID for skins, and pass it to BuyProductID. The store's answer comes back later through
 * ProcessPurchase, which writes to GameManager's collection arrays, or through OnPurchaseFailed,
 * which shows an error notice.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


/// <summary>
/// Implements IStoreListener, so Unity IAP calls OnInitialized, OnInitializeFailed, ProcessPurchase
/// and OnPurchaseFailed on this instance, the one passed to UnityPurchasing.Initialize.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// The controller and extension provider are static, so they are shared by every Purchaser
    /// instance and survive scene reloads. A second Purchaser's Start sees them set and skips
    /// initialization. Both are null until OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// This id and kProductIDSubscription are never passed to builder.AddProduct, so the
    /// controller's products.WithID returns no entry for them. ProcessPurchase matches them only to
    /// do nothing.
    /// </summary>
    private static string kProductIDConsumable =  "consumable";  
    /// <summary>
    /// A store receipt on this product, or on the starter pack, is what CheckNoAd treats as owning
    /// ad removal.
    /// </summary>
    private static string kProductID_no_ad =  "SpinTree.RemoveAds";
    /// <summary>
    /// Buying the starter pack grants ad removal and a fixed set of skins through BuyPackage.
    /// </summary>
    private static string kProductID_starterPack =  "SpinTree.StarterPack";
    /// <summary>
    /// Each skin id from here on maps to one slot in GameManager.trunkCollect or budCollect. The
    /// same index must appear in both GetProductID and ProcessPurchase, or prices and unlocks end
    /// up on the wrong skin.
    /// </summary>
    private static string kProductID_Spring =  "SpinTree.Spring";
    private static string kProductID_Summer =  "SpinTree.Summer";
    private static string kProductID_Fall =  "SpinTree.Fall";
    private static string kProductID_Winter =  "SpinTree.Winter";
    private static string kProductID_Butterfly =  "SpinTree.Butterfly";
    private static string kProductID_DimCircle =  "SpinTree.DimCircle";
    private static string kProductID_Gem =  "SpinTree.Gem";
    private static string kProductID_Gingko =  "SpinTree.Gingko";
    private static string kProductID_Icon =  "SpinTree.Icon";
    private static string kProductID_Money =  "SpinTree.Money";
    private static string kProductID_Real =  "SpinTree.Real";
    private static string kProductID_ChristmasTree =  "SpinTree.ChristmasTree";
    private static string kProductID_Spikey =  "SpinTree.Spikey";
    private static string kProductID_Light =  "SpinTree.Light";
    /// <summary>
    /// These ids are already lowercase, so the ToLower call in InitializePurchasing gives Google
    /// Play and the App Store the same id.
    /// </summary>
    private static string kProductID_GoldXmas =  "spintree.goldxmas";
    private static string kProductID_CandyCane =  "spintree.candycane";
    private static string kProductID_Mayflower =  "spintree.mayflower";
    private static string kProductID_Heart =  "spintree.heart";
    private static string kProductID_Fireworks =  "spintree.fireworks";
    private static string kProductID_Azalea =  "SpinTree.Azalea";
    private static string kProductID_RedRose =  "SpinTree.RedRose";
    private static string kProductID_Sunflower =  "SpinTree.Sunflower";
    private static string kProductID_Camellia =  "SpinTree.Camellia";
    private static string kProductID_TreeTopper =  "SpinTree.TreeTopper";
    private static string kProductID_BlueRose =  "spintree.bluerose";
    private static string kProductID_YellowRose =  "spintree.yellowrose";
    private static string kProductID_PurpleFlower =  "spintree.purpleflower";
    private static string kProductID_OrangeFlower =  "spintree.orangeflower";
    private static string kProductID_MorningGlory =  "spintree.morningglory";
    private static string kProductID_YellowFlower =  "spintree.yellowflower";
    private static string kProductID_RedViolet =  "spintree.redviolet";
    private static string kProductID_BlueGrass =  "spintree.bluegrass";
    private static string kProductID_Cactus =  "spintree.cactus";

    private static string kProductIDSubscription = "subscription";


    /// <summary>
    /// Initializes only when no controller is stored yet. A Purchaser created after a successful
    /// init reuses the static state.
    /// </summary>
    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }


    /// <summary>
    /// Also guarded by IsInitialized, so calling it again after success does nothing. After a
    /// failure both fields are still null, so a later call builds and initializes again.
    /// </summary>
    public void InitializePurchasing() 
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        // Each product's generic id is the constant itself. The Google Play store id is the
        // lowercased constant and the App Store id keeps the original casing. For example,
        // "SpinTree.RemoveAds" is requested as "spintree.removeads" on Google Play and as
        // "SpinTree.RemoveAds" on the App Store. Every product here is NonConsumable, so the store
        // keeps ownership and can report receipts and restores.
        builder.AddProduct(kProductID_no_ad, ProductType.NonConsumable,
                new IDs{
                    { kProductID_no_ad.ToLower(), GooglePlay.Name },
                    {kProductID_no_ad, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_starterPack, ProductType.NonConsumable,
                new IDs{
                    { kProductID_starterPack.ToLower(), GooglePlay.Name },
                    {kProductID_starterPack, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Butterfly, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Butterfly.ToLower(), GooglePlay.Name },
                    {kProductID_Butterfly, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_ChristmasTree, ProductType.NonConsumable,
                new IDs{
                    { kProductID_ChristmasTree.ToLower(), GooglePlay.Name },
                    {kProductID_ChristmasTree, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_DimCircle, ProductType.NonConsumable,
                new IDs{
                    { kProductID_DimCircle.ToLower(), GooglePlay.Name },
                    {kProductID_DimCircle, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Fall, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Fall.ToLower(), GooglePlay.Name },
                    {kProductID_Fall, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Gem, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Gem.ToLower(), GooglePlay.Name },
                    {kProductID_Gem, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Gingko, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Gingko.ToLower(), GooglePlay.Name },
                    {kProductID_Gingko, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Icon, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Icon.ToLower(), GooglePlay.Name },
                    {kProductID_Icon, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Light, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Light.ToLower(), GooglePlay.Name },
                    {kProductID_Light, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Money, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Money.ToLower(), GooglePlay.Name },
                    {kProductID_Money, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Real, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Real.ToLower(), GooglePlay.Name },
                    {kProductID_Real, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Spikey, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Spikey.ToLower(), GooglePlay.Name },
                    {kProductID_Spikey, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Spring, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Spring.ToLower(), GooglePlay.Name },
                    {kProductID_Spring, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Summer, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Summer.ToLower(), GooglePlay.Name },
                    {kProductID_Summer, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Winter, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Winter.ToLower(), GooglePlay.Name },
                    {kProductID_Winter, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_GoldXmas, ProductType.NonConsumable,
                new IDs{
                    { kProductID_GoldXmas.ToLower(), GooglePlay.Name },
                    {kProductID_GoldXmas, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_CandyCane, ProductType.NonConsumable,
                new IDs{
                    { kProductID_CandyCane.ToLower(), GooglePlay.Name },
                    {kProductID_CandyCane, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Mayflower, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Mayflower.ToLower(), GooglePlay.Name },
                    {kProductID_Mayflower, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Heart, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Heart.ToLower(), GooglePlay.Name },
                    {kProductID_Heart, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Fireworks, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Fireworks.ToLower(), GooglePlay.Name },
                    {kProductID_Fireworks, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Azalea, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Azalea.ToLower(), GooglePlay.Name },
                    {kProductID_Azalea, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_RedRose, ProductType.NonConsumable,
                new IDs{
                    { kProductID_RedRose.ToLower(), GooglePlay.Name },
                    {kProductID_RedRose, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Sunflower, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Sunflower.ToLower(), GooglePlay.Name },
                    {kProductID_Sunflower, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Camellia, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Camellia.ToLower(), GooglePlay.Name },
                    {kProductID_Camellia, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_TreeTopper, ProductType.NonConsumable,
                new IDs{
                    { kProductID_TreeTopper.ToLower(), GooglePlay.Name },
                    {kProductID_TreeTopper, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_BlueRose, ProductType.NonConsumable,
                new IDs{
                    { kProductID_BlueRose.ToLower(), GooglePlay.Name },
                    {kProductID_BlueRose, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_YellowRose, ProductType.NonConsumable,
                new IDs{
                    { kProductID_YellowRose.ToLower(), GooglePlay.Name },
                    {kProductID_YellowRose, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_PurpleFlower, ProductType.NonConsumable,
                new IDs{
                    { kProductID_PurpleFlower.ToLower(), GooglePlay.Name },
                    {kProductID_PurpleFlower, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_OrangeFlower, ProductType.NonConsumable,
                new IDs{
                    { kProductID_OrangeFlower.ToLower(), GooglePlay.Name },
                    {kProductID_OrangeFlower, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_MorningGlory, ProductType.NonConsumable,
                new IDs{
                    { kProductID_MorningGlory.ToLower(), GooglePlay.Name },
                    {kProductID_MorningGlory, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_YellowFlower, ProductType.NonConsumable,
                new IDs{
                    { kProductID_YellowFlower.ToLower(), GooglePlay.Name },
                    {kProductID_YellowFlower, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_RedViolet, ProductType.NonConsumable,
                new IDs{
                    { kProductID_RedViolet.ToLower(), GooglePlay.Name },
                    {kProductID_RedViolet, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_BlueGrass, ProductType.NonConsumable,
                new IDs{
                    { kProductID_BlueGrass.ToLower(), GooglePlay.Name },
                    {kProductID_BlueGrass, AppleAppStore.Name},
                }
            );
        builder.AddProduct(kProductID_Cactus, ProductType.NonConsumable,
                new IDs{
                    { kProductID_Cactus.ToLower(), GooglePlay.Name },
                    {kProductID_Cactus, AppleAppStore.Name},
                }
            );

        // Initialization is asynchronous: this returns at once, and the result arrives later
        // through OnInitialized or OnInitializeFailed. Until then IsInitialized is false and every
        // buy, check and restore call returns without doing anything.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both static fields must be set. They are assigned together in OnInitialized, so in practice
    /// this is the check that initialization succeeded.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Public wrapper so other scripts can ask whether the store is ready before they show purchase
    /// UI.
    /// </summary>
    public bool CheckPurchaser() {
        return IsInitialized();
    }

    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }

    public void BuyNonConsumable() {
        BuyProductID(kProductID_no_ad);
    }

    /// <summary>
    /// Skips the purchase when CheckNoAd already finds a receipt for ad removal or the starter
    /// pack. Before initialization CheckNoAd returns false, but BuyProductID then does nothing
    /// anyway.
    /// </summary>
    public void BuyNoAd() {
            if( !CheckNoAd() ) {
                    BuyProductID(kProductID_no_ad);
                }
            }

    public void BuyStarterPack() {
        BuyProductID(kProductID_starterPack);
    }


    /// <summary>
    /// GetProductID returns null for index 0 or 1, for indices above the mapped range, and for
    /// types other than TRUNK. In those cases no purchase is started. BuyBudSkin follows the same
    /// pattern for the BUD table.
    /// </summary>
    public void BuyTrunkSkin(int idx) {
        string ret = GetProductID(SkinType.TRUNK, idx);
        if( ret != null ) {
            BuyProductID(ret);
        }
    }

    public void BuyBudSkin(int idx) {
        string ret = GetProductID(SkinType.BUD, idx);
        if( ret != null ) {
            BuyProductID(ret);
        }
    }

    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }


    /// <summary>
    /// Forwards to GameManager.GetNoAd only once the store is ready. It runs right after
    /// initialization and when RestorePurchaseManual is called.
    /// </summary>
    public void RefreshNoAd() {
        if( IsInitialized() ) {
                GameManager.instance.GetNoAd();
        } else {
        }
    }

    /// <summary>
    /// Returns false whenever the store is not ready, so callers cannot tell "not owned" apart from
    /// "not initialized yet".
    /// </summary>
    public bool CheckNoAd() {
        if( !IsInitialized() ) {
            return false;
        }
        Product product = m_StoreController.products.WithID(kProductID_no_ad);
        Product package = m_StoreController.products.WithID(kProductID_starterPack);
        // Ad removal counts as owned if either product has a receipt, because the starter pack
        // also grants it. Each null check covers an id that the controller's product list does not
        // contain.
        return (product != null && product.hasReceipt) || (package != null && package.hasReceipt);
    }

    /// <summary>
    /// Starts a purchase only when the store is ready and the product exists and is available.
    /// Otherwise it returns without any callback. The caller learns the outcome only through
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // Any exception from the product lookup or from InitiatePurchase is caught here and not
        // passed on.
        try {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // availableToPurchase is false for products the store did not return metadata for,
                // so InitiatePurchase is never called for them.
                if (product != null && product.availableToPurchase)
                {
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                }
            }
            else
            {
            }
        }
        catch(Exception) {
        }
    }


    /// <summary>
    /// Restoring only does something on iPhone and macOS players. On other platforms the store is
    /// expected to report owned non-consumables on its own during initialization.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // For each restored transaction, Unity IAP calls ProcessPurchase again, so the unlock
            // code there also handles restores. The result callback itself does nothing.
            apple.RestoreTransactions((result) => {
                    });
        }
        else
        {
        }
    }


    /// <summary>
    /// Called by Unity IAP after a successful UnityPurchasing.Initialize.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Must come after both assignments, because RefreshNoAd checks IsInitialized and would
        // skip GameManager.GetNoAd if the fields were still null.
        RefreshNoAd();
    }

    /// <summary>
    /// Re-runs the ad-removal refresh only. It does not call RestorePurchases, so no store restore
    /// is requested.
    /// </summary>
    public void RestorePurchaseManual() {
        RefreshNoAd();
    }

    /// <summary>
    /// On failure the static fields stay null, so every later Start of a Purchaser tries to
    /// initialize again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing initialization has failed
    }

    /// <summary>
    /// Matches the purchased product's generic definition id, the first AddProduct argument, rather
    /// than the store-specific id. The same branch therefore handles Google Play's lowercased ids.
    /// Each branch sets one collection flag and notes which skin type's locks need refreshing.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool isTrunk = false;
        bool isBud = false;

        // The comparison is ordinal and case-sensitive. An id constant that differs only by case
        // would not match its branch.
        if (string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_no_ad, StringComparison.Ordinal)) {
            GameManager.instance.PurchaseNoAd();
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_starterPack, StringComparison.Ordinal)) {
            // Sets both flags even when BuyPackage skips granting because packageCollect[0] is
            // already set, so both skin lock displays are refreshed either way.
            BuyPackage(0);
            isTrunk = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Spring, StringComparison.Ordinal)) {
            // Trunk indices 2 to 20 follow the same order as the TRUNK cases in GetProductID. For
            // example, Winter is case 5 there and sets trunkCollect[5] here.
            GameManager.instance.trunkCollect[2] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Summer, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[3] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Fall, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[4] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Winter, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[5] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Butterfly, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[6] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_DimCircle, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[7] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Gem, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[8] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Gingko, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[9] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Icon, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[10] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Money, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[11] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Real, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[12] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_ChristmasTree, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[13] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Spikey, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[14] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Light, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[15] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_GoldXmas, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[16] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_CandyCane, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[17] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Mayflower, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[18] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Heart, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[19] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Fireworks, StringComparison.Ordinal)) {
            GameManager.instance.trunkCollect[20] = true;
            isTrunk = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Azalea, StringComparison.Ordinal)) {
            // Bud indices 2 to 15 follow the BUD cases in GetProductID. For example, RedRose is
            // case 3 there and sets budCollect[3] here.
            GameManager.instance.budCollect[2] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_RedRose, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[3] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Sunflower, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[4] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Camellia, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[5] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_TreeTopper, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[6] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_BlueRose, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[7] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_YellowRose, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[8] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_PurpleFlower, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[9] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_OrangeFlower, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[10] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_MorningGlory, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[11] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_YellowFlower, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[12] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_RedViolet, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[13] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_BlueGrass, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[14] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductID_Cactus, StringComparison.Ordinal)) {
            GameManager.instance.budCollect[15] = true;
            isBud = true;
        }
        else if(string.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal)) {
        }

            // Skin lock refresh is skipped when the skin manager is null. The flags set above
            // still remain in GameManager.
            if( GameManager.instance.skinm != null ) {
                if( isTrunk) GameManager.instance.skinm.RefreshSkinLock(SkinType.TRUNK);
                if( isBud) GameManager.instance.skinm.RefreshSkinLock(SkinType.BUD);
            }

        // Complete tells Unity IAP the purchase is finished, so the store does not deliver this
        // transaction again. The unlock flags set above are the only record the game keeps of it.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// User cancellation shows error code 2. Every other failure reason shows code 0.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
        Notice.instance.ShowError(failureReason == PurchaseFailureReason.UserCancelled ? 2 : 0);
    }

    /// <summary>
    /// Grants the starter pack contents: trunk skins 2 to 5, bud skin 3 and ad removal, then saves.
    /// The guard reads packageCollect[idx], but the flag written is always packageCollect[0]. With
    /// the only caller passing 0, the two are the same slot.
    /// </summary>
    private void BuyPackage(int idx) {
        // Because of this guard, a restored or repeated starter pack purchase does not grant
        // again, save again or show the notice again.
        if( GameManager.instance.packageCollect[idx] == false ) {
            GameManager.instance.trunkCollect[2] = true;
            GameManager.instance.trunkCollect[3] = true;
            GameManager.instance.trunkCollect[4] = true;
            GameManager.instance.trunkCollect[5] = true;
            GameManager.instance.budCollect[3] = true;
            GameManager.instance.PurchaseNoAd();
            GameManager.instance.packageCollect[0] = true;
            // Saves right away so the pack grant persists even though ProcessPurchase reports
            // Complete to the store.
            GameManager.instance.Save();

            // When the package ad panel is open, it is toggled and notice 0 is shown. When the
            // panel is not open, the grant happens without UI.
            if( UIManager.instance.packageAD.gameObject.activeSelf ) {
                UIManager.instance.TogglePanel(UIManager.instance.packageAD.gameObject);
                Notice.instance.ShowPurchasePackage(0);
            }
        }
    }

    /// <summary>
    /// Returns the store's localized price text for a skin, or "offline" when the controller is
    /// null, the index or type has no product, or the controller's list has no such id. Only the
    /// controller is checked here, not the full IsInitialized.
    /// </summary>
    public string GetProductPrice(SkinType sT, int idx) {
        if(m_StoreController != null) {
            string productID = GetProductID(sT, idx);
            if( productID != null ) {
                Product storedProd = m_StoreController.products.WithID(productID);
                if( storedProd != null ) {
                    return storedProd.metadata.localizedPriceString;
                }
            }
        }
        return "offline";
    }


    /// <summary>
    /// Maps a skin type and slot index to its product id. It returns null for unmapped indices,
    /// including 0 and 1, which have no product, and for COLLECTIBLE. For example,
    /// GetProductID(SkinType.BUD, 7) yields the BlueRose id, and GetProductID(SkinType.TRUNK, 1)
    /// logs "idx invalid" and returns null.
    /// </summary>
    private string GetProductID(SkinType sT, int idx) {
        string ret = null;
        switch(sT) {
                case SkinType.TRUNK:
                    switch(idx) {
                            case 2: ret = kProductID_Spring;               break;
                            case 3: ret = kProductID_Summer;               break;
                            case 4: ret = kProductID_Fall;                 break;
                            case 5: ret = kProductID_Winter;               break;
                            case 6: ret = kProductID_Butterfly;            break;
                            case 7: ret = kProductID_DimCircle;            break;
                            case 8: ret = kProductID_Gem;                  break;
                            case 9: ret = kProductID_Gingko;               break;
                            case 10: ret = kProductID_Icon;                 break;
                            case 11: ret = kProductID_Money;                break;
                            case 12: ret = kProductID_Real;                 break;
                            case 13: ret = kProductID_ChristmasTree;        break;
                            case 14: ret = kProductID_Spikey;               break;
                            case 15: ret = kProductID_Light;                break;
                            case 16: ret = kProductID_GoldXmas;             break;
                            case 17: ret = kProductID_CandyCane;            break;
                            case 18: ret = kProductID_Mayflower;            break;
                            case 19: ret = kProductID_Heart;                break;
                            case 20: ret = kProductID_Fireworks;            break;
                            // An unmapped index only logs and leaves ret null. Callers must handle
                            // a null id.
                            default: Debug.Log("idx invalid" );             break;
                        } break;
                case SkinType.BUD:
                    switch(idx) {
                            case 2: ret = kProductID_Azalea;       break;
                            case 3: ret = kProductID_RedRose;      break;
                            case 4: ret = kProductID_Sunflower;    break;
                            case 5: ret = kProductID_Camellia;     break;
                            case 6: ret = kProductID_TreeTopper;   break;
                            case 7: ret = kProductID_BlueRose;     break;
                            case 8: ret = kProductID_YellowRose;   break;
                            case 9: ret = kProductID_PurpleFlower; break;
                            case 10: ret = kProductID_OrangeFlower; break;
                            case 11: ret = kProductID_MorningGlory; break;
                            case 12: ret = kProductID_YellowFlower; break;
                            case 13: ret = kProductID_RedViolet;    break;
                            case 14: ret = kProductID_BlueGrass;    break;
                            case 15: ret = kProductID_Cactus;       break;
                            default: Debug.Log("idx invalid" );     break;
                        } break;
                // Collectibles have no products, so this case returns null without logging.
                case SkinType.COLLECTIBLE:
                    break;
            }
        return ret;
    }
}
