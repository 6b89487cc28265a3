/*
 * Keeps the in-game news feed. The constructor loads every News row for the current city plus the
 * rows with City 0. UpdateNews draws one eligible entry at random, and PublishNews adds a specific
 * entry by its ID. Published IDs build up in PublishedNews, and OpenLatest and OpenNews show the
 * entry at CurrentEntryIndex on the smartphone's news page, looking up and localizing its headline
 * and text again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;
using SimpleSQL;
using Garvetra.Helper;
using UnityEngine;
using GameTime = Selnotor.Ghostcontrol.GameMechanics.GameTime;

public class Newspaper
{
    /// <summary>
    /// One News row; only its ID goes into PublishedNews, while the other fields drive selection in
    /// UpdateNews.
    /// </summary>
    public class Entry
    {
        public int ID;
        public GameManager.City City;
        public string ThreadName;
        public int ThreadOrder;
        public bool Repeatable;
        public int TriggerID;

        public string HeadlineID;
        public string TextID;

        public bool Published;

        public Entry()
        {
            Published = false;
        }

        /// <summary>
        /// City is read as an integer and cast to the enum. A Repeatable value of 1 means true, and
        /// 0 is passed as the default for both Repeatable and TriggerID.
        /// </summary>
        public void LoadFromQuery(SimpleDataRow row)
        {
            ID = DatabaseHelper.Get<int>(row, "NewsID");
            City = (GameManager.City)DatabaseHelper.Get<int>(row, "City");
            ThreadName = DatabaseHelper.Get<string>(row, "Threadname");
            ThreadOrder = DatabaseHelper.Get<int>(row, "ThreadOrder");
            Repeatable = DatabaseHelper.Get(row, "Repeatable", 0) == 1;
            TriggerID = DatabaseHelper.Get(row, "TriggerID", 0);
            HeadlineID = DatabaseHelper.Get<string>(row, "HeadlineIdentifier");
            TextID = DatabaseHelper.Get<string>(row, "TextIdentifier");
        }
    }

    public List<Entry> AvailableNews;
    public List<int> PublishedNews;

    private int _currentEntryIndex;

    public Newspaper()
    {
        AvailableNews = new List<Entry>();
        PublishedNews = new List<int>();

        LoadNews();
    }

    /// <summary>
    /// The setter clamps to the index range of GameManager.Newspaper's PublishedNews list, not
    /// necessarily this object's list.
    /// </summary>
    public int CurrentEntryIndex
    {
        get { return _currentEntryIndex; }
        set
        {
            _currentEntryIndex = Mathf.Clamp(value, 0, GameManager.Newspaper.PublishedNews.Count - 1);
        }
    }

    /// <summary>
    /// Rebuilds AvailableNews from the database, so entries that UpdateNews removed come back after
    /// a reload.
    /// </summary>
    public void LoadNews()
    {
        AvailableNews.Clear();

        SimpleDataTable result = GameManager.GameDb.QueryGeneric(
            "SELECT * FROM News WHERE (City = ? OR City = 0)",
            (int)GameManager.CurrentCity);

        foreach (var row in result.rows)
        {
            Entry entry = new Entry();
            entry.LoadFromQuery(row);

            AvailableNews.Add(entry);
        }
    }

    /// <summary>
    /// Pauses the game clock, publishes one random eligible entry and opens it non-silently.
    /// </summary>
    public void UpdateNews()
    {
        if (AvailableNews.Count == 0)
            return;

        GameManager.GameTime.Speed = GameTime.SimulationSpeed.Pause;

        // Finds the lowest ThreadOrder for each named thread; entries with an empty ThreadName are
        // unthreaded and are left out here.
        var minThreads = AvailableNews
            .Where(x => x.ThreadName != String.Empty)
            .GroupBy(p => p.ThreadName)
            .Select(g => new { ThreadName = g.Key, Thread = g.Min(p => p.ThreadOrder) })
            .AsEnumerable()
            .ToDictionary(p => p.ThreadName, p => p.Thread);

        // Eligible entries are the unthreaded ones plus, for each thread, only its lowest-order
        // entry. Example: a thread with orders 1, 2 and 3 offers only order 1. Once that
        // non-repeatable entry is removed below, order 2 becomes the minimum on the next call.
        var currentNews = AvailableNews
            .Where(p => p.ThreadName == String.Empty || p.ThreadOrder == minThreads[p.ThreadName])
            .ToList();

        currentNews.Shuffle();

        Entry selection = currentNews[0];

        PublishedNews.Add(selection.ID);

        selection.Published = true;
        
        // A repeatable entry stays in AvailableNews, so its thread never moves past it and the
        // entry can be drawn again.
        if (!selection.Repeatable)
        {
            AvailableNews.Remove(selection);
        }
       
        OpenLatest(false);
    }

    /// <summary>
    /// Publishes the entry with the given ID whether or not it is in AvailableNews, and throws
    /// ArgumentOutOfRangeException when no row has that ID. A ringing smartphone call is closed
    /// first.
    /// </summary>
    public void PublishNews(int id, bool silent)
    {
        SimpleDataTable result = GameManager.GameDb.QueryGeneric("SELECT * FROM News WHERE NewsID = ?", id);

        if (result.rows.Count == 0)
            throw new ArgumentOutOfRangeException();

        if (GameManager.Smartphone != null && GameManager.Smartphone.isRinging)
            GameManager.Smartphone.CloseCall();

        Entry entry = new Entry();
        entry.LoadFromQuery(result.rows[0]);

        PublishedNews.Add(entry.ID);
        entry.Published = true;

        OpenLatest(silent);
    }

    /// <summary>
    /// Points CurrentEntryIndex at the newest published ID and displays it.
    /// </summary>
    public void OpenLatest(bool silent)
    {
        CurrentEntryIndex = PublishedNews.Count - 1;
        OpenNews(silent);
    }

    /// <summary>
    /// Get's the headline and the text of this news entry.
    /// This string should be localized using the <see cref="Localization"/> class.
    /// </summary>
    /// <param name="id">ID of the news to open</param>
    /// <param name="headline">Key of the localized headline object</param>
    /// <param name="content">Key of the localized content object</param>
    /// <returns>true if the entry has been found; otherwise false</returns>
    private bool GetNewsIdentifier(int id, out string headline, out string content)
    {
        SimpleDataTable result = GameManager.GameDb.QueryGeneric("SELECT * FROM News WHERE NewsID = ?", id);

        if (result.rows.Count == 0)
        {
            headline = String.Empty;
            content = String.Empty;

            return false;
        }

        // Fetch the data for the headline and the content
        headline = DatabaseHelper.Get<string>(result.rows[0], "HeadlineIdentifier");
        content = DatabaseHelper.Get<string>(result.rows[0], "TextIdentifier");

        return true;
    }

    /// <summary>
    /// Returns early when the index is past the end or the game is not in play mode. The scroll
    /// reset, showing the smartphone and the sound happen only when the call is not silent and more
    /// than one entry is published, so the first published entry only updates the page. The arrows
    /// are set whenever both early checks pass, even if the ID has no row.
    /// </summary>
    public void OpenNews(bool silent = true)
    {
        if (CurrentEntryIndex >= PublishedNews.Count)
            return;

        if (!Application.isPlaying)
            return;

        string headline, text;
        if (GetNewsIdentifier(PublishedNews[CurrentEntryIndex], out headline, out text))
        {
            GameManager.GuiReference.MainGui.Smartphone.SwitchPage(Selnotor.Ghostcontrol.Management.Smartphone.SmartphonePage.News, true);

            GameManager.GuiReference.MainGui.Smartphone.NewspaperContent.Heading.text =  GameManager.Localization.GetString(headline);
            GameManager.GuiReference.MainGui.Smartphone.NewspaperContent.Content.text = GameManager.Localization.GetString(text);

            if (PublishedNews.Count > 1 && !silent)
            {
                GameManager.GuiReference.MainGui.Smartphone.NewspaperContent.DragPanel.ResetPosition();
                
                GameManager.ToggleSmartphone.Show();
                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.NewNewspaper, SoundGroup.Effects);
            }
        }

        // Blende die richtigen Pfeile ein
        GameManager.GuiReference.MainGui.Smartphone.NewspaperControls.ArrowLeft.enabled = CurrentEntryIndex > 0;
        GameManager.GuiReference.MainGui.Smartphone.NewspaperControls.ArrowRight.enabled = CurrentEntryIndex < PublishedNews.Count-1;
    }
}
