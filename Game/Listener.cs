/*
 * Keeps one persistent object subscribed to Dispatcher events for as long as it exists. Start
 * marks the object to survive scene loads and adds a handler for each of the fourteen events.
 * OnDestroy removes the same fourteen, so the Dispatcher keeps no reference to a destroyed
 * listener.
 */
using UnityEngine;

public class Listener : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        // Without this the object would be destroyed on the next scene load, which would run
        // OnDestroy and drop every subscription.
        DontDestroyOnLoad(gameObject);

        Dispatcher.Instance.PremiumUnlocked += new Dispatcher.e_PremiumUnlocked(PremiumUnlocked);
        Dispatcher.Instance.FireImpactIsReady += new Dispatcher.e_FireImpactIsReady(FireImpactIsReady);
        // This event is declared with the e_FireImpactIsReady delegate type, so its handler must
        // share that parameterless signature.
        Dispatcher.Instance.FireImpactHasFailed += new Dispatcher.e_FireImpactIsReady(FireImpactHasFailed);
        Dispatcher.Instance.FireImpactImgDone += new Dispatcher.e_FireImpactImgDone(FireImpactImgDone);
        Dispatcher.Instance.CarBought += new Dispatcher.e_CarBought(CarBought);
        Dispatcher.Instance.ColorBought += new Dispatcher.e_ColorBought(ColorBought);
        Dispatcher.Instance.TireBought += new Dispatcher.e_TireBought(TireBought);
        Dispatcher.Instance.BrakesUpgraded += new Dispatcher.e_BrakesUpgraded(BrakesUpgraded);
        Dispatcher.Instance.HandlingUpgraded += new Dispatcher.e_HandlingUpgraded(HandlingUpgraded);
        Dispatcher.Instance.SpeedUpgraded += new Dispatcher.e_SpeedUpgraded(SpeedUpgraded);
        Dispatcher.Instance.CarRefreshed += new Dispatcher.e_CarRefreshed(CarRefreshed);
        Dispatcher.Instance.PurchaseMade += new Dispatcher.e_PurchaseMade(PurchaseMade);
        Dispatcher.Instance.CashSpent += new Dispatcher.e_CashSpent(CashSpent);
        Dispatcher.Instance.GPGS += new Dispatcher.e_GPGS(GPGS);
	}

    void OnDestroy()
    {
        // Removing with a fresh delegate works because delegates compare equal by target and
        // method, and removing one that was never added leaves the event unchanged.
        Dispatcher.Instance.PremiumUnlocked -= new Dispatcher.e_PremiumUnlocked(PremiumUnlocked);
        Dispatcher.Instance.FireImpactIsReady -= new Dispatcher.e_FireImpactIsReady(FireImpactIsReady);
        Dispatcher.Instance.FireImpactHasFailed -= new Dispatcher.e_FireImpactIsReady(FireImpactHasFailed);
        Dispatcher.Instance.FireImpactImgDone -= new Dispatcher.e_FireImpactImgDone(FireImpactImgDone);
        Dispatcher.Instance.CarBought -= new Dispatcher.e_CarBought(CarBought);
        Dispatcher.Instance.ColorBought -= new Dispatcher.e_ColorBought(ColorBought);
        Dispatcher.Instance.TireBought -= new Dispatcher.e_TireBought(TireBought);
        Dispatcher.Instance.BrakesUpgraded -= new Dispatcher.e_BrakesUpgraded(BrakesUpgraded);
        Dispatcher.Instance.HandlingUpgraded -= new Dispatcher.e_HandlingUpgraded(HandlingUpgraded);
        Dispatcher.Instance.SpeedUpgraded -= new Dispatcher.e_SpeedUpgraded(SpeedUpgraded);
        Dispatcher.Instance.CarRefreshed -= new Dispatcher.e_CarRefreshed(CarRefreshed);
        Dispatcher.Instance.PurchaseMade -= new Dispatcher.e_PurchaseMade(PurchaseMade);
        Dispatcher.Instance.CashSpent -= new Dispatcher.e_CashSpent(CashSpent);
        Dispatcher.Instance.GPGS -= new Dispatcher.e_GPGS(GPGS);
    }

    void PremiumUnlocked()
    {
    }

    void FireImpactIsReady()
    {
    }

    void FireImpactHasFailed()
    {
    }

    /// <summary>
    /// Parameter lists must match the delegate types used in Start and OnDestroy, or those lines
    /// will not compile; e_FireImpactImgDone passes one int.
    /// </summary>
    void FireImpactImgDone(int i)
    {
    }

    void CarBought(int i)
    {
    }

    /// <summary>
    /// e_ColorBought and e_TireBought each pass two ints.
    /// </summary>
    void ColorBought(int i, int j)
    {
    }

    void TireBought(int i, int j)
    {
    }

    /// <summary>
    /// The brakes, handling and speed upgrade delegates each pass a bool followed by an int.
    /// </summary>
    void BrakesUpgraded(bool b, int j)
    {
    }

    void HandlingUpgraded(bool b, int j)
    {
    }

    void SpeedUpgraded(bool b, int j)
    {
    }

    void CarRefreshed()
    {
    }

    /// <summary>
    /// e_PurchaseMade passes three ints.
    /// </summary>
    void PurchaseMade(int i, int j, int k)
    {
    }

    void CashSpent()
    {
    }

    /// <summary>
    /// e_GPGS passes a Texture2D.
    /// </summary>
    void GPGS(Texture2D t)
    {
    }
}
