/*
 * Tests for the rewarded-ad flow, driven through the Play harness. The ads.bonuses and bank
 * buttons are clicked, and the "ad notready", "ad skipped" and "ad failed" commands set how every
 * later ad ask ends. Results are read from three places: BonusesAds.IsHasBonus, the first child
 * image of each bonus button, and the player's coins as printed by "show".
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// The bonus button's first child holds an Image whose enabled flag is the "lit" marker;
	/// GetChild(0) throws if the named object has no children.
	/// </summary>
	static bool Lit(string bonus) => Play.Named(bonus).transform.GetChild(0).GetComponent<Image>().enabled;

	static bool Has(AdsType bonus) => Play.Find<BonusesAds>().IsHasBonus(bonus);

	[Fact]
	public void AFinishedBonusAdGrantsTheBonusAndLightsItsButtonAndReopeningThePanelClearsIt()
	{
		Play.Start();
		Play.Do("click BonusesButton");
		Play.Do("click SpeedBonus");
		Play.Do("run 0.1");
		Assert.True(Has(AdsType.DoubleSpeedBeforeRace));
		Assert.True(Lit("SpeedBonus"));
		Assert.False(Has(AdsType.DoubleCoinsBeforeRace) || Lit("DoubleCoinsBonus"));
		Play.Do("click BonusesClose");
		// Closing and reopening the bonuses panel is expected to drop a granted bonus, so after
		// one frame both the flag and the light are off.
		Play.Do("click BonusesButton");
		Play.Do("run 0.1");
		Assert.False(Has(AdsType.DoubleSpeedBeforeRace));
		Assert.False(Lit("SpeedBonus"));
	}

	[Fact]
	public void AFinishedBankAdPaysTheCommonTablesCoinsThatTheBankShows()
	{
		Play.Start();
		// The bank label's amount must be exactly what the finished ad adds, so coins go from 0 to
		// 50.
		Assert.Contains("BankCoins \"50\"", Play.Do("show"));
		Play.Do("click BankButton");
		Play.Do("run 0.1");
		Assert.Equal(50, Play.Player.Coins);
		Assert.Contains("Coins \"50\"", Play.Do("show"));
	}

	[Fact]
	public void WithNoAdReadyEveryAskShowsTheNoInternetNoticeAndChangesNothing()
	{
		Play.Start();
		Play.Do("ad notready");
		Play.Do("click BankButton");
		Play.Do("click BonusesButton");
		Play.Do("click DurabilityBonus");
		Play.Do("run 0.1");
		var show = Play.Do("show");
		// Only the bank button and the durability bonus ask for an ad; the bonuses button just
		// opens the panel, so the notice is cloned twice.
		Assert.Contains("NoInternetLabel(Clone) \"NO INTERNET\" x2", show);
		Assert.Contains("player: coins 0,", show);
		Assert.False(Has(AdsType.DoubleDurabilityBeforeRace) || Lit("DurabilityBonus"));
	}

	[Fact]
	public void ASkippedOrFailedAdGivesNothing()
	{
		Play.Start();
		Play.Do("ad skipped");
		Play.Do("click BankButton");
		Play.Do("click BonusesButton");
		Play.Do("click DoubleCoinsBonus");
		// The outcome applies to asks made after it, so the bank and double-coins asks end skipped
		// and the durability ask ends failed.
		Play.Do("ad failed");
		Play.Do("click DurabilityBonus");
		Play.Do("run 0.1");
		var show = Play.Do("show");
		Assert.Contains("player: coins 0,", show);
		Assert.DoesNotContain("NO INTERNET", show);
		Assert.False(Has(AdsType.DoubleCoinsBeforeRace) || Has(AdsType.DoubleDurabilityBeforeRace));
	}
}
