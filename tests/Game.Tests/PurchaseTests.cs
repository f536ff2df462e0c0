/*
 * Checks the no-ads purchase path through the host program. Each test opens a Session, drives taps
 * or events, and asserts on the captured log, the rendered screen and GameDataMgr's m_IsNoAds
 * flag. Iap reaches the IAPManager on the Singleton object, and UnityPurchasing.PaysForTests
 * switches the store between declining and charging.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    /// <summary>
    /// Looked up on every access rather than cached, so each test reaches the component on the
    /// current Singleton instance.
    /// </summary>
    static IAPManager Iap { get { return Singleton.Instance.GetComponent<IAPManager>(); } }

    [Fact]
    public void NoAdsPurchaseIsDeclinedByTheStore()
    {
        using (Session s = new Session())
        {
            string log = s.Run("tap btn_NoAds");
            Assert.Contains("Purchasing product asychronously: 'mm_noads'", log);
            // By default the store declines the payment, so the button stays on screen and the
            // no-ads flag stays false.
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'mm_noads', PurchaseFailureReason: PaymentDeclined", log);
            Assert.Contains("btn_NoAds [button]", s.Show());
            Assert.False(Singleton.Instance.m_GameDataMgr.m_IsNoAds);
        }
    }

    [Fact]
    public void PaidPurchaseStillFailsTheReceiptCheck()
    {
        using (Session s = new Session())
        {
            // This static switch is shared by every test in the process; the finally block resets
            // it so later tests again see a declining store.
            UnityPurchasing.PaysForTests = true;
            try
            {
                string log = s.Run("tap btn_NoAds");
                // Even with the payment taken, the receipt is rejected, so nothing is unlocked and
                // the subscription check reports false.
                Assert.Contains("Invalid receipt, not unlocking content", log);
                Assert.DoesNotContain("buy Noads success", log);
                Assert.Contains("btn_NoAds [button]", s.Show());
                Assert.False(Singleton.Instance.m_GameDataMgr.m_IsNoAds);
                Assert.False(Iap.checkIsSubcripted());
            }
            finally
            {
                UnityPurchasing.PaysForTests = false;
            }
        }
    }

    [Fact]
    public void NoAdsEventHidesTheButtonAndBannerKeepsAndStopsTheInterstitial()
    {
        using (Session s = new Session())
        {
            // Firing the NoAds event directly, with no purchase, must hide the banner and remove
            // the button.
            Singleton.Instance.m_EventMgr.DisEvent(EventName.NoAds, null);
            string log = s.Output;
            Assert.Contains("[ad] Banner hidden", log);
            Assert.DoesNotContain("btn_NoAds", s.Show());

            // Restarting on the same data folder shows the no-ads state was saved, not only held
            // in memory.
            s.Restart();
            Assert.DoesNotContain("btn_NoAds", s.Show());
            Singleton.Instance.m_GameDataMgr.m_GameTimes = 2;
            s.Run("tap btn_Start");
            // The gameplay view is swapped for a Result view by hand, so btn_Next can be tapped
            // without playing a round.
            Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
            Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
            log = s.Run("tap btn_Next");
            // With the counter set to 2, tapping Start and then Next leaves it at 4, and no
            // GameEnd ad is shown on that run.
            Assert.Equal(4, Singleton.Instance.m_GameDataMgr.m_GameTimes);
            Assert.DoesNotContain("[ad] show GameEnd", log);
        }
    }

    [Fact]
    public void RestoreIsUnsupportedOnAndroidAndRefusedBeforeInitialisation()
    {
        using (Session s = new Session())
        {
            // On the initialised Android store, restore is refused, yet the price is still read
            // from the product.
            Iap.RestorePurchases();
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", s.Output);
            Assert.Equal("$1.99", Iap.GetProductPrice("mm_noads"));
            Assert.False(Iap.checkIsSubcripted());

            // A new IAPManager on its own GameObject was never initialised, so restore fails and
            // the price comes back empty.
            IAPManager fresh = new GameObject("Store").AddComponent<IAPManager>();
            fresh.RestorePurchases();
            Assert.Contains("RestorePurchases FAIL. Not initialized.", s.Output);
            Assert.Equal(string.Empty, fresh.GetProductPrice("mm_noads"));
        }
    }
}
