/*
 * Builds and shows the end-of-mission summary, and closes it again. Show settles the mission's
 * money first: it deposits salary minus damage, or withdraws the shortfall. It then fills a local
 * token dictionary and renders every label by passing a bracket-token template, that dictionary
 * and GameManager.DefaultResources to Strings.FormatEx. Hunter blocks are filled for as many
 * hunters as the list holds, a win or loss animation is taken from Settings, and a customer quote
 * is drawn from the Localization table by outcome category. Hide reads the LevelWon flag recorded
 * by Show to tell the story controller that the mission or boss level is done; ForceHide skips
 * that step and the menu-state release.
 */
#pragma warning disable 109
#pragma warning disable 114
#pragma warning disable 165
#pragma warning disable 259
#pragma warning disable 280
#pragma warning disable 626
#pragma warning disable 628
#pragma warning disable 649
#pragma warning disable 675
#pragma warning disable 824
#pragma warning disable 167
using System;
using System.Linq;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using SimpleSQL;
using Selnotor.Ghostcontrol;
using Selnotor.Ghostcontrol.Management;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	/// <summary>
	/// Serializable, so its label, sprite and panel references can be assigned as a nested block in
	/// the Unity Inspector.
	/// </summary>
	[global::System.Serializable]
	public class CompletionWindow
	{
		public CompletionWindow() : base()
		{
		}
		
		public global::UnityEngine.GameObject Main;
		
		public global::UILabel CustomerFeedback;
		
		public global::UILabel GhostsRemoved;
		
		public global::UILabel Salary;
		
		public global::UILabel DamageDealt;
		
		public global::UILabel CashEarned;
		
		public global::UISpriteAnimation AnimatedSprite;
		
		/// <summary>
		/// Each portrait's spriteName is set to the hunter's PortraitIndex as text, or to Insane
		/// once that hunter's CurrentSanity is 0 or less.
		/// </summary>
		public global::UISprite hunter1Portrait;
		
		public global::UISprite hunter2Portrait;
		
		public global::UISprite hunter3Portrait;
		
		/// <summary>
		/// Active only when at least three hunters are passed. This panel and the Hunter2 labels
		/// display oldHunters[2], while the hunter3 panel and the Hunter3 labels display
		/// oldHunters[1].
		/// </summary>
		public global::UIPanel hunter2;
		
		public global::UIPanel hunter3;
		
		public global::UILabel Hunter1Name;
		
		public global::UILabel Hunter1Level;
		
		public global::UILabel Hunter1LevelValue;
		
		public global::UILabel Hunter1Sanity;
		
		public global::UILabel Hunter1SanityValue;
		
		public global::UILabel Hunter1Strength;
		
		public global::UILabel Hunter1StrengthValue;
		
		public global::UILabel Hunter1Constitution;
		
		public global::UILabel Hunter1ConstitutionValue;
		
		public global::UILabel Hunter1Intelligence;
		
		public global::UILabel Hunter1IntelligenceValue;
		
		public global::UILabel Hunter1Aim;
		
		public global::UILabel Hunter1AimValue;
		
		public global::UILabel Hunter1Moral;
		
		public global::UILabel Hunter1MoralValue;
		
		public global::UILabel Hunter2Name;
		
		public global::UILabel Hunter2Level;
		
		public global::UILabel Hunter2LevelValue;
		
		public global::UILabel Hunter2Sanity;
		
		public global::UILabel Hunter2SanityValue;
		
		public global::UILabel Hunter2Strength;
		
		public global::UILabel Hunter2StrengthValue;
		
		public global::UILabel Hunter2Constitution;
		
		public global::UILabel Hunter2ConstitutionValue;
		
		public global::UILabel Hunter2Intelligence;
		
		public global::UILabel Hunter2IntelligenceValue;
		
		public global::UILabel Hunter2Aim;
		
		public global::UILabel Hunter2AimValue;
		
		public global::UILabel Hunter2Moral;
		
		public global::UILabel Hunter2MoralValue;
		
		public global::UILabel Hunter3Name;
		
		public global::UILabel Hunter3Level;
		
		public global::UILabel Hunter3LevelValue;
		
		public global::UILabel Hunter3Sanity;
		
		public global::UILabel Hunter3SanityValue;
		
		public global::UILabel Hunter3Strength;
		
		public global::UILabel Hunter3StrengthValue;
		
		public global::UILabel Hunter3Constitution;
		
		public global::UILabel Hunter3ConstitutionValue;
		
		public global::UILabel Hunter3Intelligence;
		
		public global::UILabel Hunter3IntelligenceValue;
		
		public global::UILabel Hunter3Aim;
		
		public global::UILabel Hunter3AimValue;
		
		public global::UILabel Hunter3Moral;
		
		public global::UILabel Hunter3MoralValue;
		
		/// <summary>
		/// Salary minus damage from the last Show call. It is negative when damage exceeds salary,
		/// which also turns the CashEarned label red.
		/// </summary>
		[global::UnityEngine.HideInInspector]
		public int CashEarnedValue;
		
		/// <summary>
		/// Stored by Show so that Hide, called later, knows whether to send a mission-done event.
		/// </summary>
		[global::UnityEngine.HideInInspector]
		public bool LevelWon;
		
		/// <summary>
		/// Expects oldHunters to hold at least one hunter, because oldHunters[0] is read while the
		/// dictionary is built and an empty list throws there; entries at index 1 and 2 are
		/// optional. The three trailing flags only choose the feedback category when levelWon is
		/// false, checked in the order allPanicked, allInsane, then the demolish category as the
		/// fallback.
		/// </summary>
		public void Show(int ghostsRemoved, int salary, int damageDealt, bool levelWon, global::System.Collections.Generic.List<global::Selnotor.Ghostcontrol.Management.Hunter> oldHunters, bool allPanicked = false, bool allInsane = false, bool demolished = false)
		{
			global::UITooltip.ShowText(null, "nothing");
			this.LevelWon = levelWon;
			// Open hunter inventories are closed and the lighting refreshed before the window
			// takes over. BlockOtherMenues is added here and is removed only by Hide.
			global::Selnotor.Ghostcontrol.Management.GameManager.GuiReference.HunterInventories.CloseAll();
			global::Selnotor.Ghostcontrol.Management.GameManager.GameTime.UpdateLighting();
			global::Selnotor.Ghostcontrol.Management.GameManager.AddState(global::Selnotor.Ghostcontrol.Management.GameManager.GameState.BlockOtherMenues);
			// Example: salary 500 and damage 200 give 300, which is deposited; salary 100 and
			// damage 250 give -150, so Withdraw receives 150. A result of exactly 0 goes to the
			// Withdraw branch with 0.
			this.CashEarnedValue = salary - damageDealt;
			if (this.CashEarnedValue > 0)
			{
				global::Selnotor.Ghostcontrol.Management.GameManager.Finances.Deposit(this.CashEarnedValue, true);
			}
			else
			{
				global::Selnotor.Ghostcontrol.Management.GameManager.Finances.Withdraw(-this.CashEarnedValue);
			}
			global::UITooltip.ShowText(null, "nothing");
			// Token table for every FormatEx call below. Colour tokens map to names with an s: or
			// l: prefix, [NoColor] maps to the NGUI colour-reset tag [-], and value tokens carry
			// invariant-culture numbers. Gain tokens are wrapped as (+n), and the sanity token
			// shows the loss from the maximum as (-n): Max 100 and CurrentSanity 70 give (-30). At
			// this point only the first hunter's tokens exist, so a template may name Hunter2 or
			// Hunter3 tokens only after the matching branch below has added them.
			global::System.Collections.Generic.Dictionary<string, string> format = new global::System.Collections.Generic.Dictionary<string, string>() {
				{"[HighlightGreen]", "s:HighlightGreen"},
				{"[HighlightGold]", "s:HighlightGold"},
				{"[HighlightRed]", "s:HighlightRed"},
				{"[QuoteStart]", "l:QuoteStart"},
				{"[QuoteEnd]", "l:QuoteEnd"},
				{"[None]", "l:None"},
				{"[NoColor]", "[-]"},
				{"[Currency]", global::Selnotor.Ghostcontrol.Management.GameManager.CitySpecifics.GetString("CurrencySymbol")},
				{"[GhostsRemoved]", ghostsRemoved.ToString(global::System.Globalization.CultureInfo.InvariantCulture)},
				{"[Salary]", salary.ToString(global::System.Globalization.CultureInfo.InvariantCulture)},
				{"[Damage]", damageDealt.ToString(global::System.Globalization.CultureInfo.InvariantCulture)},
				{"[CashEarned]", this.CashEarnedValue.ToString(global::System.Globalization.CultureInfo.InvariantCulture)},
				{"[Hunter1Name]", oldHunters[0].Profile.Name},
				{"[Hunter1LevelUps]", "(+" + oldHunters[0].Profile.LevelUps.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + ")"},
				{"[Hunter1StrengthUps]", "(+" + oldHunters[0].Profile.StrengthUps.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + ")"},
				{"[Hunter1ConstitutionUps]", "(+" + oldHunters[0].Profile.ConstitutionUps.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + ")"},
				{"[Hunter1IntelligenceUps]", "(+" + oldHunters[0].Profile.IntelligenceUps.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + ")"},
				{"[Hunter1AimUps]", "(+" + oldHunters[0].Profile.AimUps.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + ")"},
				{"[Hunter1SanityUps]", "(-" + (oldHunters[0].Profile.Sanity.Max - oldHunters[0].Profile.CurrentSanity).ToString(global::System.Globalization.CultureInfo.InvariantCulture) + ")"},
				{"[Hunter1MoralUps]", "(+" + oldHunters[0].Profile.MoralUps.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + ")"}
			};
			// bbCode is reused as the template for each label in turn; this first one wraps the
			// ghost count in the green highlight.
			string bbCode = "[HighlightGreen][GhostsRemoved][NoColor]";
			this.GhostsRemoved.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			// Third hunter: its tokens are added with Dictionary.Add, which throws on a repeated
			// key. The dictionary is created fresh on each Show, so each of these keys is added
			// once.
			if (oldHunters.Count > 2)
			{
				format.Add("[Hunter3Name]", oldHunters[2].Profile.Name);
				format.Add("[Hunter3LevelUps]", "(+" + oldHunters[2].Profile.LevelUps + ")");
				format.Add("[Hunter3StrengthUps]", "(+" + oldHunters[2].Profile.StrengthUps + ")");
				format.Add("[Hunter3ConstitutionUps]", "(+" + oldHunters[2].Profile.ConstitutionUps + ")");
				format.Add("[Hunter3IntelligenceUps]", "(+" + oldHunters[2].Profile.IntelligenceUps + ")");
				format.Add("[Hunter3AimUps]", "(+" + oldHunters[2].Profile.AimUps + ")");
				format.Add("[Hunter3MoralUps]", "(+" + oldHunters[2].Profile.MoralUps + ")");
				format.Add("[Hunter3SanityUps]", "(-" + (oldHunters[2].Profile.Sanity.Max - oldHunters[2].Profile.CurrentSanity) + ")");
				// The hunter2 panel is switched on here and off in the else branch, so a panel
				// left visible by an earlier, larger team is hidden again.
				this.hunter2.gameObject.SetActive(true);
				// A hunter with CurrentSanity 0 or below is drawn with the Insane sprite and a red
				// name; otherwise the stored portrait and a gold name are used.
				if (oldHunters[2].Profile.CurrentSanity <= 0)
				{
					bbCode = "[HighlightRed][Hunter3Name][NoColor]";
					this.hunter2Portrait.GetComponent<UISprite>().spriteName = "Insane";
				}
				else
				{
					bbCode = "[HighlightGold][Hunter3Name][NoColor]";
					this.hunter2Portrait.GetComponent<UISprite>().spriteName = oldHunters[2].Profile.PortraitIndex.ToString();
				}
				this.Hunter2Name.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				// Each stat follows the same pattern. With no gain (Ups 0 or below) the label
				// shows only the current value; otherwise it shows the value plus the green (+n)
				// token. Example: Level 4 with LevelUps 1 gives 4 followed by a green (+1).
				if (oldHunters[2].Profile.LevelUps <= 0)
				{
					bbCode = oldHunters[2].Profile.Level.ToString();
				}
				else
				{
					bbCode = oldHunters[2].Profile.Level + "[HighlightGreen][Hunter3LevelUps][NoColor]";
				}
				this.Hunter2LevelValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				// Sanity is compared with its maximum instead of a gain count. At full sanity only
				// the number is shown; otherwise the number is followed by the red (-n) loss
				// token.
				if (oldHunters[2].Profile.Sanity.Max == oldHunters[2].Profile.CurrentSanity)
				{
					bbCode = oldHunters[2].Profile.CurrentSanity.ToString();
				}
				else
				{
					bbCode = oldHunters[2].Profile.CurrentSanity + "[HighlightRed][Hunter3SanityUps][NoColor]";
				}
				this.Hunter2SanityValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[2].Profile.StrengthUps <= 0)
				{
					bbCode = oldHunters[2].Profile.CurrentStrength.ToString();
				}
				else
				{
					bbCode = oldHunters[2].Profile.CurrentStrength.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter3StrengthUps][NoColor]";
				}
				this.Hunter2StrengthValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[2].Profile.ConstitutionUps <= 0)
				{
					bbCode = oldHunters[2].Profile.CurrentConstitution.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[2].Profile.CurrentConstitution.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter3ConstitutionUps][NoColor]";
				}
				this.Hunter2ConstitutionValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[2].Profile.IntelligenceUps <= 0)
				{
					bbCode = oldHunters[2].Profile.CurrentIntelligence.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[2].Profile.CurrentIntelligence.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter3IntelligenceUps][NoColor]";
				}
				this.Hunter2IntelligenceValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[2].Profile.AimUps <= 0)
				{
					bbCode = oldHunters[2].Profile.CurrentAim.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[2].Profile.CurrentAim.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter3AimUps][NoColor]";
				}
				this.Hunter2AimValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[2].Profile.MoralUps <= 0)
				{
					bbCode = oldHunters[2].Profile.CurrentMoral.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[2].Profile.CurrentMoral.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter3MoralUps][NoColor]";
				}
				this.Hunter2MoralValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			}
			else
			{
				this.hunter2.gameObject.SetActive(false);
			}
			// Second hunter, same layout as above but written to the hunter3 panel and the Hunter3
			// labels; the panel is hidden when only one hunter took part.
			if (oldHunters.Count > 1)
			{
				this.hunter3.gameObject.SetActive(true);
				format.Add("[Hunter2Name]", oldHunters[1].Profile.Name);
				format.Add("[Hunter2LevelUps]", "(+" + oldHunters[1].Profile.LevelUps + ")");
				format.Add("[Hunter2StrengthUps]", "(+" + oldHunters[1].Profile.StrengthUps + ")");
				format.Add("[Hunter2ConstitutionUps]", "(+" + oldHunters[1].Profile.ConstitutionUps + ")");
				format.Add("[Hunter2IntelligenceUps]", "(+" + oldHunters[1].Profile.IntelligenceUps + ")");
				format.Add("[Hunter2AimUps]", "(+" + oldHunters[1].Profile.AimUps + ")");
				format.Add("[Hunter2MoralUps]", "(+" + oldHunters[1].Profile.MoralUps + ")");
				format.Add("[Hunter2SanityUps]", "(-" + (oldHunters[1].Profile.Sanity.Max - oldHunters[1].Profile.CurrentSanity) + ")");
				if (oldHunters[1].Profile.CurrentSanity <= 0)
				{
					bbCode = "[HighlightRed][Hunter2Name][NoColor]";
					this.hunter3Portrait.GetComponent<UISprite>().spriteName = "Insane";
				}
				else
				{
					this.hunter3Portrait.GetComponent<UISprite>().spriteName = oldHunters[1].Profile.PortraitIndex.ToString();
					bbCode = "[HighlightGold][Hunter2Name][NoColor]";
				}
				this.Hunter3Name.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[1].Profile.LevelUps <= 0)
				{
					bbCode = oldHunters[1].Profile.Level.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[1].Profile.Level.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter2LevelUps][NoColor]";
				}
				this.Hunter3LevelValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[1].Profile.Sanity.Max == oldHunters[1].Profile.CurrentSanity)
				{
					bbCode = oldHunters[1].Profile.CurrentSanity.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[1].Profile.CurrentSanity.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightRed][Hunter2SanityUps][NoColor]";
				}
				this.Hunter3SanityValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[1].Profile.StrengthUps <= 0)
				{
					bbCode = oldHunters[1].Profile.CurrentStrength.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[1].Profile.CurrentStrength.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter2StrengthUps][NoColor]";
				}
				this.Hunter3StrengthValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[1].Profile.ConstitutionUps <= 0)
				{
					bbCode = oldHunters[1].Profile.CurrentConstitution.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[1].Profile.CurrentConstitution.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter2ConstitutionUps][NoColor]";
				}
				this.Hunter3ConstitutionValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[1].Profile.IntelligenceUps <= 0)
				{
					bbCode = oldHunters[1].Profile.CurrentIntelligence.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[1].Profile.CurrentIntelligence.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter2IntelligenceUps][NoColor]";
				}
				this.Hunter3IntelligenceValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[1].Profile.AimUps <= 0)
				{
					bbCode = oldHunters[1].Profile.CurrentAim.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[1].Profile.CurrentAim.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter2AimUps][NoColor]";
				}
				this.Hunter3AimValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
				if (oldHunters[1].Profile.MoralUps <= 0)
				{
					bbCode = oldHunters[1].Profile.CurrentMoral.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					bbCode = oldHunters[1].Profile.CurrentMoral.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter2MoralUps][NoColor]";
				}
				this.Hunter3MoralValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			}
			else
			{
				this.hunter3.gameObject.SetActive(false);
			}
			// The first hunter is required, so its block has no count check and no panel toggle;
			// its tokens were already placed in the initial dictionary.
			if (oldHunters[0].Profile.CurrentSanity <= 0)
			{
				bbCode = "[HighlightRed][Hunter1Name][NoColor]";
				this.hunter1Portrait.GetComponent<UISprite>().spriteName = "Insane";
			}
			else
			{
				this.hunter1Portrait.GetComponent<UISprite>().spriteName = oldHunters[0].Profile.PortraitIndex.ToString();
				bbCode = "[HighlightGold][Hunter1Name][NoColor]";
			}
			this.Hunter1Name.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			if (oldHunters[0].Profile.LevelUps <= 0)
			{
				bbCode = oldHunters[0].Profile.Level.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				bbCode = oldHunters[0].Profile.Level + "[HighlightGreen][Hunter1LevelUps][NoColor]";
			}
			this.Hunter1LevelValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			// Example: Max 100 with CurrentSanity 100 shows 100; CurrentSanity 60 shows 60
			// followed by a red (-40).
			if (oldHunters[0].Profile.Sanity.Max == oldHunters[0].Profile.CurrentSanity)
			{
				bbCode = oldHunters[0].Profile.CurrentSanity.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				bbCode = oldHunters[0].Profile.CurrentSanity + "[HighlightRed][Hunter1SanityUps][NoColor]";
			}
			this.Hunter1SanityValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			if (oldHunters[0].Profile.StrengthUps <= 0)
			{
				bbCode = oldHunters[0].Profile.CurrentStrength.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				bbCode = oldHunters[0].Profile.CurrentStrength + "[HighlightGreen][Hunter1StrengthUps][NoColor]";
			}
			this.Hunter1StrengthValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			if (oldHunters[0].Profile.ConstitutionUps <= 0)
			{
				bbCode = oldHunters[0].Profile.CurrentConstitution.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				bbCode = oldHunters[0].Profile.CurrentConstitution + "[HighlightGreen][Hunter1ConstitutionUps][NoColor]";
			}
			this.Hunter1ConstitutionValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			if (oldHunters[0].Profile.IntelligenceUps <= 0)
			{
				bbCode = oldHunters[0].Profile.CurrentIntelligence.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				bbCode = oldHunters[0].Profile.CurrentIntelligence + "[HighlightGreen][Hunter1IntelligenceUps][NoColor]";
			}
			this.Hunter1IntelligenceValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			if (oldHunters[0].Profile.AimUps <= 0)
			{
				bbCode = oldHunters[0].Profile.CurrentAim.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				bbCode = oldHunters[0].Profile.CurrentAim.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter1AimUps][NoColor]";
			}
			this.Hunter1AimValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			if (oldHunters[0].Profile.MoralUps <= 0)
			{
				bbCode = oldHunters[0].Profile.CurrentMoral.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				bbCode = oldHunters[0].Profile.CurrentMoral.ToString(global::System.Globalization.CultureInfo.InvariantCulture) + "[HighlightGreen][Hunter1MoralUps][NoColor]";
			}
			this.Hunter1MoralValue.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			// Salary is always green and damage always red, and both are prefixed by the currency
			// symbol from CitySpecifics.
			bbCode = "[HighlightGreen][Currency][Salary][NoColor]";
			this.Salary.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			bbCode = "[HighlightRed][Currency][Damage][NoColor]";
			this.DamageDealt.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			// Zero counts as a gain here and is shown green, although Finances handled it through
			// the Withdraw branch.
			if (this.CashEarnedValue >= 0)
			{
				bbCode = "[HighlightGreen][Currency][CashEarned][NoColor]";
			}
			else
			{
				bbCode = "[HighlightRed][Currency][CashEarned][NoColor]";
			}
			this.CashEarned.text = global::Garvetra.Helper.Strings.FormatEx(bbCode, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			global::Selnotor.Ghostcontrol.Management.GameManager.AddState(global::Selnotor.Ghostcontrol.Management.GameManager.GameState.BlockOtherMenues);
			// The winning or losing animation prefix comes from Settings. spriteName is set to the
			// prefix plus 1 so the sprite starts on the frame carrying that suffix.
			this.AnimatedSprite.namePrefix = levelWon ? global::Selnotor.Ghostcontrol.Management.GameManager.Settings.GetString("CompletionAnimationWon") : global::Selnotor.Ghostcontrol.Management.GameManager.Settings.GetString("CompletionAnimationLost");
			// The frame rate is read from Settings as an integer, and loop is set so the animation
			// repeats.
			this.AnimatedSprite.framesPerSecond = global::Selnotor.Ghostcontrol.Management.GameManager.Settings.GetInteger("CompletionAnimationFPS");
			this.AnimatedSprite.loop = true;
			this.AnimatedSprite.GetComponent<UISprite>().spriteName = this.AnimatedSprite.namePrefix + "1";
			// The feedback category is chosen by outcome. CompletionSuccess is used when won;
			// otherwise CompletionFailedPanicked, CompletionFailedInsane or
			// CompletionFailedDemolish, with allPanicked checked before allInsane. GetIDs is given
			// the game database, the Localization table, the Identifier column and a Category
			// filter.
			global::System.Collections.Generic.List<string> customerFeedbackIDs = new global::System.Collections.Generic.List<string>();
			if (levelWon)
			{
				customerFeedbackIDs = global::Garvetra.Helper.DatabaseHelper.GetIDs<string>(global::Selnotor.Ghostcontrol.Management.GameManager.GameDb, "Localization", "Identifier", new string[] {
					"Category"
				}, new object[] {
					"CompletionSuccess"
				});
			}
			else
			{
				if (allPanicked)
				{
					customerFeedbackIDs = global::Garvetra.Helper.DatabaseHelper.GetIDs<string>(global::Selnotor.Ghostcontrol.Management.GameManager.GameDb, "Localization", "Identifier", new string[] {
						"Category"
					}, new object[] {
						"CompletionFailedPanicked"
					});
				}
				else
				{
					if (allInsane)
					{
						customerFeedbackIDs = global::Garvetra.Helper.DatabaseHelper.GetIDs<string>(global::Selnotor.Ghostcontrol.Management.GameManager.GameDb, "Localization", "Identifier", new string[] {
							"Category"
						}, new object[] {
							"CompletionFailedInsane"
						});
					}
					else
					{
						customerFeedbackIDs = global::Garvetra.Helper.DatabaseHelper.GetIDs<string>(global::Selnotor.Ghostcontrol.Management.GameManager.GameDb, "Localization", "Identifier", new string[] {
							"Category"
						}, new object[] {
							"CompletionFailedDemolish"
						});
					}
				}
			}
			// The first ID after the Shuffle call is used, so the chosen category must yield at
			// least one ID or indexing [0] throws.
			global::Garvetra.Helper.Collections.Shuffle<string>(customerFeedbackIDs);
			this.CustomerFeedback.text = global::Selnotor.Ghostcontrol.Management.GameManager.Localization.GetString(customerFeedbackIDs[0]);
			// The looked-up quote goes through FormatEx with the full token table, so values such
			// as [CashEarned] or the hunter names are available to it.
			this.CustomerFeedback.text = global::Garvetra.Helper.Strings.FormatEx(this.CustomerFeedback.text, format, global::Selnotor.Ghostcontrol.Management.GameManager.DefaultResources);
			// The cursor is reset and the root activated last, after every label holds its final
			// text.
			global::Selnotor.Ghostcontrol.Management.GameManager.CursorManager.ResetToDefault();
			this.Main.SetActive(true);
		}
		
		/// <summary>
		/// Closes without sending a story event and without removing BlockOtherMenues, unlike Hide.
		/// </summary>
		public void ForceHide()
		{
			this.Main.SetActive(false);
		}
		
		/// <summary>
		/// Only a won mission notifies the story controller: a LevelSetting of Boss sends
		/// OnBossLevelDone, and any other setting sends OnMissionDone. An object tagged
		/// StoryController with a PlayMakerFSM must exist, since the lookup result is used
		/// directly.
		/// </summary>
		public void Hide()
		{
			this.Main.SetActive(false);
			if (this.LevelWon)
			{
				if (global::Selnotor.Ghostcontrol.Management.GameManager.Level.LevelSetting.Equals("Boss"))
				{
					global::UnityEngine.GameObject.FindGameObjectWithTag("StoryController").GetComponent<PlayMakerFSM>().SendEvent("OnBossLevelDone");
				}
				else
				{
					global::UnityEngine.GameObject.FindGameObjectWithTag("StoryController").GetComponent<PlayMakerFSM>().SendEvent("OnMissionDone");
				}
			}
			// Releases the BlockOtherMenues state added in Show, through the delayed variant,
			// whether or not the level was won.
			global::Selnotor.Ghostcontrol.Management.GameManager.RemoveStateDelayed(global::Selnotor.Ghostcontrol.Management.GameManager.GameState.BlockOtherMenues);
		}
	}
}
