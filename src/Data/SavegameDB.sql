-- Ghostcontrol savegame database: the tables the savegames are kept in; creates only what is missing.
CREATE TABLE IF NOT EXISTS Savegames (SavegameID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS Singletons (SavegameID INTEGER NOT NULL, Key TEXT NOT NULL, Value TEXT, PRIMARY KEY (SavegameID, Key));
CREATE TABLE IF NOT EXISTS KnownNewspapers (SavegameID INTEGER NOT NULL, EntryID INTEGER NOT NULL, NewspaperID INTEGER, PRIMARY KEY (SavegameID, EntryID));
CREATE TABLE IF NOT EXISTS Inventories (SavegameID INTEGER NOT NULL, InventoryID INTEGER NOT NULL, SlotID INTEGER NOT NULL, Type TEXT, ItemID INTEGER, PRIMARY KEY (SavegameID, InventoryID, SlotID));
CREATE TABLE IF NOT EXISTS Hunters (SavegameID INTEGER NOT NULL, HunterID INTEGER NOT NULL, InventoryID INTEGER, PortraitID INTEGER, ProfileType INTEGER,
	StrengthMax INTEGER, ConstitutionMax INTEGER, IntelligenceMax INTEGER, AimMax INTEGER, MoralMax INTEGER, CurrentSanity INTEGER, SanityMax INTEGER,
	StrengthEP INTEGER, ConstitutionEP INTEGER, IntelligenceEP INTEGER, AimEP INTEGER, MoralEP INTEGER, IsMale INTEGER, Level INTEGER, LearnedPoints INTEGER,
	Name TEXT, PRIMARY KEY (SavegameID, HunterID));
CREATE TABLE IF NOT EXISTS HunterDebuffs (SavegameID INTEGER NOT NULL, HunterID INTEGER NOT NULL, EffectID INTEGER, ParamS TEXT, ParamI INTEGER);
