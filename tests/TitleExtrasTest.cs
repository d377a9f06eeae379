/*
 * Exercises the title screen's extras: the high score list, the remove-ads purchase, the language
 * switch and the privacy policy link. Buttons are hit with Touch at fixed points, and each result
 * is checked through the form on top and the drawn text. What the app prints is captured with
 * Play.Out. Language is static, so the language test restores Japanese in finally for the tests
 * that follow.
 */
using form;
using kairo.unity.ui;
using main;
using system.form;
using Xunit;

public class TitleExtrasTest {
	/// <summary>Chooses ハイスコア on the title's menu.</summary>
	private static void HighScores(Play p) {
		p.Key(InputDevice.KEY_DOWN);
		Assert.Contains("ハイスコア", p.Text());
		p.Ok();
		// The list opens as a SubForm over the title.
		Assert.IsType<SubForm>(p.app_.GetFormManager().GetTopForm());
	}

	[Fact]
	public void HighScoresShowTheStoredScoresOrNoneAndBackCloses() {
		Play p = new Play();
		p.Ok();
		HighScores(p);
		Assert.Contains("記録がありません", p.Text());
		p.Key(InputDevice.KEY_SOFT2);
		Assert.IsType<TitleForm>(p.app_.GetFormManager().GetTopForm());
		Assert.DoesNotContain("記録がありません", p.Text());

		// Scores and names go in pairs, ints[11] with strs[10] and ints[13] with strs[12]. With
		// only these two set, the list shows 1位 and 3位 and leaves out 2位.
		p.Ap().sysSave_.ints[11] = 1200;
		p.Ap().sysSave_.strs[10] = "タロウ";
		p.Ap().sysSave_.ints[13] = 50;
		p.Ap().sysSave_.strs[12] = "ハナコ";
		// SaveSystem writes the values, and a new Play reads them back as it starts.
		p.Ap().SaveSystem();
		p = new Play(p.dir_);
		p.Ok();
		HighScores(p);
		// Scores are drawn with a thousands separator, so 1200 shows as 1,200.
		Assert.Contains("1位 タロウ 1,200", p.Text());
		Assert.Contains("3位 ハナコ 50", p.Text());
		Assert.DoesNotContain("2位", p.Text());
		Assert.DoesNotContain("記録がありません", p.Text());
		p.Key(InputDevice.KEY_SOFT2);
		Assert.IsType<TitleForm>(p.app_.GetFormManager().GetTopForm());
	}

	[Fact]
	public void RemoveAdsButtonOpensThePurchaseWhichTheStoreRefuses() {
		Play p = new Play();
		p.Ok();
		Assert.Contains("広告を消す", p.Text());
		// This point lies on the remove-ads button, and one frame lets the BillingForm come up.
		p.app_.Touch(180, 225);
		p.Wait(1);
		Assert.IsType<BillingForm>(p.app_.GetFormManager().GetTopForm());
		Assert.Contains("ショップ", p.Text());
		Assert.Contains("広告削除  360円", p.Text());
		Assert.DoesNotContain("購入されませんでした", p.Text());
		// The purchase is refused: the refusal is printed, the shop says nothing was bought and
		// item 0 stays in state 0.
		string printed = Play.Out(() => p.Ok());
		Assert.Contains("store: purchase remove_ads: not bought", printed);
		Assert.Contains("購入されませんでした", p.Text());
		Assert.Equal(0, system.billing.MyBilling.GetInstance().GetItem(0).GetState());
		// SOFT2 closes the shop, and the title draws again with its buttons.
		p.Key(InputDevice.KEY_SOFT2);
		Assert.IsType<TitleForm>(p.app_.GetFormManager().GetTopForm());
		Assert.DoesNotContain("ショップ", p.Text());
		Assert.Contains("広告を消す", p.Text());
		Assert.Contains("スタート", p.Text());
	}

	/// <summary>Touches the language button, moves with key and chooses; returns the form on top between the two frames.</summary>
	private static object ChooseLanguage(Play p, int key) {
		p.app_.Touch(200, 28);
		p.Wait(1);
		Assert.IsType<LanguageForm>(p.app_.GetFormManager().GetTopForm());
		Assert.Contains("日本語", p.Text());
		Assert.Contains("English", p.Text());
		Assert.Contains("中文", p.Text());
		p.Key(key);
		// One frame with OK chooses the language. The form on top right then is a BootForm, which
		// the next frame replaces with a new title.
		p.app_.Frame(InputDevice.KEY_OK);
		object between = p.app_.GetFormManager().GetTopForm();
		p.Wait(1);
		return between;
	}

	[Fact]
	public void LanguageButtonSwitchesToEnglishThroughTheBootFormAndBack() {
		try {
			Play p = new Play();
			p.Ok();
			Assert.Contains("🌐日本語", p.Text());
			object oldTitle = p.app_.GetFormManager().GetTopForm();
			// DOWN from 日本語 picks English.
			Assert.IsType<BootForm>(ChooseLanguage(p, InputDevice.KEY_DOWN));
			Assert.True(Language.English());
			Assert.Equal("en-US", Language.GetLanguageCode());
			Assert.IsType<TitleForm>(p.app_.GetFormManager().GetTopForm());
			// The new TitleForm is not the old one, and it is the only form left.
			Assert.NotSame(oldTitle, p.app_.GetFormManager().GetTopForm());
			Assert.Equal(1, p.app_.GetFormManager().GetFormCount());
			p.Ok();
			Assert.Contains("🌐English", p.Text());
			// The button now reads English, while スタート is still drawn in Japanese.
			Assert.Contains("スタート", p.Text());

			// UP goes back to 日本語, and the language code returns to ja.
			Assert.IsType<BootForm>(ChooseLanguage(p, InputDevice.KEY_UP));
			Assert.False(Language.English());
			Assert.Equal("ja", Language.GetLanguageCode());
			p.Ok();
			Assert.Contains("🌐日本語", p.Text());
		}
		finally {
			// Restoring ja here runs even when an assert fails, so later tests still see Japanese.
			Language.SetLanguageCode("ja");
		}
	}

	[Fact]
	public void PrivacyPolicyLinkPrintsItsUrl() {
		Play p = new Play();
		p.Ok();
		Assert.Contains("プライバシーポリシー", p.Text());
		// Touching the link only prints its address after a "browser: " prefix, and the title
		// stays on top.
		string printed = Play.Out(() => p.app_.Touch(200, 12));
		Assert.Contains("browser: " + R.Library.Kairolib.URL_PRIVACY_POLICY, printed);
		Assert.IsType<TitleForm>(p.app_.GetFormManager().GetTopForm());
		// Comparing the whole trimmed output shows that nothing else was printed.
		Assert.Equal("browser: https://www.example.com/privacy/", printed.Trim());
	}
}
