using System;
using Garvetra.Core;

namespace Selnotor.Ghostcontrol.GameMechanics
{
    /// <summary>
    /// The in-game calendar. GameTime moves it forward minute by minute; listeners hear of every move,
    /// every new hour and every new day.
    /// </summary>
    public class GameTimeSimulator
    {
        private const int NightBegins = 20;
        private const int DayBegins = 6;

        public NotifyEvent OnNextHour = () => { };
        public NotifyEvent OnNextDay = () => { };
        public NotifyEvent OnMove = () => { };
        public NotifyEvent OnChange = () => { };

        /// <summary>
        /// A new game starts at 08:00, which is daytime.
        /// </summary>
        private static readonly DateTime StartOfGame = new DateTime(2014, 1, 1, 8, 0, 0);

        private DateTime _dateTime = StartOfGame;

        public DateTime DateTime
        {
            get { return _dateTime; }
        }

        public bool IsNighttime
        {
            // The night runs from 20:00 to 05:59. It wraps past midnight, so either bound alone
            // makes it night.
            get { return _dateTime.Hour >= NightBegins || _dateTime.Hour < DayBegins; }
        }

        /// <summary>
        /// How much of the day has passed since midnight, from 0 to 1.
        /// </summary>
        public float PercentageOfDay
        {
            // For example, 18:00 gives 1080 / 1440 = 0.75.
            get { return (float) (_dateTime.TimeOfDay.TotalMinutes / TimeSpan.FromDays(1).TotalMinutes); }
        }

        public int getHour()
        {
            return _dateTime.Hour;
        }

        public void MoveByHours(int hours)
        {
            MoveByMinutes(hours * 60);
        }

        public void MoveByMinutes(int minutes)
        {
            // Raises OnNextHour once for each full hour crossed. For example, 08:30 + 150 minutes
            // = 11:00 raises it for 09:00, 10:00 and 11:00, and OnNextDay only for 00:00. A zero
            // or negative move raises none.
            DateTime previous = _dateTime;
            _dateTime = _dateTime.AddMinutes(minutes);

            // every full hour passed
            for (DateTime hour = previous.Date.AddHours(previous.Hour + 1); hour <= _dateTime; hour = hour.AddHours(1))
            {
                OnNextHour();
                if (hour.Hour == 0)
                    OnNextDay();
            }

            // OnMove is raised only here; OnChange is also raised by Set and Reset.
            OnMove();
            OnChange();
        }

        /// <summary>
        /// Sets the calendar, e.g. when a savegame is loaded. No hour or day passes.
        /// </summary>
        public void Set(int year, int day, int month, int hour, int minute)
        {
            // Set takes the day before the month, while the DateTime constructor takes the month
            // first.
            _dateTime = new DateTime(year, month, day, hour, minute, 0);
            OnChange();
        }

        /// <summary>
        /// Sets the calendar back to the first morning, for a new game. No hour or day passes.
        /// </summary>
        public void Reset()
        {
            _dateTime = StartOfGame;
            OnChange();
        }
    }
}
