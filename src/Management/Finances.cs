/*
 * Holds the player's money balance and mirrors every change into the main GUI budget display,
 * including an end-of-week projection. It subscribes to the game-time simulator's day event and
 * deducts salaries plus headquarters rent every seventh day. Two weekly charges in a row that
 * leave the balance negative show the game-over screen. It also derives a fluctuating fuel price
 * from the in-game clock and formats money amounts using city and settings values.
 */
using System;
using System.Linq;
using Selnotor.Ghostcontrol.Inventory;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Management
{
    public class Finances
    {
        #region fields

        /// <summary>
        /// Backing value for Balance. Writes should go through Balance so the GUI text and trend
        /// refresh.
        /// </summary>
        private int _balance;
        /// <summary>
        /// Set at each weekly charge to whether the balance ended negative. It is read at the next
        /// charge to decide on game over.
        /// </summary>
        public bool HasOverdrawnAccount;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Finances"/> class.
        /// </summary>
        public Finances()
        {
            // GameManager.GameTimeSimulator must already exist when a Finances is constructed.
            GameManager.GameTimeSimulator.OnNextDay += OnNextDay;
        }

        /// <summary>
        /// Sums the salary of every HunterItem in the roster and in the car seats, skipping other
        /// item types, then adds the current HQ rent. For example, hunters paid 300 and 200 with
        /// rent 500 give 1000.
        /// </summary>
        private int WeeklyCosts()
        {
            int costs = 0;

            // calculate salary
            // Get all HunterItems from the Roster
            foreach (var item in GameManager.Roster.Contents.Where(kv => kv.Value is HunterItem).Select(kv => kv.Value as HunterItem))
            {
                costs += item.ReferencedHunter.Profile.Salary;
            }
            foreach (var item in GameManager.CarSeats.Contents.Where(kv => kv.Value is HunterItem).Select(kv => kv.Value as HunterItem))
            {
                costs += item.ReferencedHunter.Profile.Salary;
            }

            int rent = GameManager.CurrentHQ.Rent;

            return costs + rent;

        }

        #region events

        private void OnNextDay()
        {
            _daycount++;

            // Example: a charge that leaves the balance at -100 sets HasOverdrawnAccount. If the
            // next week's charge leaves it at -600, game over is shown. If the balance is back at
            // 0 or above by then, the flag clears.
            if (_daycount == 7)
            {
                _daycount = 0;

                Withdraw(WeeklyCosts());

                if (HasOverdrawnAccount && Balance < 0)
                {
                    GameManager.GuiReference.GameOver.Show();
                }

                HasOverdrawnAccount = Balance < 0;
            }
        }

        #endregion
        public int Balance
        {
            get
            {
                return _balance;
            }
            set
            {
                _balance = value;
                // Every assignment rebuilds the budget text and calls UpdateTrend, which
                // recomputes WeeklyCosts over both rosters.
                GameManager.GuiReference.MainGui.Budget.CurrentValue.text = GetColoredMoneyText(value);
                UpdateTrend();
            }
        }

        public float CurrentGasPrice
        {
            get
            {
                float basePrice = GameManager.Settings.GetFloat("FuelBasePrice");
                // x is the game clock's hours counted from DateTime.MinValue, scaled by 0.1, so
                // the price curve advances one unit every 10 in-game hours.
                float priceChange = GasPriceChange((float) (TimeSpan.FromTicks(GameManager.GameTimeSimulator.DateTime.Ticks).TotalHours*0.1f));
                return basePrice + priceChange;
            }
        }

        public float GasPriceChange(float x)
        {
            // Each sine term is bounded, so the result stays roughly within -0.21 to 0.31. At x =
            // 0 only sin(cos 0) = sin 1 ≈ 0.841 is nonzero, giving about 0.134.
            return (float)(0.1f*(Mathf.Sin(0.5f*x) + 0.5f*Mathf.Sin(3f*x) + 0.3f*Mathf.Sin(5f*x) + Math.Sin(Mathf.Cos(x)))+0.05f);
        }

		public int FillPrice
		{
			get
			{
				// Example: capacity 60 and current fuel 12.7 floor to 12, so 48 units at price
				// 1.25 cost 60.
				return Mathf.RoundToInt((GameManager.CurrentCar.Stats.FuelCapacity - Mathf.FloorToInt(GameManager.CurrentCar.CurrentFuel)) * CurrentGasPrice);
			}
		}

        /// <summary>
        /// Gets the amount of days left for this week.
        /// </summary>
        public int RestDaysInWeek
        {
            // Gives 1 to 7 while _daycount stays within 0 to 6, as OnNextDay keeps it.
            get { return 7 - _daycount; }
        }

        public string GetColoredMoneyText(int money)
        {
            string symbol = GameManager.CitySpecifics.GetString("CurrencySymbol");
            string color = GameManager.Settings.GetString( money >= 0 ? "CurrencyColorPlus" : "CurrencyColorMinus");

            // Zero counts as positive. Example: -50 with the symbol on the left becomes the minus
            // color, then the symbol, then -50, then "[-]".
            return GameManager.Settings.GetBool("CurrencySymbolLeft") ? String.Concat(color, symbol, money, "[-]") : String.Concat(color, money, symbol, "[-]");
        }

        public string GetMoneyText(int money)
        {
            string symbol = GameManager.CitySpecifics.GetString("CurrencySymbol");
            
            return GameManager.Settings.GetBool("CurrencySymbolLeft") ? String.Concat(symbol, money) : String.Concat(money, symbol);
        }


        /// <summary>
        /// Determines whether this instance can afford a specified price.
        /// </summary>
        /// <param name="price">The price.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can afford the specified price; otherwise, <c>false</c>.
        /// </returns>
        public bool CanAfford(int price)
        {
            // A price equal to the balance is affordable.
            return Balance >= price;
        }
        /// <summary>
        /// Adjusts the balance by a specified amount (e.g. bought a weapon for 2.500) and calls up the HUDText.
        /// </summary>
        public void Withdraw(int amount)
        {
            // Balance is not checked against the amount, so it can go negative; the weekly
            // overdraft check depends on that.
            Balance -= amount;
            GameManager.SoundManager.Play2DSound(Sounds.Cashout, SoundGroup.Effects);
            GameManager.ScrollingCombatText.HUDText(GetMoneyText(-amount), Color.red, 1f);
        }
        /// <summary>
        /// Incrementally increases the balance by a specified amount (e.g. sold an artifact for 1.200)  and calls up the HUDText.
        /// </summary>
        public void Deposit(int amount, bool statistics)
        {
            Balance += amount;

            GameManager.SoundManager.Play2DSound(Sounds.Cashout, SoundGroup.Effects);
            GameManager.ScrollingCombatText.HUDText(GetMoneyText(amount), Color.green, 1f);

            // Only deposits flagged for statistics add to MoneyCollected and trigger the
            // achievement check with the new balance.
            if (statistics)
            {
                GameManager.Statistics.MoneyCollected += amount;
                GameManager.AchievementController.AchievementMoney(Balance);
            }
        }

        public void UpdateTrend()
        {
            // Shows what the balance would be after this week's salaries and rent.
            GameManager.GuiReference.MainGui.Budget.EndOfWeekValue.text = GetColoredMoneyText(Balance - WeeklyCosts());
        }

        /// <summary>
        /// Days counted since the last weekly charge.
        /// </summary>
        public int _daycount;


    }
}
