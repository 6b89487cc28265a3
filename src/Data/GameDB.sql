-- Ghostcontrol game database: schema and content, loaded into a fresh SQLite database when the game starts.
-- Rooms: Pattern rows are A, B, ... (southwards), columns 1, 2, ... (eastwards); LevelContents X/Y is the position of the room's field A1.
CREATE TABLE Settings (Key TEXT PRIMARY KEY, Value TEXT);
INSERT INTO Settings VALUES
('StartingCity', 'London'),
('DefaultGamePhase', '1'),
('StartingMoney', '10000'),
('DefaultCar', '1'),
('DBVersion', '1.0'),
('HighlightBlue', '[5ab4ff]'),
('HighlightGreen', '[8ce068]'),
('HighlightGold', '[ffd34d]'),
('HighlightRed', '[ff5a50]'),
('HighlightOrange', '[ffa040]'),
('BulletText', '•'),
('CompletionAnimationWon', 'CompletionWon'),
('CompletionAnimationLost', 'CompletionLost'),
('CompletionAnimationFPS', '10'),
('HunterZOffset', '-0.5'),
('MarkerLowZOffset', '0.5'),
('SellFactor', '0.5'),
('HUDTextAnimationDuration', '1'),
('CripplingStrikeDebuffAmount', '10'),
('CurseDebuffAmount', '10'),
('BadCurseDebuffAmount', '20'),
('WeakeningStrikeDebuffAmount', '10'),
('GhostTankUpgradeCosts', '2000'),
('SalaryPercentage', '0.1'),
('TowCosts', '150'),
('PhoneCallAnswerColor', '[5ab4ff]'),
('SlotTrash', 'SlotTrash'),
('FuelBasePrice', '1.5'),
('CurrencyColorPlus', '[8ce068]'),
('CurrencyColorMinus', '[ff5a50]'),
('CurrencySymbolLeft', 'True'),
('LanguageWarningEnglish', 'Restart the game to change the language.'),
('LanguageWarningGerman', 'Starte das Spiel neu, um die Sprache zu wechseln.'),
('LanguageWarningFrench', 'Redémarrez le jeu pour changer de langue.'),
('GlobalSpeedFactor', '1'),
('LevelUpPointsRequired', '100'),
('PriceRemoveDebuff', '100'),
('PriceRestoreSanityPoint', '2');
CREATE TABLE Localization (Identifier TEXT PRIMARY KEY, Category TEXT, eng TEXT, deu TEXT, fra TEXT);
INSERT INTO Localization VALUES
('AchievementDarknessHeader', NULL, 'Afraid of the Light', 'Lichtscheu', 'Peur de la lumière'),
('AchievementDarkness', NULL, 'Win a mission without switching on a light.', 'Gewinne einen Einsatz, ohne das Licht einzuschalten.', 'Gagnez une mission sans allumer la lumière.'),
('AchievementEnvironmentHeader', NULL, 'Seen It All', 'Alles gesehen', 'Tout vu'),
('AchievementEnvironment', NULL, 'Complete missions in a house, an office, the subway, a restaurant, a park and a graveyard.', 'Erledige Einsätze in Haus, Büro, U-Bahn, Restaurant, Park und Friedhof.', 'Terminez des missions dans une maison, un bureau, le métro, un restaurant, un parc et un cimetière.'),
('AchievementExplorerHeader', NULL, 'Explorer', 'Entdecker', 'Explorateur'),
('AchievementExplorer', NULL, 'Uncover every room of a building.', 'Decke jeden Raum eines Gebäudes auf.', 'Découvrez toutes les pièces d''un bâtiment.'),
('AchievementGhostCaught1Header', NULL, 'Ghost Spotter', 'Geistersichter', 'Observateur de fantômes'),
('AchievementGhostCaught1', NULL, 'Catch 3 different kinds of ghosts.', 'Fange 3 verschiedene Geisterarten.', 'Capturez 3 sortes de fantômes différentes.'),
('AchievementGhostCaught2Header', NULL, 'Ghost Collector', 'Geistersammler', 'Collectionneur de fantômes'),
('AchievementGhostCaught2', NULL, 'Catch 5 different kinds of ghosts.', 'Fange 5 verschiedene Geisterarten.', 'Capturez 5 sortes de fantômes différentes.'),
('AchievementGhostCaught3Header', NULL, 'Ghost Expert', 'Geisterexperte', 'Expert en fantômes'),
('AchievementGhostCaught3', NULL, 'Catch 10 different kinds of ghosts.', 'Fange 10 verschiedene Geisterarten.', 'Capturez 10 sortes de fantômes différentes.'),
('AchievementGhostCaught4Header', NULL, 'Ghost Scholar', 'Geistergelehrter', 'Érudit des fantômes'),
('AchievementGhostCaught4', NULL, 'Catch 15 different kinds of ghosts.', 'Fange 15 verschiedene Geisterarten.', 'Capturez 15 sortes de fantômes différentes.'),
('AchievementHealerHeader', NULL, 'No Doctor Needed', 'Kein Arzt nötig', 'Pas besoin de médecin'),
('AchievementHealer', NULL, 'Complete 5 missions in a row without visiting the hospital.', 'Erledige 5 Einsätze in Folge ohne Krankenhausbesuch.', 'Terminez 5 missions de suite sans passer à l''hôpital.'),
('AchievementHubschrauberHeader', NULL, 'Airborne', 'Abgehoben', 'Dans les airs'),
('AchievementHubschrauber', NULL, 'Buy the helicopter.', 'Kaufe den Hubschrauber.', 'Achetez l''hélicoptère.'),
('AchievementPacifist1Header', NULL, 'Gentle Hunter', 'Sanfter Jäger', 'Chasseur doux'),
('AchievementPacifist1', NULL, 'Catch a weak ghost without shooting it.', 'Fange einen schwachen Geist, ohne auf ihn zu schießen.', 'Capturez un fantôme faible sans lui tirer dessus.'),
('AchievementPacifist2Header', NULL, 'Peacekeeper', 'Friedensstifter', 'Gardien de la paix'),
('AchievementPacifist2', NULL, 'Catch a strong ghost without shooting it.', 'Fange einen starken Geist, ohne auf ihn zu schießen.', 'Capturez un fantôme fort sans lui tirer dessus.'),
('AchievementPacifist3Header', NULL, 'Pacifist', 'Pazifist', 'Pacifiste'),
('AchievementPacifist3', NULL, 'Catch a mighty ghost without shooting it.', 'Fange einen mächtigen Geist, ohne auf ihn zu schießen.', 'Capturez un fantôme puissant sans lui tirer dessus.'),
('AchievementSensorHeader', NULL, 'Measure First', 'Erst messen', 'D''abord mesurer'),
('AchievementSensor', NULL, 'Use a sensor for the first time.', 'Benutze zum ersten Mal einen Sensor.', 'Utilisez un capteur pour la première fois.'),
('AchievementTrainHeader', NULL, 'Mind the Gap', 'Zurückbleiben, bitte', 'Attention à la marche'),
('AchievementTrain', NULL, 'Push a ghost onto the tracks.', 'Stoße einen Geist auf die Gleise.', 'Poussez un fantôme sur les voies.'),
('AchievementWomenHeader', NULL, 'Ladies'' Night', 'Frauenpower', 'Entre femmes'),
('AchievementWomen', NULL, 'Go on a mission with three women.', 'Geh mit drei Frauen in einen Einsatz.', 'Partez en mission avec trois femmes.'),
('AchievementsCatHeader', NULL, 'Cat Person', 'Katzenfreund', 'Ami des chats'),
('AchievementsCat', NULL, 'Win a mission in which a cat was around.', 'Gewinne einen Einsatz, in dem eine Katze war.', 'Gagnez une mission où se trouvait un chat.'),
('AchievementsDogHeader', NULL, 'Dog Person', 'Hundefreund', 'Ami des chiens'),
('AchievementsDog', NULL, 'Win a mission in which a dog was around.', 'Gewinne einen Einsatz, in dem ein Hund war.', 'Gagnez une mission où se trouvait un chien.'),
('AchievementsCollector1Header', NULL, 'Collector', 'Sammler', 'Collectionneur'),
('AchievementsCollector1', NULL, 'Earn 5 achievements.', 'Verdiene 5 Erfolge.', 'Obtenez 5 succès.'),
('AchievementsCollector2Header', NULL, 'Keen Collector', 'Eifriger Sammler', 'Collectionneur assidu'),
('AchievementsCollector2', NULL, 'Earn 15 achievements.', 'Verdiene 15 Erfolge.', 'Obtenez 15 succès.'),
('AchievementsCollector3Header', NULL, 'Great Collector', 'Großer Sammler', 'Grand collectionneur'),
('AchievementsCollector3', NULL, 'Earn 30 achievements.', 'Verdiene 30 Erfolge.', 'Obtenez 30 succès.'),
('AchievementsCollector4Header', NULL, 'Master Collector', 'Meistersammler', 'Maître collectionneur'),
('AchievementsCollector4', NULL, 'Earn 50 achievements.', 'Verdiene 50 Erfolge.', 'Obtenez 50 succès.'),
('AchievementsCombinationHeader', NULL, 'Teamwork', 'Teamarbeit', 'Travail d''équipe'),
('AchievementsCombination', NULL, 'Hit a ghost with three beams at once.', 'Triff einen Geist mit drei Strahlen zugleich.', 'Touchez un fantôme avec trois rayons à la fois.'),
('AchievementsGhosts1Header', NULL, 'First Catches', 'Erste Fänge', 'Premières prises'),
('AchievementsGhosts1', NULL, 'Catch 5 ghosts.', 'Fange 5 Geister.', 'Capturez 5 fantômes.'),
('AchievementsGhosts2Header', NULL, 'Ghost Hunter', 'Geisterjäger', 'Chasseur de fantômes'),
('AchievementsGhosts2', NULL, 'Catch 10 ghosts.', 'Fange 10 Geister.', 'Capturez 10 fantômes.'),
('AchievementsGhosts3Header', NULL, 'Ghost Catcher', 'Geisterfänger', 'Attrapeur de fantômes'),
('AchievementsGhosts3', NULL, 'Catch 20 ghosts.', 'Fange 20 Geister.', 'Capturez 20 fantômes.'),
('AchievementsGhosts4Header', NULL, 'Ghost Buster', 'Geisterschreck', 'Fléau des fantômes'),
('AchievementsGhosts4', NULL, 'Catch 50 ghosts.', 'Fange 50 Geister.', 'Capturez 50 fantômes.'),
('AchievementsHQ2Header', NULL, 'Moving Up', 'Aufgestiegen', 'On déménage'),
('AchievementsHQ2', NULL, 'Buy the second headquarters.', 'Kaufe das zweite Hauptquartier.', 'Achetez le deuxième quartier général.'),
('AchievementsHQ3Header', NULL, 'Big Business', 'Großunternehmen', 'Grande entreprise'),
('AchievementsHQ3', NULL, 'Buy the third headquarters.', 'Kaufe das dritte Hauptquartier.', 'Achetez le troisième quartier général.'),
('AchievementsHunter1Header', NULL, 'Employer', 'Arbeitgeber', 'Employeur'),
('AchievementsHunter1', NULL, 'Hire 5 hunters.', 'Stelle 5 Jäger ein.', 'Engagez 5 chasseurs.'),
('AchievementsHunter2Header', NULL, 'Recruiter', 'Personalchef', 'Recruteur'),
('AchievementsHunter2', NULL, 'Hire 15 hunters.', 'Stelle 15 Jäger ein.', 'Engagez 15 chasseurs.'),
('AchievementsHunter3Header', NULL, 'Job Machine', 'Jobmotor', 'Créateur d''emplois'),
('AchievementsHunter3', NULL, 'Hire 30 hunters.', 'Stelle 30 Jäger ein.', 'Engagez 30 chasseurs.'),
('AchievementsHunterFired1Header', NULL, 'You''re Fired!', 'Du bist gefeuert!', 'Vous êtes viré !'),
('AchievementsHunterFired1', NULL, 'Fire a hunter.', 'Entlasse einen Jäger.', 'Renvoyez un chasseur.'),
('AchievementsHunterFired2Header', NULL, 'Hard Boss', 'Harter Chef', 'Patron sévère'),
('AchievementsHunterFired2', NULL, 'Fire 10 hunters.', 'Entlasse 10 Jäger.', 'Renvoyez 10 chasseurs.'),
('AchievementsHunterLevelHeader', NULL, 'Level Up', 'Aufgestiegen', 'Niveau supérieur'),
('AchievementsHunterLevel', NULL, 'A hunter gains a level.', 'Ein Jäger steigt eine Stufe auf.', 'Un chasseur gagne un niveau.'),
('AchievementsLondonHeader', NULL, 'Tea Time Is Over', 'Teestunde vorbei', 'L''heure du thé est finie'),
('AchievementsLondon', NULL, 'Catch the Tea Rex.', 'Fange den Tea-Rex.', 'Capturez le Tea Rex.'),
('AchievementsMassGhostsHeader', NULL, 'Full House', 'Volles Haus', 'Salle comble'),
('AchievementsMassGhosts', NULL, 'Catch 7 ghosts in one mission.', 'Fange 7 Geister in einem Einsatz.', 'Capturez 7 fantômes en une mission.'),
('AchievementsMoneyHeader', NULL, 'Rich', 'Reich', 'Riche'),
('AchievementsMoney', NULL, 'Have 100000 in the bank.', 'Habe 100000 auf dem Konto.', 'Ayez 100000 en banque.'),
('AchievementsMonkHeader', NULL, 'Clean Sweep', 'Sauber gewischt', 'Coup de balai'),
('AchievementsMonk', NULL, 'Defeat the Mopping Monk.', 'Besiege den Wischmönch.', 'Battez le Moine Serpillière.'),
('AchievementsRendermanHeader', NULL, 'Caught in the Act', 'Auf frischer Tat', 'Pris sur le fait'),
('AchievementsRenderman', NULL, 'Catch the Renderman.', 'Fange den Renderman.', 'Capturez le Renderman.'),
('AchievementsSwiftlyHeader', NULL, 'Swiftly Done', 'Schnell erledigt', 'Vite fait'),
('AchievementsSwiftly', NULL, 'Win a mission in the first round.', 'Gewinne einen Einsatz in der ersten Runde.', 'Gagnez une mission au premier tour.'),
('AchievementsTeamASHHeader', NULL, 'Team ASH', 'Team ASH', 'Équipe ASH'),
('AchievementsTeamASH', NULL, 'Hire three hunters of team ASH.', 'Stelle drei Jäger von Team ASH ein.', 'Engagez trois chasseurs de l''équipe ASH.'),
('AchievementsTeamGamersglobalHeader', NULL, 'Team Gamersglobal', 'Team Gamersglobal', 'Équipe Gamersglobal'),
('AchievementsTeamGamersglobal', NULL, 'Hire two hunters of team Gamersglobal.', 'Stelle zwei Jäger von Team Gamersglobal ein.', 'Engagez deux chasseurs de l''équipe Gamersglobal.'),
('AchievementsTeamMicrosoftHeader', NULL, 'Team Microsoft', 'Team Microsoft', 'Équipe Microsoft'),
('AchievementsTeamMicrosoft', NULL, 'Hire three hunters of team Microsoft.', 'Stelle drei Jäger von Team Microsoft ein.', 'Engagez trois chasseurs de l''équipe Microsoft.'),
('AchievementsTeamPixelmacherHeader', NULL, 'Team Pixelmacher', 'Team Pixelmacher', 'Équipe Pixelmacher'),
('AchievementsTeamPixelmacher', NULL, 'Hire two hunters of team Pixelmacher.', 'Stelle zwei Jäger von Team Pixelmacher ein.', 'Engagez deux chasseurs de l''équipe Pixelmacher.'),
('AchievementsTeamSelnotorHeader', NULL, 'Team Selnotor', 'Team Selnotor', 'Équipe Selnotor'),
('AchievementsTeamSelnotor', NULL, 'Hire three hunters of team Selnotor.', 'Stelle drei Jäger von Team Selnotor ein.', 'Engagez trois chasseurs de l''équipe Selnotor.'),
('AchievementsTeamSoundHeader', NULL, 'Team Sound', 'Team Sound', 'Équipe Son'),
('AchievementsTeamSound', NULL, 'Hire two hunters of the sound team.', 'Stelle zwei Jäger vom Sound-Team ein.', 'Engagez deux chasseurs de l''équipe son.'),
('AchievementsTeamSpieleTippsHeader', NULL, 'Team SpieleTipps', 'Team SpieleTipps', 'Équipe SpieleTipps'),
('AchievementsTeamSpieleTipps', NULL, 'Hire two hunters of team SpieleTipps.', 'Stelle zwei Jäger von Team SpieleTipps ein.', 'Engagez deux chasseurs de l''équipe SpieleTipps.'),
('AchievementsTutorial1Header', NULL, 'Trained', 'Ausgebildet', 'Formé'),
('AchievementsTutorial1', NULL, 'Complete the tutorial mission.', 'Schließe den Übungseinsatz ab.', 'Terminez la mission d''entraînement.'),
('AchievementsGhosts5', NULL, 'Catch 100 ghosts.', 'Fange 100 Geister.', 'Capturez 100 fantômes.'),
('BattlelogCombination', NULL, ' crosses beams with a partner!', ' kreuzt die Strahlen mit einem Partner!', ' croise les rayons avec un partenaire !'),
('BattlelogCombination2', NULL, ' crosses beams with the whole team!', ' kreuzt die Strahlen mit dem ganzen Team!', ' croise les rayons avec toute l''équipe !'),
('BattlelogCooldown', NULL, '''s weapon overheats. Rounds to cool down: ', ': Die Waffe überhitzt. Runden zum Abkühlen: ', ' : l''arme surchauffe. Tours de refroidissement : '),
('BattlelogCooldown2', NULL, '''s weapon is ready again.', ': Die Waffe ist wieder bereit.', ' : l''arme est de nouveau prête.'),
('BattlelogSuffers', NULL, ' suffers ', ' erleidet ', ' subit '),
('BattlelogDMGLightning', NULL, ' damage from lightning.', ' Schaden durch einen Blitz.', ' dégâts de foudre.'),
('BattlelogSensorDamage', NULL, ' damage from the sensor.', ' Schaden durch den Sensor.', ' dégâts du capteur.'),
('BattlelogHits', NULL, ' hits ', ' trifft ', ' touche '),
('BattlelogDeals', NULL, ', dealing ', ' und verursacht ', ' et inflige '),
('BattlelogWith', NULL, ' with ', ' mit ', ' avec '),
('BattlelogDamage', NULL, ' damage.', ' Schaden.', ' dégâts.'),
('BattlelogImmune2', NULL, ' cannot harm ', ' kann ', ' ne peut pas blesser '),
('BattlelogImmune3', NULL, ' with this weapon.', ' mit dieser Waffe nichts anhaben.', ' avec cette arme.'),
('BattlelogSummoned', NULL, 'The summoned ', 'Der beschworene ', 'Le '),
('BattlelogDestroyed', NULL, ' has been destroyed.', ' wurde vernichtet.', ' invoqué a été détruit.'),
('BattlelogDiscovered', NULL, ' has been discovered.', ' wurde entdeckt.', ' a été découvert.'),
('BattlelogDebuff', NULL, 'Debuff: ', 'Schwächung: ', 'Affaiblissement : '),
('BattlelogEctofull', NULL, 'The ectoplasm tank at the HQ is full!', 'Der Ektoplasmatank im HQ ist voll!', 'La cuve d''ectoplasme du QG est pleine !'),
('BattlelogElectrified', NULL, ' gets an electric shock!', ' bekommt einen Stromschlag!', ' reçoit une décharge électrique !'),
('BattlelogEmptiedTraps', NULL, 'Traps emptied into the tank:', 'In den Tank geleerte Fallen:', 'Pièges vidés dans la cuve :'),
('BattlelogEscaped', NULL, ' has left the building.', ' hat das Gebäude verlassen.', ' a quitté le bâtiment.'),
('BattlelogFuel2', NULL, 'The fuel is running low!', 'Der Tank ist fast leer!', 'Le réservoir est presque vide !'),
('BattlelogFurnitureDestroyed', NULL, 'Furniture worth ', 'Einrichtung im Wert von ', 'Du mobilier d''une valeur de '),
('BattlelogFurnitureDestroyed2', NULL, ' was destroyed.', ' wurde zerstört.', ' a été détruit.'),
('BattlelogFurnitureHit3', NULL, ' hits the furniture, causing', ' trifft die Einrichtung und verursacht', ' touche le mobilier et inflige'),
('BattlelogFurnitureMiss', NULL, ' misses and hits nothing', ' schießt daneben und trifft nichts', ' rate et ne touche rien'),
('BattlelogGrue', NULL, ' stands in the dark. You might be eaten by a grue.', ' steht im Dunkeln. Hier könnte dich ein Grue fressen.', ' est dans le noir. Un grue pourrait vous dévorer.'),
('BattlelogGuard', NULL, ' stands guard.', ' hält Wache.', ' monte la garde.'),
('BattlelogInsane', NULL, ' has gone insane!', ' hat den Verstand verloren!', ' a perdu la raison !'),
('BattlelogLevelGained', NULL, ' has reached a new level!', ' hat eine neue Stufe erreicht!', ' a atteint un nouveau niveau !'),
('BattlelogMarketUpdate', NULL, 'New hunters are looking for work.', 'Neue Jäger suchen Arbeit.', 'De nouveaux chasseurs cherchent du travail.'),
('BattlelogMisses', NULL, ' misses ', ' verfehlt ', ' rate '),
('BattlelogMissionBegin', NULL, 'The mission begins.', 'Der Einsatz beginnt.', 'La mission commence.'),
('BattlelogMissionBegins2', NULL, 'Find the ghosts and catch them.', 'Findet die Geister und fangt sie.', 'Trouvez les fantômes et capturez-les.'),
('BattlelogMissionBegins3', NULL, 'Good luck!', 'Viel Glück!', 'Bonne chance !'),
('BattlelogMissionDone', NULL, 'The mission is over.', 'Der Einsatz ist beendet.', 'La mission est terminée.'),
('BattlelogMissionDone2', NULL, 'The team heads back to the city.', 'Das Team fährt zurück in die Stadt.', 'L''équipe retourne en ville.'),
('BattlelogPanic', NULL, ' panics!', ' gerät in Panik!', ' panique !'),
('BattlelogPanic2', NULL, ' flees from the building in panic.', ' flieht in Panik aus dem Gebäude.', ' s''enfuit du bâtiment, pris de panique.'),
('BattlelogPanic3', NULL, ' regains composure.', ' fasst sich wieder.', ' reprend ses esprits.'),
('BattlelogSensorAmountGhosts', NULL, 'Ghosts in the building: ', 'Geister im Gebäude: ', 'Fantômes dans le bâtiment : '),
('BattlelogStun', NULL, ' stuns its target', ' betäubt sein Ziel', ' étourdit sa cible'),
('BattlelogStun2', NULL, ' stuns the ghost.', ' betäubt den Geist.', ' étourdit le fantôme.'),
('BattlelogTow', NULL, 'The car was towed. Costs: ', 'Das Auto wurde abgeschleppt. Kosten: ', 'La voiture a été remorquée. Coût : '),
('BattlelogTrapCatch', NULL, ' has been caught!', ' wurde gefangen!', ' a été capturé !'),
('BattlelogTrapFailed', NULL, ' is too strong for the trap.', ' ist zu stark für die Falle.', ' est trop fort pour le piège.'),
('BattlelogTrapFailed2', NULL, ' could not hold ', ' konnte ', ' n''a pas pu retenir '),
('BattlelogTrapFailed3', NULL, '.', ' nicht halten.', '.'),
('BattlelogTrapInventory', NULL, ' is full.', ' ist voll.', ' est plein.'),
('BattlelogTrapPickedup', NULL, ' was picked up.', ' wurde aufgehoben.', ' a été ramassé.'),
('BattlelogTrapPlaced', NULL, ' was placed.', ' wurde aufgestellt.', ' a été posé.'),
('BattlelogTrapStun', NULL, ' is stunned by the trap.', ' wird von der Falle betäubt.', ' est étourdi par le piège.'),
('BattlelogTutorial', NULL, 'Missed! Try again.', 'Daneben! Versuch es noch einmal.', 'Raté ! Réessayez.'),
('GameSaved', NULL, 'Game saved.', 'Spiel gespeichert.', 'Partie sauvegardée.'),
('Miss', NULL, 'Miss', 'Daneben', 'Raté'),
('SCTActionpointsempty', NULL, 'No action points left', 'Keine Aktionspunkte mehr', 'Plus de points d''action'),
('SCTActionspointsempty2', NULL, 'Not enough action points', 'Nicht genug Aktionspunkte', 'Pas assez de points d''action'),
('SCTBlockedWindow', NULL, 'Close the open window first', 'Schließe zuerst das offene Fenster', 'Fermez d''abord la fenêtre ouverte'),
('SCTCatch', NULL, 'Caught!', 'Gefangen!', 'Capturé !'),
('SCTFieldOccupied', NULL, 'This field is occupied', 'Dieses Feld ist besetzt', 'Cette case est occupée'),
('SCTInventoryFull', NULL, 'Inventory full', 'Inventar voll', 'Inventaire plein'),
('SCTLevelUp', NULL, 'Level up!', 'Stufe aufgestiegen!', 'Niveau supérieur !'),
('SCTMinRange', NULL, 'Too close for this weapon', 'Zu nah für diese Waffe', 'Trop près pour cette arme'),
('SCTMoppingMonkSlip', NULL, 'Slipped!', 'Ausgerutscht!', 'Glissade !'),
('SCTNoTrapEquipped', NULL, 'No trap equipped', 'Keine Falle ausgerüstet', 'Aucun piège équipé'),
('SCTOOS', NULL, 'Target not in sight', 'Ziel nicht in Sicht', 'Cible hors de vue'),
('SCTOnlyInHQ', NULL, 'You can only save in the HQ', 'Speichern geht nur im HQ', 'Sauvegarde possible seulement au QG'),
('SCTOnlyOnDoor', NULL, 'Only possible on a door', 'Nur an einer Tür möglich', 'Possible seulement sur une porte'),
('SCTOutOfRange', NULL, 'Out of range', 'Außer Reichweite', 'Hors de portée'),
('SCTPanik', NULL, 'Panic!', 'Panik!', 'Panique !'),
('SCTPathNotFound', NULL, 'No way there', 'Kein Weg dorthin', 'Aucun chemin'),
('SCTStunned', NULL, 'Stunned!', 'Betäubt!', 'Étourdi !'),
('SCTSummoned', NULL, 'Summoned ghost destroyed!', 'Beschworener Geist vernichtet!', 'Fantôme invoqué détruit !'),
('SCTTooFarAway', NULL, 'Too far away', 'Zu weit weg', 'Trop loin'),
('SCTTrapFailed', NULL, 'The trap failed!', 'Die Falle hat versagt!', 'Le piège a échoué !'),
('SCTTutorial1', NULL, 'Try again!', 'Noch einmal!', 'Encore une fois !'),
('SCTTutorial2', NULL, 'Follow the instructions', 'Folge den Anweisungen', 'Suivez les instructions'),
('TooMuchWeight', NULL, 'Too much weight', 'Zu schwer', 'Trop lourd'),
('HQInventoryFull', NULL, 'The storage is full', 'Der Stauraum ist voll', 'L''espace de rangement est plein'),
('NotEnoughAP', NULL, 'Not enough action points', 'Nicht genug Aktionspunkte', 'Pas assez de points d''action'),
('NotEnoughMoney', NULL, 'Not enough money', 'Nicht genug Geld', 'Pas assez d''argent'),
('NotPossible', NULL, 'Not possible', 'Nicht möglich', 'Impossible'),
('HunterAdjacent', NULL, 'The hunters must stand next to each other', 'Die Jäger müssen nebeneinander stehen', 'Les chasseurs doivent être côte à côte'),
('RequirementsFail', NULL, 'Requirements not met', 'Voraussetzungen nicht erfüllt', 'Conditions non remplies'),
('PortraitInventoryClick', NULL, 'Click the portrait to open the inventory', 'Klicke auf das Porträt, um das Inventar zu öffnen', 'Cliquez sur le portrait pour ouvrir l''inventaire'),
('ShoutoutBubbleSensor', NULL, ' ghosts in here!', ' Geister hier drin!', ' fantômes ici !'),
('DebuffCrippled', NULL, 'Crippled', 'Verkrüppelt', 'Estropié'),
('DebuffCurse', NULL, 'Cursed', 'Verflucht', 'Maudit'),
('DebuffWeakened', NULL, 'Weakened', 'Geschwächt', 'Affaibli'),
('Slime', NULL, 'Slimed', 'Verschleimt', 'Englué'),
('Tutorial1Header', NULL, 'Your first job', 'Dein erster Auftrag', 'Votre première mission'),
('Tutorial1', NULL, 'Welcome to your first mission!\nA ghost haunts this house. Let''s learn how to catch it.', 'Willkommen zu deinem ersten Einsatz!\nIn diesem Haus spukt ein Geist. Lerne, wie man ihn fängt.', 'Bienvenue dans votre première mission !\nUn fantôme hante cette maison. Apprenons à le capturer.'),
('Tutorial2Header', NULL, 'Moving', 'Bewegen', 'Se déplacer'),
('Tutorial2', NULL, 'Click one of the marked fields to move your hunter there.', 'Klicke auf eines der markierten Felder, um deinen Jäger dorthin zu bewegen.', 'Cliquez sur une des cases marquées pour y déplacer votre chasseur.'),
('Tutorial3Header', NULL, 'To the door', 'Zur Tür', 'Vers la porte'),
('Tutorial3', NULL, 'Well done. Now walk to the door in the corner of the room.', 'Gut gemacht. Geh jetzt zur Tür in der Ecke des Raums.', 'Bien joué. Allez maintenant vers la porte dans le coin de la pièce.'),
('Tutorial4Header', NULL, 'Doors', 'Türen', 'Portes'),
('Tutorial4', NULL, 'Choose the door action and click the door to open it.', 'Wähle die Türaktion und klicke auf die Tür, um sie zu öffnen.', 'Choisissez l''action porte et cliquez sur la porte pour l''ouvrir.'),
('Tutorial5Header', NULL, 'Next room', 'Nächster Raum', 'Pièce suivante'),
('Tutorial5', NULL, 'The door is open. Step into the next room.', 'Die Tür ist offen. Betritt den nächsten Raum.', 'La porte est ouverte. Entrez dans la pièce suivante.'),
('Tutorial6Header', NULL, 'Light', 'Licht', 'Lumière'),
('Tutorial6', NULL, 'It is dark in here. Use the light action to switch on the light.', 'Hier ist es dunkel. Schalte mit der Lichtaktion das Licht ein.', 'Il fait noir ici. Utilisez l''action lumière pour allumer.'),
('Tutorial7Header', NULL, 'End of turn', 'Rundenende', 'Fin du tour'),
('Tutorial7', NULL, 'You have used your action points. End your turn.', 'Du hast deine Aktionspunkte verbraucht. Beende deine Runde.', 'Vous avez utilisé vos points d''action. Terminez votre tour.'),
('Tutorial9Header', NULL, 'A ghost!', 'Ein Geist!', 'Un fantôme !'),
('Tutorial9', NULL, 'There it is! Ghosts damage the furniture, and damage lowers your pay.', 'Da ist er! Geister beschädigen die Einrichtung, und Schäden mindern deinen Lohn.', 'Le voilà ! Les fantômes abîment le mobilier, et les dégâts réduisent votre paie.'),
('Tutorial10Header', NULL, 'Ghost turn', 'Geisterrunde', 'Tour des fantômes'),
('Tutorial10', NULL, 'Ghosts act after your turn. Now it is your turn again.', 'Geister handeln nach deiner Runde. Jetzt bist du wieder dran.', 'Les fantômes agissent après votre tour. C''est de nouveau à vous.'),
('Tutorial11Header', NULL, 'Attack', 'Angriff', 'Attaque'),
('Tutorial11', NULL, 'Click the ghost to weaken it with your weapon.', 'Klicke auf den Geist, um ihn mit deiner Waffe zu schwächen.', 'Cliquez sur le fantôme pour l''affaiblir avec votre arme.'),
('Tutorial12Header', NULL, 'Trap', 'Falle', 'Piège'),
('Tutorial12', NULL, 'The ghost is weak. Choose the trap action and place a trap close to it.', 'Der Geist ist schwach. Wähle die Fallenaktion und stelle eine Falle in seiner Nähe auf.', 'Le fantôme est faible. Choisissez l''action piège et posez un piège près de lui.'),
('Tutorial13Header', NULL, 'Caught!', 'Gefangen!', 'Capturé !'),
('Tutorial13', NULL, 'The ghost is in the trap. You have finished the training!', 'Der Geist ist in der Falle. Du hast das Training geschafft!', 'Le fantôme est dans le piège. Vous avez terminé l''entraînement !'),
('TutorialAllInsaneHeader', NULL, 'Insanity', 'Wahnsinn', 'Folie'),
('TutorialAllInsane', NULL, 'All your hunters have gone insane. Heal their sanity at the hospital.', 'Alle deine Jäger sind wahnsinnig geworden. Lass ihre geistige Gesundheit im Krankenhaus heilen.', 'Tous vos chasseurs sont devenus fous. Faites soigner leur santé mentale à l''hôpital.'),
('TutorialAllPanickedHeader', NULL, 'Panic', 'Panik', 'Panique'),
('TutorialAllPanicked', NULL, 'All your hunters fled in panic. Hunters with high morale keep calm longer.', 'Alle deine Jäger sind in Panik geflohen. Jäger mit hoher Moral bleiben länger ruhig.', 'Tous vos chasseurs ont fui, paniqués. Un bon moral les aide à rester calmes.'),
('TutorialDeskHeader', NULL, 'The desk', 'Der Schreibtisch', 'Le bureau'),
('TutorialDesk', NULL, 'Here you hire and fire hunters and put together your team.', 'Hier stellst du Jäger ein, entlässt sie und stellst dein Team zusammen.', 'Ici vous engagez et renvoyez des chasseurs et formez votre équipe.'),
('TutorialFirstTrapFullHeader', NULL, 'Trap full', 'Falle voll', 'Piège plein'),
('TutorialFirstTrapFull', NULL, 'This trap is full. Empty it at the HQ to use it again.', 'Diese Falle ist voll. Leere sie im HQ, um sie wieder zu benutzen.', 'Ce piège est plein. Videz-le au QG pour le réutiliser.'),
('TutorialFirstTrapPlacedHeader', NULL, 'Trap placed', 'Falle aufgestellt', 'Piège posé'),
('TutorialFirstTrapPlaced', NULL, 'A ghost that ends its move near the trap may get caught.', 'Ein Geist, der seinen Zug nahe der Falle beendet, kann gefangen werden.', 'Un fantôme qui finit son mouvement près du piège peut être capturé.'),
('TutorialGuardHeader', NULL, 'Guard', 'Wache', 'Garde'),
('TutorialGuard', NULL, 'A hunter on guard shoots at ghosts that come into sight.', 'Ein Jäger auf Wache schießt auf Geister, die in Sicht kommen.', 'Un chasseur en garde tire sur les fantômes qui apparaissent.'),
('TutorialImmunHeader', NULL, 'Immune', 'Immun', 'Immunisé'),
('TutorialImmun', NULL, 'This ghost is immune to your weapon. Try another weapon or a trap.', 'Dieser Geist ist immun gegen deine Waffe. Versuch eine andere Waffe oder eine Falle.', 'Ce fantôme est insensible à votre arme. Essayez une autre arme ou un piège.'),
('TutorialMissionSuccessHeader', NULL, 'Mission accomplished', 'Einsatz erfolgreich', 'Mission accomplie'),
('TutorialMissionSuccess', NULL, 'All ghosts are caught. Walk back to the exit to finish the job.', 'Alle Geister sind gefangen. Geh zurück zum Ausgang, um den Auftrag abzuschließen.', 'Tous les fantômes sont capturés. Retournez à la sortie pour finir le travail.'),
('TutorialSanity1Header', NULL, 'Sanity', 'Geistige Gesundheit', 'Santé mentale'),
('TutorialSanity1', NULL, 'Ghost attacks cost your hunters sanity.', 'Geisterangriffe kosten deine Jäger geistige Gesundheit.', 'Les attaques des fantômes coûtent de la santé mentale.'),
('TutorialSanity2Header', NULL, 'Low sanity', 'Wenig geistige Gesundheit', 'Santé mentale basse'),
('TutorialSanity2', NULL, 'Hunters with low sanity may panic.', 'Jäger mit wenig geistiger Gesundheit können in Panik geraten.', 'Les chasseurs à la santé mentale basse peuvent paniquer.'),
('TutorialSanity3Header', NULL, 'Flee', 'Flucht', 'Fuite'),
('TutorialSanity3', NULL, 'A panicking hunter runs to the exit. Bring the others out safely.', 'Ein Jäger in Panik rennt zum Ausgang. Bring die anderen sicher hinaus.', 'Un chasseur paniqué court vers la sortie. Mettez les autres à l''abri.'),
('TutorialSensorHeader', NULL, 'Sensor', 'Sensor', 'Capteur'),
('TutorialSensor', NULL, 'Use your sensor to learn how many ghosts are in the building.', 'Benutze deinen Sensor, um zu erfahren, wie viele Geister im Gebäude sind.', 'Utilisez votre capteur pour savoir combien de fantômes sont dans le bâtiment.'),
('TutorialTrapsFullHeader', NULL, 'Traps full', 'Fallen voll', 'Pièges pleins'),
('TutorialTrapsFull', NULL, 'Your traps are full. Go back to the exit.', 'Deine Fallen sind voll. Geh zurück zum Ausgang.', 'Vos pièges sont pleins. Retournez à la sortie.'),
('Tutorial', NULL, 'Tutorial', 'Training', 'Entraînement'),
('LondonTarget1', NULL, 'Catch the ghosts of London', 'Fange die Geister Londons', 'Capturez les fantômes de Londres'),
('HQTutorialHeaderDesk', NULL, 'The desk', 'Der Schreibtisch', 'Le bureau'),
('HQTutorialContentDesk', NULL, 'Click the desk to manage your hunters.', 'Klicke auf den Schreibtisch, um deine Jäger zu verwalten.', 'Cliquez sur le bureau pour gérer vos chasseurs.'),
('HQTutorialHeaderGate', NULL, 'The gate', 'Das Tor', 'Le portail'),
('HQTutorialContentGate', NULL, 'Leave the HQ through the gate to drive into the city.', 'Verlasse das HQ durch das Tor, um in die Stadt zu fahren.', 'Quittez le QG par le portail pour aller en ville.'),
('HQTutorialHeaderSafe', NULL, 'The safe', 'Der Tresor', 'Le coffre'),
('HQTutorialContentSafe', NULL, 'The safe keeps your savegames.', 'Im Tresor liegen deine Spielstände.', 'Le coffre garde vos sauvegardes.'),
('HQTutorialHeaderEctoTank', NULL, 'The ecto tank', 'Der Ektotank', 'La cuve d''ecto'),
('HQTutorialContentEctoTank', NULL, 'Caught ghosts end up in this tank. Upgrade it to store more.', 'Gefangene Geister landen in diesem Tank. Rüste ihn auf, um mehr zu lagern.', 'Les fantômes capturés finissent dans cette cuve. Agrandissez-la pour en stocker plus.'),
('HQTutorialHeaderCar', NULL, 'Your car', 'Dein Auto', 'Votre voiture'),
('HQTutorialContentCar', NULL, 'Load equipment into your car before you drive to a job.', 'Lade Ausrüstung in dein Auto, bevor du zu einem Auftrag fährst.', 'Chargez l''équipement dans votre voiture avant de partir en mission.'),
('HQTutorialCarHeader', NULL, 'Equipment', 'Ausrüstung', 'Équipement'),
('HQTutorialCar', NULL, 'Drag items between the HQ storage, the car and your hunters.', 'Ziehe Gegenstände zwischen HQ-Lager, Auto und Jägern hin und her.', 'Faites glisser les objets entre l''entrepôt, la voiture et vos chasseurs.'),
('Keybindingsheader', NULL, 'Keys', 'Tasten', 'Touches'),
('Keybindings', NULL, '1: move / attack\n2: place trap\n3: pick up trap\n4: door\n5: light\nSpace: guard\nTab: next hunter\nI: inventory\nReturn: end turn\nH: this help', '1: Bewegen / Angreifen\n2: Falle aufstellen\n3: Falle aufheben\n4: Tür\n5: Licht\nLeertaste: Wache\nTab: nächster Jäger\nI: Inventar\nEingabe: Runde beenden\nH: diese Hilfe', '1 : déplacer / attaquer\n2 : poser un piège\n3 : ramasser un piège\n4 : porte\n5 : lumière\nEspace : garde\nTab : chasseur suivant\nI : inventaire\nEntrée : fin du tour\nH : cette aide'),
('AdditionalSlots', NULL, 'additional car slots', 'zusätzliche Autoplätze', 'places supplémentaires dans la voiture'),
('AllStats', NULL, 'to all values', 'auf alle Werte', 'à toutes les valeurs'),
('AmplifyDamage', NULL, 'Damage', 'Schaden', 'Dégâts'),
('ReduceDamage', NULL, 'Damage taken', 'Erlittener Schaden', 'Dégâts subis'),
('IncreaseMovement', NULL, 'Movement', 'Bewegung', 'Mouvement'),
('DecreaseMovement', NULL, 'Movement', 'Bewegung', 'Mouvement'),
('IgnoreTrafficJams', NULL, 'Ignores traffic jams', 'Ignoriert Staus', 'Ignore les embouteillages'),
('EctoEffect', NULL, ' Runs on ectoplasm instead of fuel', ' Fährt mit Ektoplasma statt Benzin', ' Roule à l''ectoplasme au lieu de l''essence'),
('PermanentEquip', NULL, ' Permanently installed', ' Fest eingebaut', ' Installé à demeure'),
('PermanentUpgradeEquip', NULL, 'Permanently installed', 'Fest eingebaut', 'Installé à demeure'),
('Nightvision', NULL, 'Night vision', 'Nachtsicht', 'Vision nocturne'),
('AlreadyOwned', NULL, 'Already owned', 'Bereits gekauft', 'Déjà acheté'),
('CarNotAvailable', NULL, 'Not available yet', 'Noch nicht erhältlich', 'Pas encore disponible'),
('BuyForValue', NULL, 'Buy for', 'Kaufen für', 'Acheter pour'),
('BuyLink', NULL, 'https://www.example.com/ghostcontrol', 'https://www.example.com/ghostcontrol', 'https://www.example.com/ghostcontrol'),
('SerialNumberInvalid', NULL, 'This serial number is not valid', 'Diese Seriennummer ist ungültig', 'Ce numéro de série n''est pas valide'),
('Close', NULL, 'Close', 'Schließen', 'Fermer'),
('CloseWindow', NULL, 'Close', 'Schließen', 'Fermer'),
('EmptySavegame', NULL, 'Empty slot', 'Leerer Platz', 'Emplacement vide'),
('HeaderSafeMode', NULL, 'Save game', 'Spiel speichern', 'Sauvegarder'),
('HeaderLoadMode', NULL, 'Load game', 'Spiel laden', 'Charger'),
('LevelEasy', NULL, 'Easy', 'Leicht', 'Facile'),
('LevelMedium', NULL, 'Medium', 'Mittel', 'Moyen'),
('LevelHard', NULL, 'Hard', 'Schwer', 'Difficile'),
('DisplayFullscreen', NULL, 'Fullscreen', 'Vollbild', 'Plein écran'),
('DisplayWindowed', NULL, 'Window', 'Fenster', 'Fenêtre'),
('EctoPlasmaInTank', NULL, 'Ectoplasm in the tank:', 'Ektoplasma im Tank:', 'Ectoplasme dans la cuve :'),
('GhostTankUpgrade', NULL, 'Enlarge tank ({0})', 'Tank vergrößern ({0})', 'Agrandir la cuve ({0})'),
('GhostTankUpgradeLabel', NULL, 'Tank upgrade', 'Tankausbau', 'Agrandissement de la cuve'),
('EctoMotorNeeded', NULL, 'Needs an ecto motor in the car', 'Braucht einen Ektomotor im Auto', 'Nécessite un moteur ecto dans la voiture'),
('RemainingDays', NULL, '{0} days left this week', 'Noch {0} Tage in dieser Woche', 'Encore {0} jours cette semaine'),
('TimeFormat', NULL, '{0:HH:mm}', '{0:HH:mm}', '{0:HH:mm}'),
('GasStationHeader', NULL, 'Gas station', 'Tankstelle', 'Station-service'),
('GasStationFuel', NULL, 'Fuel', 'Treibstoff', 'Carburant'),
('GasStationFillLevel', NULL, 'Fill level', 'Füllstand', 'Niveau'),
('GasStationPrice', NULL, 'Price', 'Preis', 'Prix'),
('GasStationPriceFormat', NULL, '{0}{1}:[-] {2}{3} per litre', '{0}{1}:[-] {3} {2} pro Liter', '{0}{1} :[-] {3} {2} le litre'),
('Finances', NULL, 'Finances', 'Finanzen', 'Finances'),
('HunterDetails', NULL, 'Hunter details', 'Jägerdetails', 'Détails du chasseur'),
('HunterLevel', NULL, 'Level', 'Stufe', 'Niveau'),
('HireCosts', NULL, 'Hiring fee', 'Einstellungskosten', 'Frais d''embauche'),
('Salary', NULL, 'Salary', 'Gehalt', 'Salaire'),
('Item', NULL, 'Item', 'Gegenstand', 'Objet'),
('Price', NULL, 'Price', 'Preis', 'Prix'),
('ShopInventory', NULL, 'Shop', 'Laden', 'Boutique'),
('StoreEquipment', NULL, 'Equipment store', 'Ausrüstungsladen', 'Magasin d''équipement'),
('StoreCarStorage', NULL, 'Car', 'Auto', 'Voiture'),
('StoreHQStorage', NULL, 'HQ storage', 'HQ-Lager', 'Entrepôt du QG'),
('Team', NULL, 'Team', 'Team', 'Équipe'),
('StatRequirement', NULL, 'Requires', 'Benötigt', 'Nécessite'),
('Debuffs', NULL, 'Debuffs', 'Schwächungen', 'Affaiblissements'),
('SanityHealed', NULL, 'Sanity restored', 'Geistige Gesundheit wiederhergestellt', 'Santé mentale rendue'),
('Strength', NULL, 'Strength', 'Stärke', 'Force'),
('Constitution', NULL, 'Constitution', 'Konstitution', 'Constitution'),
('Intelligence', NULL, 'Intelligence', 'Intelligenz', 'Intelligence'),
('Aim', NULL, 'Aim', 'Zielen', 'Visée'),
('Moral', NULL, 'Morale', 'Moral', 'Moral'),
('Sanity', NULL, 'Sanity', 'Geistige Gesundheit', 'Santé mentale'),
('WalkingDistance', NULL, 'Walking distance', 'Laufweite', 'Distance de marche'),
('WeightCapacity', NULL, 'Carrying capacity', 'Tragkraft', 'Capacité de charge'),
('Leader', NULL, 'Leader', 'Anführer', 'Chef'),
('Bruiser', NULL, 'Bruiser', 'Schläger', 'Costaud'),
('Shooter', NULL, 'Shooter', 'Schütze', 'Tireur'),
('Scientist', NULL, 'Scientist', 'Wissenschaftler', 'Scientifique'),
('Manufacturer', NULL, 'Manufacturer', 'Hersteller', 'Fabricant'),
('Type', NULL, 'Type', 'Typ', 'Type'),
('Weight', NULL, 'Weight', 'Gewicht', 'Poids'),
('Range', NULL, 'Range', 'Reichweite', 'Portée'),
('Damage', NULL, 'Damage', 'Schaden', 'Dégâts'),
('Precision', NULL, 'Precision', 'Präzision', 'Précision'),
('RemainingCooldown', NULL, 'Cooldown', 'Abkühlzeit', 'Refroidissement'),
('Capacity', NULL, 'Capacity', 'Kapazität', 'Capacité'),
('CatchChance', NULL, 'Catch chance', 'Fangchance', 'Chance de capture'),
('MaxGhostEP', NULL, 'Max. ectopower', 'Max. Ektokraft', 'Ectopuissance max.'),
('Full', NULL, 'Full', 'Voll', 'Plein'),
('BuiltInTrap', NULL, 'Built-in trap', 'Eingebaute Falle', 'Piège intégré'),
('SensorEffects', NULL, 'Effects', 'Wirkung', 'Effets'),
('Sensor', NULL, 'Sensor', 'Sensor', 'Capteur'),
('Trap', NULL, 'Trap', 'Falle', 'Piège'),
('Weapon', NULL, 'Weapon', 'Waffe', 'Arme'),
('Suit', NULL, 'Suit', 'Anzug', 'Combinaison'),
('Glasses', NULL, 'Glasses', 'Brille', 'Lunettes'),
('CarUpgrade', NULL, 'Car upgrade', 'Autoumbau', 'Amélioration de voiture'),
('CarEquipUniqueLimit', NULL, 'Only one of these fits in the car', 'Nur einmal pro Auto', 'Un seul par voiture'),
('Seats', NULL, 'Seats', 'Sitze', 'Places'),
('Slots', NULL, 'Slots', 'Stauraum', 'Emplacements'),
('Speed', NULL, 'Speed', 'Geschwindigkeit', 'Vitesse'),
('FuelVolume', NULL, 'Tank', 'Tank', 'Réservoir'),
('Mileage', NULL, 'Consumption', 'Verbrauch', 'Consommation'),
('Miles', NULL, 'mi', 'mi', 'mi'),
('Kilometres', NULL, 'km', 'km', 'km'),
('Litres', NULL, 'l', 'l', 'l'),
('QuoteStart', NULL, '“', '„', '« '),
('QuoteEnd', NULL, '”', '“', ' »'),
('None', NULL, 'none', 'keine', 'aucun'),
('Summoned', NULL, 'Summoned', 'Beschworener', 'Invoqué'),
('UnknownEncounter', NULL, 'Unknown ghost - scan it with a sensor.', 'Unbekannter Geist - scanne ihn mit einem Sensor.', 'Fantôme inconnu - analysez-le avec un capteur.'),
('Ectopower', NULL, 'Ectopower', 'Ektokraft', 'Ectopuissance'),
('Ectopoints', NULL, 'Ectoplasm', 'Ektoplasma', 'Ectoplasme'),
('DamageHumans', NULL, 'Damage', 'Schaden', 'Dégâts'),
('SpecialAbilities', NULL, 'Special abilities', 'Fähigkeiten', 'Capacités spéciales'),
('Movement', NULL, 'Movement', 'Bewegung', 'Mouvement'),
('AttackReach', NULL, 'Attack reach', 'Angriffsweite', 'Portée d''attaque'),
('HitChance', NULL, 'Hit chance', 'Trefferchance', 'Chance de toucher'),
('SensorGhostCount', NULL, 'Counts the ghosts in the building', 'Zählt die Geister im Gebäude', 'Compte les fantômes du bâtiment'),
('SensorGhostAbilities', NULL, 'Reveals the ghosts'' abilities', 'Zeigt die Fähigkeiten der Geister', 'Révèle les capacités des fantômes'),
('SensorAdditionalInformation', NULL, 'Shows more about the ghosts', 'Zeigt mehr über die Geister', 'Montre plus d''informations sur les fantômes'),
('SensorAllInformation', NULL, 'Shows everything about the ghosts', 'Zeigt alles über die Geister', 'Montre tout sur les fantômes'),
('SensorNearbyFOW', NULL, 'Uncovers the rooms nearby', 'Deckt die Räume in der Nähe auf', 'Dévoile les pièces voisines'),
('SensorFOW', NULL, 'Uncovers all rooms', 'Deckt alle Räume auf', 'Dévoile toutes les pièces'),
('SensorGhostActivitiesVague', NULL, 'Shows roughly where ghosts are', 'Zeigt ungefähr, wo Geister sind', 'Montre à peu près où sont les fantômes'),
('SensorGhostActivitiesNearby', NULL, 'Shows ghosts nearby', 'Zeigt Geister in der Nähe', 'Montre les fantômes proches'),
('SensorGhostActivitiesAll', NULL, 'Shows all ghosts', 'Zeigt alle Geister', 'Montre tous les fantômes'),
('SensorLight', NULL, 'Switches on all lights', 'Schaltet alle Lichter ein', 'Allume toutes les lumières'),
('SensorDMG', NULL, 'Hurts ghosts nearby', 'Verletzt Geister in der Nähe', 'Blesse les fantômes proches'),
('TowedCar', NULL, 'Your car ran out of fuel and was towed to the gas station. Costs: ', 'Dein Auto hatte keinen Treibstoff mehr und wurde zur Tankstelle geschleppt. Kosten: ', 'Votre voiture est tombée en panne sèche et a été remorquée à la station. Coût : '),
('TowedEmptyCar', NULL, 'Your team could not drive back and the car was towed. Costs: ', 'Dein Team konnte nicht zurückfahren, das Auto wurde abgeschleppt. Kosten: ', 'Votre équipe n''a pas pu rentrer, la voiture a été remorquée. Coût : '),
('Month1', NULL, 'January', 'Januar', 'janvier'),
('Month2', NULL, 'February', 'Februar', 'février'),
('Month3', NULL, 'March', 'März', 'mars'),
('Month4', NULL, 'April', 'April', 'avril'),
('Month5', NULL, 'May', 'Mai', 'mai'),
('Month6', NULL, 'June', 'Juni', 'juin'),
('Month7', NULL, 'July', 'Juli', 'juillet'),
('Month8', NULL, 'August', 'August', 'août'),
('Month9', NULL, 'September', 'September', 'septembre'),
('Month10', NULL, 'October', 'Oktober', 'octobre'),
('Month11', NULL, 'November', 'November', 'novembre'),
('Month12', NULL, 'December', 'Dezember', 'décembre'),
('SCTMoppingMonk1', NULL, 'Wipe your feet!', 'Füße abtreten!', 'Essuyez vos pieds !'),
('SCTMoppingMonk2', NULL, 'Cleanliness is holiness!', 'Sauberkeit ist heilig!', 'La propreté, c''est sacré !'),
('SCTMoppingMonk3', NULL, 'Who made this mess?', 'Wer hat hier Dreck gemacht?', 'Qui a fait ce désordre ?'),
('SCTMoppingMonk4', NULL, 'Mind the wet floor!', 'Vorsicht, frisch gewischt!', 'Attention, sol mouillé !'),
('SCTMoppingMonk5', NULL, 'Not on my clean floor!', 'Nicht auf meinen sauberen Boden!', 'Pas sur mon sol propre !'),
('SCTMoppingMonk6', NULL, 'Silence and scrub!', 'Schweigen und schrubben!', 'Silence, et on frotte !'),
('SCTMoppingMonk7', NULL, 'Dust to dust!', 'Staub zu Staub!', 'Poussière, tu redeviendras poussière !'),
('SCTMoppingMonk8', NULL, 'My mop is mightier!', 'Mein Mopp ist mächtiger!', 'Ma serpillière est plus forte !'),
('SCTMoppingMonk9', NULL, 'Repent, you muddy boots!', 'Tut Buße, ihr Dreckstiefel!', 'Repentez-vous, bottes crottées !'),
('SCTMoppingMonk10', NULL, 'One more stain...', 'Noch ein Fleck...', 'Encore une tache...'),
('SCTMoppingMonk11', NULL, 'The bucket is full of sins!', 'Der Eimer ist voller Sünden!', 'Le seau est plein de péchés !'),
('SCTMoppingMonk12', NULL, 'Slip and reflect!', 'Rutscht aus und bereut!', 'Glissez et méditez !'),
('SCTMoppingMonk13', NULL, 'Shine, floor, shine!', 'Glänze, Boden, glänze!', 'Brille, sol, brille !'),
('SCTMoppingMonk14', NULL, 'Back to your cells!', 'Zurück in eure Zellen!', 'Retournez dans vos cellules !'),
('Pest', NULL, 'Pest', 'Plagegeist', 'Fléau'),
('FireSpirit', NULL, 'Fire Spirit', 'Feuergeist', 'Esprit de feu'),
('Screamer', NULL, 'Screamer', 'Kreischer', 'Hurleur'),
('Ghoul', NULL, 'Ghoul', 'Ghul', 'Goule'),
('Spectre', NULL, 'Spectre', 'Gespenst', 'Spectre'),
('Poltergeist', NULL, 'Poltergeist', 'Poltergeist', 'Esprit frappeur'),
('Slimeball', NULL, 'Slimeball', 'Schleimball', 'Boule de bave'),
('Pestling', NULL, 'Pestling', 'Plagegeistchen', 'Petit fléau'),
('Swarmling', NULL, 'Swarmling', 'Schwärmling', 'Essaimeur'),
('VoodooSpectre', NULL, 'Voodoo Spectre', 'Voodoo-Gespenst', 'Spectre vaudou'),
('Lich', NULL, 'Lich', 'Lich', 'Liche'),
('Rattler', NULL, 'Rattler', 'Klapperer', 'Cliqueteur'),
('Renderman', NULL, 'Renderman', 'Renderman', 'Renderman'),
('Swarm', NULL, 'Swarm', 'Schwarm', 'Essaim'),
('MoppingMonk', NULL, 'Mopping Monk', 'Wischmönch', 'Moine Serpillière'),
('TeaRex', NULL, 'Tea Rex', 'Tea-Rex', 'Tea Rex'),
('TeaRexling', NULL, 'Tea Rexling', 'Tea-Rexling', 'Petit Tea Rex'),
('FeebleApparition', NULL, 'Feeble Apparition', 'Schwache Erscheinung', 'Apparition faible'),
('HalloweenSpirit', NULL, 'Halloween Spirit', 'Halloweengeist', 'Esprit d''Halloween'),
('Alluring', NULL, 'alluring', 'verlockend', 'envoûtant'),
('Burn', NULL, 'Burn', 'Verbrennen', 'Brûlure'),
('Burning', NULL, 'burning', 'brennend', 'brûlant'),
('Curse', NULL, 'Curse', 'Fluch', 'Malédiction'),
('Dripping', NULL, 'dripping', 'triefend', 'dégoulinant'),
('Electrified', NULL, 'electrified', 'elektrisiert', 'électrisé'),
('Evade', NULL, 'Evade', 'Ausweichen', 'Esquive'),
('Evasive', NULL, 'evasive', 'ausweichend', 'insaisissable'),
('Evoke Ghosts', NULL, 'Evoke ghosts', 'Geister rufen', 'Invoquer des fantômes'),
('ExtraHealth', NULL, 'tough', 'zäh', 'coriace'),
('Forking', NULL, 'forking', 'gabelnd', 'fourchu'),
('NightActive', NULL, 'Night active', 'Nachtaktiv', 'Nocturne'),
('PushMelee', NULL, 'Push in melee', 'Stoß im Nahkampf', 'Poussée au corps à corps'),
('PushRanged', NULL, 'Push at range', 'Stoß auf Distanz', 'Poussée à distance'),
('Screaming', NULL, 'screaming', 'kreischend', 'hurlant'),
('Slow', NULL, 'Slow', 'Langsam', 'Lent'),
('Split', NULL, 'Split', 'Teilen', 'Division'),
('Stunning', NULL, 'stunning', 'betäubend', 'étourdissant'),
('Teleport', NULL, 'Teleport', 'Teleport', 'Téléportation'),
('Teleporting', NULL, 'teleporting', 'teleportierend', 'téléporteur'),
('WeakeningStrike', NULL, 'Weakening strike', 'Schwächender Schlag', 'Coup affaiblissant'),
('Push', NULL, 'Push', 'Stoß', 'Poussée'),
('Pull', NULL, 'Pull', 'Sog', 'Attraction'),
('Stun', NULL, 'Stun', 'Betäubung', 'Étourdissement'),
('Combination', NULL, 'Crossed beams', 'Gekreuzte Strahlen', 'Rayons croisés'),
('Cooldown', NULL, 'Cooldown', 'Abkühlzeit', 'Refroidissement'),
('Explosive', NULL, 'Explosive', 'Explosiv', 'Explosif'),
('Fork', NULL, 'Fork', 'Gabelung', 'Fourche'),
('MinDistance', NULL, 'Minimum distance', 'Mindestabstand', 'Distance minimale'),
('Broad', NULL, 'Wide area', 'Breite Fläche', 'Zone large'),
('Thin', NULL, 'Single field', 'Einzelfeld', 'Case unique'),
('Throw', NULL, 'Throw range', 'Wurfweite', 'Portée de lancer'),
('Pain', NULL, 'Pain', 'Schmerz', 'Douleur'),
('Basic', NULL, 'Basic', 'Standard', 'Standard'),
('Shocker', NULL, 'Shocker', 'Schocker', 'Électrochoc'),
('Pusher', NULL, 'Pusher', 'Stoßer', 'Pousseur'),
('Sucker', NULL, 'Sucker', 'Sauger', 'Aspirateur'),
('LongRanged', NULL, 'Long range', 'Fernkampf', 'Longue portée'),
('Artillery', NULL, 'Artillery', 'Artillerie', 'Artillerie'),
('Combi', NULL, 'Combi', 'Kombi', 'Combiné'),
('TrapSingle', NULL, 'Single field', 'Einzelfeld', 'Case unique'),
('TrapArea', NULL, 'Area', 'Fläche', 'Zone'),
('CarVan', NULL, 'Old Van', 'Alter Lieferwagen', 'Vieille camionnette'),
('CarMinibus', NULL, 'Minibus', 'Kleinbus', 'Minibus'),
('CarTruck', NULL, 'Ecto Truck', 'Ekto-Laster', 'Camion ecto'),
('CarHelicopter', NULL, 'Helicopter', 'Hubschrauber', 'Hélicoptère'),
('ItemOveralls', NULL, 'Work Overalls', 'Arbeitsoverall', 'Bleu de travail'),
('ItemSuitLight', NULL, 'Light Protective Suit', 'Leichter Schutzanzug', 'Combinaison légère'),
('ItemSuitHeavy', NULL, 'Heavy Protective Suit', 'Schwerer Schutzanzug', 'Combinaison lourde'),
('ItemEctoArmour', NULL, 'Ecto Armour', 'Ektorüstung', 'Armure ecto'),
('ItemAimGlasses', NULL, 'Aiming Glasses', 'Zielbrille', 'Lunettes de visée'),
('ItemNightGoggles', NULL, 'Night Goggles', 'Nachtsichtbrille', 'Lunettes de nuit'),
('ItemRoofBox', NULL, 'Roof Box', 'Dachbox', 'Coffre de toit'),
('ItemEctoMotor', NULL, 'Ecto Motor', 'Ektomotor', 'Moteur ecto'),
('FlavorWeapon1', NULL, 'Reliable and easy to handle.', 'Zuverlässig und leicht zu bedienen.', 'Fiable et facile à manier.'),
('FlavorWeapon2', NULL, 'A short zap that leaves ghosts dizzy.', 'Ein kurzer Stromstoß, der Geister benommen macht.', 'Une courte décharge qui étourdit les fantômes.'),
('FlavorWeapon3', NULL, 'Keeps ghosts at a healthy distance.', 'Hält Geister auf gesundem Abstand.', 'Garde les fantômes à bonne distance.'),
('FlavorWeapon4', NULL, 'Sucks ghosts closer. Do not point at pets.', 'Saugt Geister heran. Nicht auf Haustiere richten.', 'Attire les fantômes. Ne pas viser les animaux.'),
('FlavorWeapon5', NULL, 'For hunters who prefer to keep their distance.', 'Für Jäger, die lieber Abstand halten.', 'Pour les chasseurs qui préfèrent rester loin.'),
('FlavorWeapon6', NULL, 'Loud, heavy and hard on the furniture.', 'Laut, schwer und hart zur Einrichtung.', 'Bruyant, lourd et dur pour le mobilier.'),
('FlavorWeapon7', NULL, 'One shot, two targets.', 'Ein Schuss, zwei Ziele.', 'Un tir, deux cibles.'),
('FlavorWeapon8', NULL, 'The first beamer of every hunter.', 'Der erste Strahler jedes Jägers.', 'Le premier rayonneur de tout chasseur.'),
('FlavorWeapon9', NULL, 'Shoots, and catches what it hits.', 'Schießt und fängt, was es trifft.', 'Tire, et capture ce qu''il touche.'),
('FlavorWeapon10', NULL, 'Nothing haunts this house any more. Nor does the house.', 'Danach spukt hier nichts mehr. Und das Haus steht auch nicht mehr.', 'Plus rien ne hante cette maison. Ni la maison.'),
('FlavorTrap1', NULL, 'Catches ghosts on one single field.', 'Fängt Geister auf einem einzigen Feld.', 'Capture les fantômes sur une seule case.'),
('FlavorTrap2', NULL, 'Covers the fields around it.', 'Deckt die Felder ringsum ab.', 'Couvre les cases autour de lui.'),
('FlavorTrap3', NULL, 'Cheap, small and better than nothing.', 'Billig, klein und besser als nichts.', 'Bon marché, petit et mieux que rien.'),
('FlavorTrap4', NULL, 'Built into the Combi weapon.', 'In die Kombiwaffe eingebaut.', 'Intégré à l''arme combinée.'),
('FlavorTrap5', NULL, 'Stuns the ghosts that come near.', 'Betäubt Geister, die sich nähern.', 'Étourdit les fantômes qui s''approchent.'),
('FlavorTrap6', NULL, 'Can be thrown a good distance.', 'Lässt sich weit werfen.', 'Se lance loin.'),
('FlavorTrap7', NULL, 'Hurts ghosts that linger nearby.', 'Verletzt Geister, die in der Nähe bleiben.', 'Blesse les fantômes qui traînent autour.'),
('FlavorTrap8', NULL, 'Holds even the strongest ghosts.', 'Hält selbst die stärksten Geister.', 'Retient même les fantômes les plus forts.'),
('FlavorSensor1', NULL, 'Beeps once for every ghost.', 'Piept einmal pro Geist.', 'Bipe une fois par fantôme.'),
('FlavorSensor2', NULL, 'Knows what ghosts can do.', 'Weiß, was Geister können.', 'Sait ce que peuvent les fantômes.'),
('FlavorSensor3', NULL, 'Reads the ghosts like a book.', 'Liest Geister wie ein Buch.', 'Lit les fantômes comme un livre.'),
('FlavorSensor4', NULL, 'Sees through the nearest walls.', 'Sieht durch die nächsten Wände.', 'Voit à travers les murs proches.'),
('FlavorSensor5', NULL, 'Tells you everything about a ghost.', 'Verrät alles über einen Geist.', 'Dit tout sur un fantôme.'),
('FlavorSensor6', NULL, 'Follows the traces ghosts leave.', 'Folgt den Spuren der Geister.', 'Suit les traces des fantômes.'),
('FlavorSensor7', NULL, 'Maps every room of the building.', 'Kartiert jeden Raum des Gebäudes.', 'Cartographie chaque pièce du bâtiment.'),
('FlavorSensor8', NULL, 'Warns you of ghosts close by.', 'Warnt vor Geistern in der Nähe.', 'Prévient des fantômes proches.'),
('FlavorSensor9', NULL, 'Lets there be light.', 'Es werde Licht.', 'Que la lumière soit.'),
('FlavorSensor10', NULL, 'A pulse that ghosts do not like.', 'Ein Impuls, den Geister nicht mögen.', 'Une impulsion que les fantômes n''aiment pas.'),
('FlavorOther1', NULL, 'Keeps off the worst of the slime.', 'Hält das Gröbste an Schleim ab.', 'Protège du plus gros de la bave.'),
('FlavorOther2', NULL, 'Heavy, but ghosts bounce off.', 'Schwer, aber Geister prallen ab.', 'Lourde, mais les fantômes rebondissent.'),
('FlavorOther3', NULL, 'See in the dark.', 'Im Dunkeln sehen.', 'Voir dans le noir.'),
('FlavorOther4', NULL, 'Helps to hit what you aim at.', 'Hilft zu treffen, worauf man zielt.', 'Aide à toucher ce que l''on vise.'),
('FlavorOther5', NULL, 'More room for equipment.', 'Mehr Platz für Ausrüstung.', 'Plus de place pour l''équipement.'),
('FlavorOther6', NULL, 'Tough cloth for tough jobs.', 'Robuster Stoff für harte Arbeit.', 'Tissu solide pour travaux durs.'),
('FlavorOther7', NULL, 'Runs on what you catch.', 'Läuft mit dem, was du fängst.', 'Roule avec ce que vous capturez.'),
('FlavorOther8', NULL, 'The best protection money can buy.', 'Der beste Schutz, den man kaufen kann.', 'La meilleure protection qui soit.'),
('NewsHeadline1', NULL, 'Strange noises in the old town', 'Seltsame Geräusche in der Altstadt', 'Bruits étranges dans la vieille ville'),
('NewsText1', NULL, 'Residents report knocking in empty houses at night.', 'Anwohner hören nachts Klopfen in leeren Häusern.', 'Des habitants entendent frapper dans des maisons vides la nuit.'),
('NewsHeadline2', NULL, 'Ghost hunters wanted', 'Geisterjäger gesucht', 'On recherche des chasseurs de fantômes'),
('NewsText2', NULL, 'More and more people call for help against hauntings.', 'Immer mehr Menschen rufen wegen Spuk um Hilfe.', 'De plus en plus de gens appellent à l''aide contre les hantises.'),
('NewsHeadline3', NULL, 'Subway delays', 'Verspätungen in der U-Bahn', 'Retards dans le métro'),
('NewsText3', NULL, 'Passengers saw a glowing figure on the tracks.', 'Fahrgäste sahen eine leuchtende Gestalt auf den Gleisen.', 'Des passagers ont vu une silhouette lumineuse sur les voies.'),
('NewsHeadline4', NULL, 'Fuel prices rising', 'Spritpreise steigen', 'Le carburant augmente'),
('NewsText4', NULL, 'Drivers pay more at the pump this week.', 'Autofahrer zahlen diese Woche mehr an der Zapfsäule.', 'Les automobilistes paient plus cher cette semaine.'),
('NewsHeadline5', NULL, 'Museum closed', 'Museum geschlossen', 'Musée fermé'),
('NewsText5', NULL, 'The city museum closes after the night guard quit in fear.', 'Das Stadtmuseum schließt, nachdem der Nachtwächter aus Angst kündigte.', 'Le musée ferme après la démission du gardien de nuit, terrifié.'),
('NewsHeadline6', NULL, 'Museum opens again', 'Museum wieder geöffnet', 'Le musée rouvre'),
('NewsText6', NULL, 'Ghost hunters cleared the halls. Visitors are welcome.', 'Geisterjäger haben die Säle befreit. Besucher sind willkommen.', 'Des chasseurs ont libéré les salles. Les visiteurs sont bienvenus.'),
('NewsHeadline7', NULL, 'Tea time trouble', 'Ärger zur Teestunde', 'Ennuis à l''heure du thé'),
('NewsText7', NULL, 'Cups fly through a London tea room.', 'In einem Londoner Teesalon fliegen Tassen.', 'Des tasses volent dans un salon de thé londonien.'),
('NewsHeadline8', NULL, 'Haunted cathedral?', 'Spuk im Dom?', 'Cathédrale hantée ?'),
('NewsText8', NULL, 'Visitors of the cathedral hear chanting at midnight.', 'Dombesucher hören um Mitternacht Gesang.', 'Des visiteurs entendent des chants à minuit.'),
('NewsHeadline9', NULL, 'Fog on the bay', 'Nebel über der Bucht', 'Brouillard sur la baie'),
('NewsText9', NULL, 'A ghost ship was seen near the bridge.', 'Nahe der Brücke wurde ein Geisterschiff gesehen.', 'Un vaisseau fantôme a été vu près du pont.'),
('CarDealer1', NULL, 'Best cars in town, trust me!', 'Die besten Autos der Stadt, glaub mir!', 'Les meilleures voitures de la ville, croyez-moi !'),
('CarDealer2', NULL, 'This one was only driven by a ghost on Sundays.', 'Den hier fuhr nur sonntags ein Geist.', 'Celle-ci n''était conduite que le dimanche par un fantôme.'),
('CarDealer3', NULL, 'More seats, more hunters, more ghosts.', 'Mehr Sitze, mehr Jäger, mehr Geister.', 'Plus de places, plus de chasseurs, plus de fantômes.'),
('CarDealer4', NULL, 'Lovely weather for a drive, innit?', 'Schönes Wetter für eine Ausfahrt, oder?', 'Joli temps pour une balade, non ?'),
('CarDealer5', NULL, 'German engineering, ghost proof!', 'Deutsche Wertarbeit, geistersicher!', 'Qualité allemande, à l''épreuve des fantômes !'),
('CarDealer6', NULL, 'Sunny day, great deal!', 'Sonniger Tag, tolles Angebot!', 'Beau temps, belle affaire !'),
('CompletionSuccess1', 'CompletionSuccess', '[QuoteStart]Thank you! The house is quiet again.[QuoteEnd]', '[QuoteStart]Danke! Im Haus ist es wieder ruhig.[QuoteEnd]', '[QuoteStart]Merci ! La maison est de nouveau calme.[QuoteEnd]'),
('CompletionSuccess2', 'CompletionSuccess', '[QuoteStart][GhostsRemoved] ghosts gone? Here are your [Currency][CashEarned].[QuoteEnd]', '[QuoteStart][GhostsRemoved] Geister weg? Hier sind Ihre [CashEarned] [Currency].[QuoteEnd]', '[QuoteStart][GhostsRemoved] fantômes partis ? Voici vos [CashEarned] [Currency].[QuoteEnd]'),
('CompletionFailedPanicked1', 'CompletionFailedPanicked', '[QuoteStart]You ran away? I am not paying for that![QuoteEnd]', '[QuoteStart]Ihr seid weggelaufen? Dafür zahle ich nicht![QuoteEnd]', '[QuoteStart]Vous vous êtes enfuis ? Je ne paie pas pour ça ![QuoteEnd]'),
('CompletionFailedPanicked2', 'CompletionFailedPanicked', '[QuoteStart]Real ghost hunters do not scream.[QuoteEnd]', '[QuoteStart]Echte Geisterjäger schreien nicht.[QuoteEnd]', '[QuoteStart]Les vrais chasseurs ne crient pas.[QuoteEnd]'),
('CompletionFailedInsane1', 'CompletionFailedInsane', '[QuoteStart]Your team looked very strange when they left.[QuoteEnd]', '[QuoteStart]Ihr Team sah beim Gehen sehr seltsam aus.[QuoteEnd]', '[QuoteStart]Votre équipe avait l''air très bizarre en partant.[QuoteEnd]'),
('CompletionFailedInsane2', 'CompletionFailedInsane', '[QuoteStart]Maybe your hunters need a holiday.[QuoteEnd]', '[QuoteStart]Vielleicht brauchen Ihre Jäger Urlaub.[QuoteEnd]', '[QuoteStart]Vos chasseurs ont peut-être besoin de vacances.[QuoteEnd]'),
('CompletionFailedDemolish1', 'CompletionFailedDemolish', '[QuoteStart]The ghosts did less damage than you![QuoteEnd]', '[QuoteStart]Die Geister haben weniger kaputt gemacht als ihr![QuoteEnd]', '[QuoteStart]Les fantômes ont fait moins de dégâts que vous ![QuoteEnd]'),
('CompletionFailedDemolish2', 'CompletionFailedDemolish', '[QuoteStart]Who is going to pay for my furniture?[QuoteEnd]', '[QuoteStart]Wer bezahlt mir jetzt die Möbel?[QuoteEnd]', '[QuoteStart]Qui va payer mes meubles ?[QuoteEnd]'),
('CallAccept', NULL, 'We are on our way!', 'Wir sind unterwegs!', 'Nous arrivons !'),
('CallMoreInfo', NULL, 'Tell me more.', 'Erzählen Sie mehr.', 'Dites-m''en plus.'),
('DeclineAction', NULL, 'Sorry, not now.', 'Tut mir leid, jetzt nicht.', 'Désolé, pas maintenant.'),
('CallTutorial', NULL, 'Hello, ghost hunters? A poltergeist is wrecking my house. Please come!', 'Hallo, Geisterjäger? Ein Poltergeist verwüstet mein Haus. Bitte kommen Sie!', 'Allô, les chasseurs de fantômes ? Un esprit frappeur saccage ma maison. Venez vite !'),
('CallHouse0', NULL, 'Something knocks in our walls every night. Can you come?', 'Jede Nacht klopft etwas in unseren Wänden. Können Sie kommen?', 'Quelque chose frappe dans nos murs chaque nuit. Pouvez-vous venir ?'),
('CallHouse1', NULL, 'It started when we moved in. The children will not sleep in their room any more.', 'Es fing an, als wir eingezogen sind. Die Kinder schlafen nicht mehr in ihrem Zimmer.', 'Ça a commencé à notre arrivée. Les enfants ne dorment plus dans leur chambre.'),
('CallOffice0', NULL, 'Our computers switch on by themselves at night. Please help!', 'Unsere Computer schalten sich nachts von selbst ein. Bitte helfen Sie!', 'Nos ordinateurs s''allument tout seuls la nuit. Aidez-nous !'),
('CallOffice1', NULL, 'The night guard saw files flying through the archive.', 'Der Nachtwächter hat Akten durchs Archiv fliegen sehen.', 'Le gardien de nuit a vu des dossiers voler dans les archives.'),
('CallSubway0', NULL, 'This is the transport company. Something haunts one of our stations.', 'Hier sind die Verkehrsbetriebe. In einer unserer Stationen spukt es.', 'Ici la compagnie de transport. Une de nos stations est hantée.'),
('CallSubway1', NULL, 'Trains stop by themselves, and people hear whispers on the platform.', 'Züge halten von selbst, und auf dem Bahnsteig flüstert es.', 'Les rames s''arrêtent seules et on entend des murmures sur le quai.'),
('CallRestaurant0', NULL, 'Plates are flying in my restaurant! Can you come today?', 'In meinem Restaurant fliegen Teller! Können Sie heute kommen?', 'Des assiettes volent dans mon restaurant ! Pouvez-vous venir aujourd''hui ?'),
('CallRestaurant1', NULL, 'It is always in the kitchen, just before dinner.', 'Es passiert immer in der Küche, kurz vor dem Abendessen.', 'C''est toujours dans la cuisine, juste avant le dîner.'),
('CallPark0', NULL, 'Lights are dancing in the park at night. People are scared.', 'Nachts tanzen Lichter im Park. Die Leute haben Angst.', 'Des lumières dansent dans le parc la nuit. Les gens ont peur.'),
('CallPark1', NULL, 'Joggers say something chased them round the pavilion.', 'Jogger sagen, etwas habe sie um den Pavillon gejagt.', 'Des joggeurs disent que quelque chose les a poursuivis autour du kiosque.'),
('CallGraveyard0', NULL, 'Something is moving between the graves of the old cemetery.', 'Zwischen den Gräbern des alten Friedhofs bewegt sich etwas.', 'Quelque chose bouge entre les tombes du vieux cimetière.'),
('CallGraveyard1', NULL, 'The gravedigger quit. He says the dead were singing.', 'Der Totengräber hat gekündigt. Er sagt, die Toten hätten gesungen.', 'Le fossoyeur a démissionné. Il dit que les morts chantaient.');
CREATE TABLE CitySpecifics (Identifier TEXT PRIMARY KEY, London TEXT, Cologne TEXT, SanFrancisco TEXT);
INSERT INTO CitySpecifics VALUES
('CurrencySymbol', '£', '€', '$'),
('CarDealerLogo', 'CarDealerLogoLondon', 'CarDealerLogoCologne', 'CarDealerLogoSanFrancisco'),
('CarDealerPortrait', 'CarDealerLondon', 'CarDealerCologne', 'CarDealerSanFrancisco'),
('DistanceUnit', 'Miles', 'Kilometres', 'Miles'),
('FluidUnit', 'Litres', 'Litres', 'Litres'),
('CarSpeedUnit', 'mph', 'km/h', 'mph'),
('HospitalName', 'St Mary''s Hospital', 'St. Marien-Hospital', 'Golden Gate Hospital');
CREATE TABLE Cars (CarID INTEGER PRIMARY KEY, NameID TEXT, Phase INTEGER, Seats INTEGER, Slots INTEGER, Speed INTEGER, FuelCapacity INTEGER, Mileage REAL, Costs INTEGER, IsFlying INTEGER, AnimationSpriteName TEXT, NightAnimationSpriteName TEXT, GamePhase INTEGER, MenuSpriteName TEXT);
INSERT INTO Cars VALUES
(1, 'CarVan', 1, 2, 6, 60, 50, 0.8, 0, 0, 'CarVan', 'CarVanNight', 1, 'CarVanMenu'),
(2, 'CarMinibus', 2, 3, 8, 80, 60, 1.0, 12000, 0, 'CarMinibus', 'CarMinibusNight', 2, 'CarMinibusMenu'),
(3, 'CarTruck', 3, 3, 10, 100, 80, 1.2, 25000, 0, 'CarTruck', 'CarTruckNight', 3, 'CarTruckMenu'),
(4, 'CarHelicopter', 5, 3, 12, 180, 120, 2.0, 60000, 1, 'CarHelicopter', 'CarHelicopterNight', 5, 'CarHelicopterMenu');
CREATE TABLE SpecialAbilities (SpecialAbilityID INTEGER PRIMARY KEY, Ability TEXT, Value INTEGER);
INSERT INTO SpecialAbilities VALUES
(1, 'Push', 2),
(2, 'Pull', 2),
(3, 'Stun', 1),
(4, 'Combination', 0),
(5, 'Cooldown', 2),
(6, 'Explosive', 0),
(7, 'BuiltInTrap', 4),
(8, 'Fork', 0),
(9, 'MinDistance', 2),
(10, 'Broad', 0),
(11, 'Thin', 0),
(12, 'Throw', 3),
(13, 'Pain', 5),
(14, 'Stun', 2);
CREATE TABLE Constraints (ConstraintID INTEGER PRIMARY KEY, ProfileValue TEXT, Value INTEGER);
INSERT INTO Constraints VALUES
(1, 'ST', 30),
(2, 'ST', 50),
(3, 'AI', 40),
(4, 'AI', 60),
(5, 'IT', 40),
(6, 'IT', 60),
(7, 'CO', 40),
(8, 'MO', 40);
CREATE TABLE Weapons (WeaponID INTEGER PRIMARY KEY, Name TEXT, Manufacturer TEXT, WeaponType TEXT, Price INTEGER, GamePhase INTEGER, Weight INTEGER, FlavortextID TEXT, Range INTEGER, Precision INTEGER, RequiredEnergy INTEGER, BatterySlots INTEGER, DamageGhosts INTEGER, DamageFurniture INTEGER, SpriteName TEXT);
INSERT INTO Weapons VALUES
(1, 'Beamer B2', 'Ectotech', 'Basic', 1500, 1, 8, 'FlavorWeapon1', 5, 70, 1, 1, 8, 4, 'Weapon1'),
(2, 'Shock Rod', 'Spookmaster', 'Shocker', 2200, 1, 6, 'FlavorWeapon2', 2, 85, 1, 1, 6, 2, 'Weapon2'),
(3, 'Pusher 3000', 'Kessler & Sons', 'Pusher', 3000, 2, 10, 'FlavorWeapon3', 4, 70, 1, 2, 6, 3, 'Weapon3'),
(4, 'Vacuum V', 'Aurora Labs', 'Sucker', 3000, 2, 10, 'FlavorWeapon4', 4, 70, 1, 2, 6, 3, 'Weapon4'),
(5, 'Long Ranger', 'Ectotech', 'LongRanged', 4500, 2, 12, 'FlavorWeapon5', 9, 80, 2, 2, 9, 4, 'Weapon5'),
(6, 'Mortar M', 'Kessler & Sons', 'Artillery', 6000, 3, 18, 'FlavorWeapon6', 12, 60, 3, 3, 12, 12, 'Weapon6'),
(7, 'Twin Fork', 'Aurora Labs', 'Fork', 5500, 3, 12, 'FlavorWeapon7', 6, 75, 2, 2, 10, 5, 'Weapon7'),
(8, 'Beamer B1', 'Ectotech', 'Basic', 800, 1, 8, 'FlavorWeapon8', 4, 65, 1, 1, 6, 4, 'Weapon8'),
(9, 'Combi C9', 'Spookmaster', 'Combi', 8000, 4, 16, 'FlavorWeapon9', 6, 80, 2, 3, 12, 6, 'Weapon9'),
(10, 'Blaster X', 'Ectotech', 'Explosive', 9000, 5, 20, 'FlavorWeapon10', 8, 75, 3, 4, 16, 10, 'Weapon10');
CREATE TABLE WeaponAbilities (WeaponID INTEGER, SpecialAbilityID INTEGER);
INSERT INTO WeaponAbilities VALUES
(1, 4),
(2, 3),
(3, 1),
(4, 2),
(5, 9),
(6, 6),
(6, 5),
(7, 8),
(8, 4),
(9, 7),
(9, 4),
(10, 6);
CREATE TABLE WeaponConstraints (WeaponID INTEGER, ConstraintID INTEGER);
INSERT INTO WeaponConstraints VALUES
(5, 3),
(6, 2),
(7, 5),
(9, 1),
(9, 4),
(10, 2),
(10, 8);
CREATE TABLE Traps (TrapID INTEGER PRIMARY KEY, Name TEXT, Manufacturer TEXT, Price INTEGER, GamePhase INTEGER, Weight INTEGER, FlavortextID TEXT, MaxGhostEP INTEGER, Capacity INTEGER, RequiredEnergy INTEGER, CatchChance INTEGER, SpriteName TEXT, TrapType TEXT);
INSERT INTO Traps VALUES
(1, 'Box Trap', 'Ectotech', 600, 1, 5, 'FlavorTrap1', 25, 1, 1, 60, 'Trap1', 'TrapSingle'),
(2, 'Wide Trap', 'Kessler & Sons', 1500, 1, 7, 'FlavorTrap2', 25, 2, 1, 55, 'Trap2', 'TrapArea'),
(3, 'Pocket Trap', 'Ectotech', 400, 1, 4, 'FlavorTrap3', 20, 1, 1, 50, 'Trap3', 'TrapSingle'),
(4, 'Combi Cage', 'Spookmaster', 0, 4, 0, 'FlavorTrap4', 30, 2, 1, 60, 'Trap4', 'TrapSingle'),
(5, 'Stun Cage', 'Aurora Labs', 3500, 2, 8, 'FlavorTrap5', 35, 2, 2, 60, 'Trap5', 'TrapArea'),
(6, 'Throw Trap', 'Kessler & Sons', 4000, 3, 6, 'FlavorTrap6', 40, 3, 2, 60, 'Trap6', 'TrapSingle'),
(7, 'Pain Box', 'Spookmaster', 6000, 4, 9, 'FlavorTrap7', 50, 3, 2, 65, 'Trap7', 'TrapArea'),
(8, 'Vault Trap', 'Aurora Labs', 9000, 5, 12, 'FlavorTrap8', 80, 4, 3, 70, 'Trap8', 'TrapArea');
CREATE TABLE TrapAbilities (TrapID INTEGER, SpecialAbilityID INTEGER);
INSERT INTO TrapAbilities VALUES
(1, 11),
(2, 10),
(3, 11),
(4, 11),
(5, 10),
(5, 14),
(6, 11),
(6, 12),
(7, 10),
(7, 13),
(8, 10);
CREATE TABLE TrapConstraints (TrapID INTEGER, ConstraintID INTEGER);
INSERT INTO TrapConstraints VALUES
(7, 6),
(8, 2);
CREATE TABLE Sensors (SensorID INTEGER PRIMARY KEY, Effect INTEGER, Name TEXT, Manufacturer TEXT, Price INTEGER, GamePhase INTEGER, Weight INTEGER, FlavortextID TEXT, SpriteName TEXT);
INSERT INTO Sensors VALUES
(1, 1, 'Ghost Counter', 'Ectotech', 500, 1, 2, 'FlavorSensor1', 'Sensor1'),
(2, 2, 'Ability Scanner', 'Aurora Labs', 1200, 1, 2, 'FlavorSensor2', 'Sensor2'),
(3, 3, 'Info Scanner', 'Ectotech', 2000, 2, 2, 'FlavorSensor3', 'Sensor3'),
(4, 4, 'Fog Lifter', 'Spookmaster', 2500, 2, 3, 'FlavorSensor4', 'Sensor4'),
(5, 5, 'Analyzer', 'Aurora Labs', 3500, 3, 3, 'FlavorSensor5', 'Sensor5'),
(6, 6, 'Tracker', 'Kessler & Sons', 4500, 3, 3, 'FlavorSensor6', 'Sensor6'),
(7, 7, 'Room Mapper', 'Ectotech', 6000, 4, 4, 'FlavorSensor7', 'Sensor7'),
(8, 8, 'Proximity Scanner', 'Spookmaster', 6500, 4, 4, 'FlavorSensor8', 'Sensor8'),
(9, 9, 'Floodlight Scanner', 'Kessler & Sons', 8000, 5, 4, 'FlavorSensor9', 'Sensor9'),
(10, 10, 'Pulse Scanner', 'Aurora Labs', 9500, 5, 5, 'FlavorSensor10', 'Sensor10');
CREATE TABLE SensorConstraints (SensorID INTEGER, ConstraintID INTEGER);
INSERT INTO SensorConstraints VALUES
(5, 5),
(6, 5),
(7, 5),
(8, 6),
(9, 6),
(10, 6);
CREATE TABLE OtherItems (OtherItemID INTEGER PRIMARY KEY, Name TEXT, Manufacturer TEXT, Type TEXT, GamePhase INTEGER, Weight INTEGER, Price INTEGER, FlavortextID TEXT, SpriteName TEXT, CarEquip INTEGER, "Unique" INTEGER);
INSERT INTO OtherItems VALUES
(1, 'l:ItemSuitLight', 'Ectotech', 'Suit', 1, 4, 1000, 'FlavorOther1', 'Other1', 0, 1),
(2, 'l:ItemSuitHeavy', 'Kessler & Sons', 'Suit', 3, 8, 4000, 'FlavorOther2', 'Other2', 0, 1),
(3, 'l:ItemNightGoggles', 'Aurora Labs', 'Glasses', 2, 1, 2500, 'FlavorOther3', 'Other3', 0, 1),
(4, 'l:ItemAimGlasses', 'Spookmaster', 'Glasses', 1, 1, 1200, 'FlavorOther4', 'Other4', 0, 1),
(5, 'l:ItemRoofBox', 'Kessler & Sons', 'SpaceUpgrade', 2, 0, 3000, 'FlavorOther5', 'Other5', 1, 1),
(6, 'l:ItemOveralls', 'Ectotech', 'Suit', 1, 3, 500, 'FlavorOther6', 'Other6', 0, 1),
(7, 'l:ItemEctoMotor', 'Aurora Labs', 'Ectomotor', 4, 0, 15000, 'FlavorOther7', 'Other7', 1, 1),
(8, 'l:ItemEctoArmour', 'Spookmaster', 'Suit', 5, 10, 12000, 'FlavorOther8', 'Other8', 0, 1);
CREATE TABLE OtherItemsEffects (OtherItemID INTEGER, EffectID INTEGER, ParamS TEXT, ParamI INTEGER);
INSERT INTO OtherItemsEffects VALUES
(1, 2, NULL, 2),
(2, 2, NULL, 5),
(2, 3, NULL, -1),
(3, 13, NULL, 0),
(4, 1, 'AI', 10),
(5, 7, NULL, 2),
(6, 1, 'CO', 5),
(7, 12, NULL, 0),
(8, 2, NULL, 8),
(8, 4, NULL, 2),
(8, 5, NULL, 5);
CREATE TABLE HunterPortraits (PortraitID INTEGER PRIMARY KEY, Name TEXT, IsMale INTEGER);
INSERT INTO HunterPortraits VALUES
(1, 'Jack Barnes', 1),
(2, 'Emily Hart', 0),
(3, 'Lukas Becker', 1),
(4, 'Sophie Laurent', 0),
(5, 'Oliver Grant', 1),
(6, 'Mia Schneider', 0),
(7, 'Henry Cole', 1),
(8, 'Chloe Martin', 0),
(9, 'Samuel Price', 1),
(10, 'Lena Fischer', 0),
(11, 'Thomas Wright', 1),
(12, 'Clara Dubois', 0),
(13, 'Max Weber', 1),
(14, 'Grace Holden', 0),
(15, 'Leo Moreau', 1),
(16, 'Anna Kowalski', 0);
CREATE TABLE Headquarter (ID INTEGER PRIMARY KEY, Name TEXT, MaximumCarClass INTEGER, BasicStorageSlots INTEGER, BasicGhostSlots INTEGER, MaxStorageUpgrades INTEGER, MaxGhostsUpgrades INTEGER, Rent INTEGER, Price INTEGER);
INSERT INTO Headquarter VALUES
(1, 'Garage', 2, 24, 100, 1, 2, 300, 0),
(2, 'Loft', 3, 36, 200, 2, 3, 700, 30000),
(3, 'Manor', 4, 48, 300, 3, 4, 1500, 80000);
CREATE TABLE News (NewsID INTEGER PRIMARY KEY, City INTEGER, Threadname TEXT NOT NULL DEFAULT '', ThreadOrder INTEGER, Repeatable INTEGER, TriggerID INTEGER, HeadlineIdentifier TEXT, TextIdentifier TEXT);
INSERT INTO News VALUES
(1, 0, '', 0, 0, NULL, 'NewsHeadline1', 'NewsText1'),
(2, 0, '', 0, 1, NULL, 'NewsHeadline2', 'NewsText2'),
(3, 0, '', 0, 0, NULL, 'NewsHeadline3', 'NewsText3'),
(4, 0, '', 0, 1, NULL, 'NewsHeadline4', 'NewsText4'),
(5, 0, 'Museum', 1, 0, NULL, 'NewsHeadline5', 'NewsText5'),
(6, 0, 'Museum', 2, 0, NULL, 'NewsHeadline6', 'NewsText6'),
(7, 1, '', 0, 0, NULL, 'NewsHeadline7', 'NewsText7'),
(8, 2, '', 0, 0, NULL, 'NewsHeadline8', 'NewsText8'),
(9, 4, '', 0, 0, NULL, 'NewsHeadline9', 'NewsText9');
CREATE TABLE CarDealerTexts (TextID TEXT, CityMask INTEGER);
INSERT INTO CarDealerTexts VALUES
('CarDealer1', 7),
('CarDealer2', 7),
('CarDealer3', 7),
('CarDealer4', 1),
('CarDealer5', 2),
('CarDealer6', 4);
CREATE TABLE AITeams (Identifier TEXT);
INSERT INTO AITeams VALUES
('Spook Busters'),
('Night Shift'),
('Phantom Force'),
('Ecto Brothers');
CREATE TABLE LevelSettings (Name TEXT PRIMARY KEY);
INSERT INTO LevelSettings VALUES
('HQ'),
('Boss'),
('House'),
('Office'),
('Subway'),
('Restaurant'),
('Park'),
('Graveyard');
CREATE TABLE Ghosts (GhostID INTEGER PRIMARY KEY, Life INTEGER, MovementPoints INTEGER, AttackReach INTEGER, HitChance INTEGER, DamageHumans INTEGER, DamageHumansSpecial INTEGER, DamageObjects INTEGER, EctoPoints INTEGER, AppearanceLevel INTEGER, NightVision INTEGER);
INSERT INTO Ghosts VALUES
(1, 30, 4, 1, 60, 6, 10, 4, 3, 2, 0),
(2, 35, 4, 2, 60, 8, 12, 8, 4, 2, 0),
(3, 30, 3, 3, 55, 8, 10, 2, 3, 2, 0),
(4, 25, 3, 1, 65, 7, 10, 3, 2, 1, 1),
(5, 22, 4, 2, 60, 5, 8, 3, 2, 1, 0),
(6, 20, 3, 1, 60, 4, 6, 5, 1, 1, 0),
(7, 28, 3, 1, 55, 5, 8, 3, 2, 2, 0),
(8, 12, 5, 1, 50, 3, 5, 2, 1, 1, 0),
(9, 10, 5, 1, 50, 3, 4, 2, 1, 1, 0),
(10, 45, 4, 2, 65, 9, 14, 4, 5, 3, 1),
(11, 60, 3, 3, 70, 10, 16, 5, 7, 3, 1),
(12, 30, 4, 1, 60, 6, 9, 4, 3, 2, 0),
(13, 50, 6, 2, 70, 12, 18, 3, 8, 3, 1),
(14, 40, 4, 1, 60, 6, 10, 4, 4, 2, 0),
(15, 120, 3, 1, 70, 10, 15, 2, 10, 3, 0),
(16, 150, 3, 2, 75, 12, 20, 8, 15, 3, 0),
(17, 8, 4, 1, 50, 2, 4, 1, 1, 1, 0),
(18, 10, 3, 1, 40, 2, 3, 1, 1, 1, 0),
(19, 18, 4, 1, 55, 4, 6, 3, 1, 1, 0);
CREATE TABLE Levels (LevelID INTEGER PRIMARY KEY, LevelSetting TEXT, Spawn1X INTEGER, Spawn1Y INTEGER, Spawn2X INTEGER, Spawn2Y INTEGER, Spawn3X INTEGER, Spawn3Y INTEGER, EntryX INTEGER, EntryY INTEGER, GhostMin INTEGER, GhostMax INTEGER);
INSERT INTO Levels VALUES
(1, 'House', 30, 48, 31, 47, 29, 49, 32, 46, 1, 3),
(2, 'House', 31, 49, 32, 48, 33, 47, 31, 47, 2, 4),
(3, 'Office', 31, 49, 32, 48, 33, 47, 31, 47, 2, 4),
(4, 'Office', 30, 48, 31, 47, 29, 49, 32, 46, 2, 5),
(5, 'Subway', 38, 42, 37, 43, 40, 42, 39, 41, 2, 4),
(6, 'Subway', 31, 49, 32, 48, 33, 47, 31, 47, 3, 6),
(7, 'Restaurant', 30, 48, 31, 47, 29, 49, 32, 46, 1, 3),
(8, 'Restaurant', 31, 49, 32, 48, 33, 47, 31, 47, 3, 6),
(9, 'Park', 31, 47, 32, 46, 30, 48, 33, 45, 2, 4),
(10, 'Park', 28, 50, 29, 49, 30, 48, 27, 51, 3, 6),
(11, 'Graveyard', 31, 47, 32, 46, 30, 48, 33, 45, 2, 5),
(12, 'Graveyard', 28, 50, 29, 49, 30, 48, 27, 51, 3, 6),
(13, 'HQ', 32, 42, 31, 47, 32, 50, 28, 46, 0, 0),
(14, 'HQ', 37, 51, 36, 42, 27, 49, 35, 41, 0, 0),
(15, 'HQ', 28, 48, 44, 50, 41, 59, 35, 41, 0, 0),
(16, 'Boss', 30, 50, 31, 49, 31, 51, 29, 51, 0, 0),
(17, 'Boss', 23, 41, 24, 40, 22, 42, 26, 38, 0, 0),
(37, 'Tutorial', 36, 42, 35, 43, 38, 42, 37, 41, 0, 0);
CREATE TABLE Rooms (RoomID INTEGER PRIMARY KEY, Type TEXT, Style TEXT, Size TEXT, Pattern TEXT);
INSERT INTO Rooms VALUES
(1, 'Hallway', 'Modern', 'M', 'FF DN FF FF FF DN
FF FF FF FF FF FF
FF FF FF FF FF FF
FF FF FF FF FF FF'),
(2, 'Childsroom', 'Modern', 'M', 'FF FF FF FF
FF FF FF FF
WW FF FF DE
FF FF FF FF
FF FF FF FF
FF DS FF FF'),
(3, 'Livingroom', 'Modern', 'M', 'FF FF FF FF FF
FF FF FF FF FF
DW FF FF FF FF
FF FF FF FF WE
FF FF FF FF FF
FF DS FF FF FF'),
(4, 'Hallway', 'Old', 'M', 'FF FF FF
FF FF FF
DW FF FF
FF FF FF
FF FF DE
FF FF FF
FF FF FF
DW FF FF
FF FF DE
FF FF FF'),
(5, 'Kitchen', 'Old', 'S', 'FF FF FF
WW FF FF
FF FF DE
FF FF FF
FF FF FF'),
(6, 'Bedroom', 'Old', 'S', 'FF FF FF
FF FF FF
FF FF DE
FF FF FF
FF FF FF'),
(7, 'Livingroom', 'Old', 'L', 'FF FF FF FF
FF FF FF FF
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF WE
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF FF'),
(8, 'Corridor', 'Modern', 'M', 'FF FF FF
FF FF FF
DW FF FF
FF FF FF
FF FF DE
FF FF FF
FF FF FF
DW FF FF
FF FF DE
FF FF FF'),
(9, 'Office', 'Modern', 'S', 'FF FF FF
WW FF FF
FF FF DE
FF FF FF
FF FF FF'),
(10, 'Office', 'Modern', 'S', 'FF FF FF
FF FF FF
FF FF DE
FF FF FF
FF FF FF'),
(11, 'Meetingroom', 'Modern', 'L', 'FF FF FF FF
FF FF FF FF
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF WE
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF FF'),
(12, 'Reception', 'Old', 'M', 'FF DN FF FF FF DN
FF FF FF FF FF FF
FF FF FF FF FF FF
FF FF FF FF FF FF'),
(13, 'Office', 'Old', 'M', 'FF FF FF FF
FF FF FF FF
WW FF FF DE
FF FF FF FF
FF FF FF FF
FF DS FF FF'),
(14, 'Archive', 'Old', 'M', 'FF FF FF FF FF
FF FF FF FF FF
DW FF FF FF FF
FF FF FF FF WE
FF FF FF FF FF
FF DS FF FF FF'),
(15, 'Tube', 'Station', 'M', 'FF FF FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF DS FF FF FF FF FF FF'),
(16, 'Tube', 'Station', 'S', 'FF DN FF FF
FF FF FF FF
FF FF DS FF'),
(17, 'Tube', 'Station', 'M', 'FF FF FF FF FF FF DN FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF FF FF'),
(18, 'Tube', 'Depot', 'M', 'FF FF FF
FF FF FF
DW FF FF
FF FF FF
FF FF DE
FF FF FF
FF FF FF
DW FF FF
FF FF DE
FF FF FF'),
(19, 'Tube', 'Depot', 'S', 'FF FF FF
WW FF FF
FF FF DE
FF FF FF
FF FF FF'),
(20, 'Tube', 'Depot', 'S', 'FF FF FF
FF FF FF
FF FF DE
FF FF FF
FF FF FF'),
(21, 'Tube', 'Depot', 'L', 'FF FF FF FF
FF FF FF FF
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF WE
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF FF'),
(22, 'Entrance', 'Bistro', 'M', 'FF DN FF FF FF DN
FF FF FF FF FF FF
FF FF FF FF FF FF
FF FF FF FF FF FF'),
(23, 'Kitchen', 'Bistro', 'M', 'FF FF FF FF
FF FF FF FF
WW FF FF DE
FF FF FF FF
FF FF FF FF
FF DS FF FF'),
(24, 'Diningroom', 'Bistro', 'M', 'FF FF FF FF FF
FF FF FF FF FF
DW FF FF FF FF
FF FF FF FF WE
FF FF FF FF FF
FF DS FF FF FF'),
(25, 'Diningroom', 'Grand', 'M', 'FF FF FF
FF FF FF
DW FF FF
FF FF FF
FF FF DE
FF FF FF
FF FF FF
DW FF FF
FF FF DE
FF FF FF'),
(26, 'Kitchen', 'Grand', 'S', 'FF FF FF
WW FF FF
FF FF DE
FF FF FF
FF FF FF'),
(27, 'Storeroom', 'Grand', 'S', 'FF FF FF
FF FF FF
FF FF DE
FF FF FF
FF FF FF'),
(28, 'Diningroom', 'Grand', 'L', 'FF FF FF FF
FF FF FF FF
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF WE
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF FF'),
(29, 'Garden', 'Park', 'L', 'FF FF DN FF FF FF FF DN FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF'),
(30, 'Garden', 'Park', 'L', 'FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF DS FF FF FF FF DS FF FF'),
(31, 'Garden', 'Park', 'L', 'FF FF FF FF FF DN FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF'),
(32, 'Pavilion', 'Park', 'M', 'FF FF FF FF FF
FF FF FF FF FF
WW FF FF FF FF
FF FF FF FF FF
FF FF DS FF FF'),
(33, 'Graveyard', 'Old', 'L', 'FF FF DN FF FF FF FF DN FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF'),
(34, 'Graveyard', 'Old', 'L', 'FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF DS FF FF FF FF DS FF FF'),
(35, 'Graveyard', 'Old', 'L', 'FF FF FF FF FF DN FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF FF'),
(36, 'Chapel', 'Old', 'M', 'FF FF FF FF FF
FF FF FF FF FF
WW FF FF FF FF
FF FF FF FF FF
FF FF DS FF FF'),
(41, 'HQ', 'Garage', 'S', 'FF FF FF FF FF
FF FF FF FF FF
FF FF DS FF FF'),
(42, 'HQ', 'Garage', 'S', 'FF FF DN FF FF
FF FF FF FF FF
FF FF FF FF FF'),
(43, 'HQ', 'Loft', 'M', 'FF FF FF FF FF FF FF FF FF
WW FF FF FF FF FF FF FF FF
FF FF DS FF FF FF FF DS FF'),
(44, 'HQ', 'Loft', 'M', 'FF FF DN FF FF
FF FF FF FF FF
FF FF FF FF DE
FF FF FF FF FF'),
(45, 'HQ', 'Loft', 'S', 'FF FF DN FF
FF FF FF FF
DW FF FF FF
FF FF FF FF'),
(46, 'HQ', 'Manor', 'L', 'FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF WE
FF FF FF FF FF FF FF FF
FF FF DS FF FF DS FF FF'),
(47, 'HQ', 'Manor', 'M', 'FF FF DN FF
FF FF FF FF
FF FF FF FF
FF FF FF DE
FF FF FF FF
FF FF FF FF
FF FF FF FF
FF FF FF FF'),
(48, 'HQ', 'Manor', 'M', 'FF DN FF FF
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF FF
FF FF FF FF
FF FF FF FF
FF FF FF FF'),
(91, 'Restaurant', 'Tearoom', 'L', 'FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF
FF FF FF DS FF FF DS FF'),
(92, 'Restaurant', 'Tearoom', 'M', 'FF FF FF DN FF FF DN FF
FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF'),
(95, 'Restaurant', 'Palace', 'L', 'FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF
FF FF DS FF FF FF FF DS FF'),
(96, 'Restaurant', 'Palace', 'L', 'FF FF DN FF FF FF FF DN FF
FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF
FF FF FF FF FF FF FF FF FF
FF FF DS FF FF FF DS FF FF'),
(98, 'Restaurant', 'Palace', 'M', 'FF DN FF FF
FF FF FF FF
FF FF FF FF
DW FF FF FF
FF FF FF FF
FF FF FF FF'),
(99, 'Restaurant', 'Palace', 'M', 'FF FF DN FF FF
FF FF FF FF FF
FF FF FF FF FF
FF FF FF FF DE
FF FF FF FF FF
FF FF FF FF FF'),
(111, 'House', 'Old', 'L', 'DN FF FF FF FF FF FF
FF FF FF FF FF FF FF
FF FF FF FF FF FF WE
FF FF FF FF FF FF FF
FF FF FF FF FF FF FF
FF FF FF FF FF FF FF'),
(112, 'House', 'Old', 'M', 'FF FF FF FF
FF FF FF FF
FF FF FF FF
FF FF FF FF
FF FF DS FF');
CREATE TABLE LevelContents (LevelID INTEGER, RoomID INTEGER, X INTEGER, Y INTEGER, Z INTEGER);
INSERT INTO LevelContents VALUES
(1, 1, -144, 72, 0),
(1, 2, 0, 144, 0),
(1, 3, 96, 96, 0),
(2, 4, 72, 108, 0),
(2, 5, 0, 144, 0),
(2, 6, -120, 84, 0),
(2, 7, 144, 72, 0),
(3, 8, 72, 108, 0),
(3, 9, 0, 144, 0),
(3, 10, -120, 84, 0),
(3, 11, 144, 72, 0),
(4, 12, -144, 72, 0),
(4, 13, 0, 144, 0),
(4, 14, 96, 96, 0),
(5, 15, 0, 144, 0),
(5, 16, 24, 60, 0),
(5, 17, -144, 72, 0),
(6, 18, 72, 108, 0),
(6, 19, 0, 144, 0),
(6, 20, -120, 84, 0),
(6, 21, 144, 72, 0),
(7, 22, -144, 72, 0),
(7, 23, 0, 144, 0),
(7, 24, 96, 96, 0),
(8, 25, 72, 108, 0),
(8, 26, 0, 144, 0),
(8, 27, -120, 84, 0),
(8, 28, 144, 72, 0),
(9, 29, -72, 108, 0),
(9, 30, 72, 180, 0),
(10, 31, -48, 120, 0),
(10, 32, 144, 144, 0),
(11, 33, -72, 108, 0),
(11, 34, 72, 180, 0),
(12, 35, -48, 120, 0),
(12, 36, 144, 144, 0),
(13, 41, -72, 36, 0),
(13, 42, -144, 0, 0),
(14, 43, -72, 84, 0),
(14, 44, -144, 48, 0),
(14, 45, -24, -12, 0),
(15, 46, 96, 144, 0),
(15, 47, -24, 84, 0),
(15, 48, 72, 36, 0),
(16, 91, 72, 156, 0),
(16, 92, -96, 72, 0),
(17, 95, 96, 144, 0),
(17, 96, -96, 48, 0),
(17, 99, -216, -12, 0),
(17, 98, -96, -72, 0),
(37, 111, 0, 48, 0),
(37, 112, 72, 132, 0);
CREATE TABLE GhostSpawns (LevelID INTEGER, X INTEGER, Y INTEGER);
INSERT INTO GhostSpawns VALUES
(1, 36, 58),
(1, 35, 55),
(1, 32, 56),
(1, 40, 54),
(1, 41, 51),
(1, 38, 50),
(1, 44, 52),
(1, 38, 48),
(1, 29, 53),
(2, 36, 58),
(2, 33, 57),
(2, 31, 53),
(2, 28, 52),
(2, 42, 52),
(2, 42, 48),
(2, 38, 46),
(2, 34, 44),
(2, 39, 55),
(3, 36, 58),
(3, 33, 57),
(3, 31, 53),
(3, 28, 52),
(3, 42, 52),
(3, 42, 48),
(3, 38, 46),
(3, 34, 44),
(3, 39, 55),
(4, 36, 58),
(4, 35, 55),
(4, 32, 56),
(4, 40, 54),
(4, 41, 51),
(4, 38, 50),
(4, 44, 52),
(4, 38, 48),
(4, 29, 53),
(5, 37, 59),
(5, 39, 55),
(5, 42, 50),
(5, 47, 49),
(5, 41, 53),
(5, 36, 52),
(5, 29, 53),
(5, 32, 52),
(6, 36, 58),
(6, 33, 57),
(6, 31, 53),
(6, 28, 52),
(6, 42, 52),
(6, 42, 48),
(6, 38, 46),
(6, 34, 44),
(6, 39, 55),
(7, 36, 58),
(7, 35, 55),
(7, 32, 56),
(7, 40, 54),
(7, 41, 51),
(7, 38, 50),
(7, 44, 52),
(7, 38, 48),
(7, 29, 53),
(8, 36, 58),
(8, 33, 57),
(8, 31, 53),
(8, 28, 52),
(8, 42, 52),
(8, 42, 48),
(8, 38, 46),
(8, 34, 44),
(8, 39, 55),
(9, 39, 61),
(9, 41, 57),
(9, 47, 55),
(9, 41, 53),
(9, 45, 51),
(9, 33, 55),
(9, 39, 47),
(9, 33, 51),
(10, 42, 58),
(10, 43, 55),
(10, 41, 55),
(10, 41, 49),
(10, 39, 45),
(10, 34, 56),
(10, 35, 45),
(10, 33, 53),
(11, 39, 61),
(11, 41, 57),
(11, 47, 55),
(11, 41, 53),
(11, 45, 51),
(11, 33, 55),
(11, 39, 47),
(11, 33, 51),
(12, 42, 58),
(12, 43, 55),
(12, 41, 55),
(12, 41, 49),
(12, 39, 45),
(12, 34, 56),
(12, 35, 45),
(12, 33, 53);
CREATE TABLE RangePrecisionTable (Distance1 INTEGER, Distance2 INTEGER, Distance3 INTEGER, Distance4 INTEGER, Distance5 INTEGER, Distance6 INTEGER, Distance7 INTEGER, Distance8 INTEGER, Distance9 INTEGER, Distance10 INTEGER, Distance11 INTEGER, Distance12 INTEGER, Distance13 INTEGER, Distance14 INTEGER, Distance15 INTEGER, Distance16 INTEGER, Distance17 INTEGER, Distance18 INTEGER, Distance19 INTEGER, Distance20 INTEGER);
INSERT INTO RangePrecisionTable VALUES
(100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
(100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
(100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
(100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
(100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0),
(100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0, 0, 0, 0),
(100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0, 0, 0),
(100, 100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0, 0),
(100, 100, 100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0, 0),
(100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0, 0),
(100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0, 0),
(100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0, 0),
(100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10, 0),
(100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25, 10),
(100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 85, 70, 55, 40, 25);
CREATE TABLE ShoutoutsENG (ShoutoutID INTEGER PRIMARY KEY, Condition TEXT, IsMaleSound INTEGER, Text TEXT, SoundID INTEGER);
INSERT INTO ShoutoutsENG VALUES
(1, 'Random', 1, 'Nice place. Shame about the ghosts.', 0),
(2, 'Random', 0, 'Nice place. Shame about the ghosts.', 1),
(3, 'Entering_the_scene', 1, 'Let''s get to work!', 2),
(4, 'Entering_the_scene', 0, 'Let''s get to work!', 3),
(5, 'Nacht', 1, 'Why is it always at night?', 4),
(6, 'Nacht', 0, 'Why is it always at night?', 5),
(7, 'Kinderzimmer', 1, 'Creepy dolls. Of course.', 6),
(8, 'Kinderzimmer', 0, 'Creepy dolls. Of course.', 7),
(9, 'Friedhof', 1, 'I hate graveyards.', 8),
(10, 'Friedhof', 0, 'I hate graveyards.', 9),
(11, 'Halloween', 1, 'Trick or treat!', 10),
(12, 'Halloween', 0, 'Trick or treat!', 11),
(13, 'Discovered', 1, 'Something is here!', 12),
(14, 'Discovered', 0, 'Something is here!', 13),
(15, 'Discovered_Ghost', 1, 'Ghost spotted!', 14),
(16, 'Discovered_Ghost', 0, 'Ghost spotted!', 15),
(17, 'Geist_geht_ausser_Sicht', 1, 'Where did it go?', 16),
(18, 'Geist_geht_ausser_Sicht', 0, 'Where did it go?', 17),
(19, 'Viele_Geister', 1, 'That''s a lot of ghosts!', 18),
(20, 'Viele_Geister', 0, 'That''s a lot of ghosts!', 19),
(21, 'Shooting', 1, 'Eat this!', 20),
(22, 'Shooting', 0, 'Eat this!', 21),
(23, 'Schuss_verfehlt', 1, 'Missed!', 22),
(24, 'Schuss_verfehlt', 0, 'Missed!', 23),
(25, 'Getroffen', 1, 'Got it!', 24),
(26, 'Getroffen', 0, 'Got it!', 25),
(27, 'Falle_platziert', 1, 'Trap is set.', 26),
(28, 'Falle_platziert', 0, 'Trap is set.', 27),
(29, 'Falle_ausgeloest', 1, 'The trap went off!', 28),
(30, 'Falle_ausgeloest', 0, 'The trap went off!', 29),
(31, 'Falle_verfehlt', 1, 'It slipped out!', 30),
(32, 'Falle_verfehlt', 0, 'It slipped out!', 31),
(33, 'Geist_gefangen', 1, 'Gotcha!', 32),
(34, 'Geist_gefangen', 0, 'Gotcha!', 33),
(35, 'Sensor', 1, 'Let''s see what we''ve got.', 34),
(36, 'Sensor', 0, 'Let''s see what we''ve got.', 35),
(37, 'Low_Sanity', 1, 'I can''t take much more of this.', 36),
(38, 'Low_Sanity', 0, 'I can''t take much more of this.', 37),
(39, 'Hit_Sanity_below70', 1, 'My head is spinning...', 38),
(40, 'Hit_Sanity_below70', 0, 'My head is spinning...', 39),
(41, 'Hit_Sanity_above70', 1, 'Is that all you''ve got?', 40),
(42, 'Hit_Sanity_above70', 0, 'Is that all you''ve got?', 41),
(43, 'High_Damage', 1, 'Ouch! That really hurt!', 42),
(44, 'High_Damage', 0, 'Ouch! That really hurt!', 43),
(45, 'Schaden_am_Haus', 1, 'Oops. That was expensive.', 44),
(46, 'Schaden_am_Haus', 0, 'Oops. That was expensive.', 45),
(47, 'Job_Done', 1, 'Job done!', 46),
(48, 'Job_Done', 0, 'Job done!', 47),
(49, 'Poltergeist', 1, 'A poltergeist! Watch the furniture!', 48),
(50, 'Poltergeist', 0, 'A poltergeist! Watch the furniture!', 49),
(51, 'Slimeball', 1, 'Eww, slime!', 50),
(52, 'Slimeball', 0, 'Eww, slime!', 51),
(53, 'Pest_Slimeball', 1, 'Pests and slime. Lovely.', 52),
(54, 'Pest_Slimeball', 0, 'Pests and slime. Lovely.', 53),
(55, 'Pest_Pestling', 1, 'There are little ones too!', 54),
(56, 'Pest_Pestling', 0, 'There are little ones too!', 55),
(57, 'Swarm_Swarmling', 1, 'It''s a whole swarm!', 56),
(58, 'Swarm_Swarmling', 0, 'It''s a whole swarm!', 57),
(59, 'Lich_Ghoul', 1, 'A lich with its ghouls!', 58),
(60, 'Lich_Ghoul', 0, 'A lich with its ghouls!', 59),
(61, 'Lich_Ghoul_Fluent_App', 1, 'More ghouls are coming!', 60),
(62, 'Lich_Ghoul_Fluent_App', 0, 'More ghouls are coming!', 61);
CREATE TABLE ShoutoutsDEU (ShoutoutID INTEGER PRIMARY KEY, Condition TEXT, IsMaleSound INTEGER, Text TEXT, SoundID INTEGER);
INSERT INTO ShoutoutsDEU VALUES
(1, 'Random', 1, 'Schöne Bude. Schade um die Geister.', 0),
(2, 'Random', 0, 'Schöne Bude. Schade um die Geister.', 1),
(3, 'Entering_the_scene', 1, 'An die Arbeit!', 2),
(4, 'Entering_the_scene', 0, 'An die Arbeit!', 3),
(5, 'Nacht', 1, 'Warum immer nachts?', 4),
(6, 'Nacht', 0, 'Warum immer nachts?', 5),
(7, 'Kinderzimmer', 1, 'Gruselige Puppen. Natürlich.', 6),
(8, 'Kinderzimmer', 0, 'Gruselige Puppen. Natürlich.', 7),
(9, 'Friedhof', 1, 'Ich hasse Friedhöfe.', 8),
(10, 'Friedhof', 0, 'Ich hasse Friedhöfe.', 9),
(11, 'Halloween', 1, 'Süßes oder Saures!', 10),
(12, 'Halloween', 0, 'Süßes oder Saures!', 11),
(13, 'Discovered', 1, 'Hier ist etwas!', 12),
(14, 'Discovered', 0, 'Hier ist etwas!', 13),
(15, 'Discovered_Ghost', 1, 'Geist gesichtet!', 14),
(16, 'Discovered_Ghost', 0, 'Geist gesichtet!', 15),
(17, 'Geist_geht_ausser_Sicht', 1, 'Wo ist er hin?', 16),
(18, 'Geist_geht_ausser_Sicht', 0, 'Wo ist er hin?', 17),
(19, 'Viele_Geister', 1, 'Das sind viele Geister!', 18),
(20, 'Viele_Geister', 0, 'Das sind viele Geister!', 19),
(21, 'Shooting', 1, 'Nimm das!', 20),
(22, 'Shooting', 0, 'Nimm das!', 21),
(23, 'Schuss_verfehlt', 1, 'Daneben!', 22),
(24, 'Schuss_verfehlt', 0, 'Daneben!', 23),
(25, 'Getroffen', 1, 'Getroffen!', 24),
(26, 'Getroffen', 0, 'Getroffen!', 25),
(27, 'Falle_platziert', 1, 'Falle steht.', 26),
(28, 'Falle_platziert', 0, 'Falle steht.', 27),
(29, 'Falle_ausgeloest', 1, 'Die Falle hat ausgelöst!', 28),
(30, 'Falle_ausgeloest', 0, 'Die Falle hat ausgelöst!', 29),
(31, 'Falle_verfehlt', 1, 'Er ist entwischt!', 30),
(32, 'Falle_verfehlt', 0, 'Er ist entwischt!', 31),
(33, 'Geist_gefangen', 1, 'Hab dich!', 32),
(34, 'Geist_gefangen', 0, 'Hab dich!', 33),
(35, 'Sensor', 1, 'Mal sehen, was wir haben.', 34),
(36, 'Sensor', 0, 'Mal sehen, was wir haben.', 35),
(37, 'Low_Sanity', 1, 'Ich halte das nicht mehr lange aus.', 36),
(38, 'Low_Sanity', 0, 'Ich halte das nicht mehr lange aus.', 37),
(39, 'Hit_Sanity_below70', 1, 'Mir dreht sich alles...', 38),
(40, 'Hit_Sanity_below70', 0, 'Mir dreht sich alles...', 39),
(41, 'Hit_Sanity_above70', 1, 'Ist das alles?', 40),
(42, 'Hit_Sanity_above70', 0, 'Ist das alles?', 41),
(43, 'High_Damage', 1, 'Autsch! Das tat weh!', 42),
(44, 'High_Damage', 0, 'Autsch! Das tat weh!', 43),
(45, 'Schaden_am_Haus', 1, 'Hoppla. Das war teuer.', 44),
(46, 'Schaden_am_Haus', 0, 'Hoppla. Das war teuer.', 45),
(47, 'Job_Done', 1, 'Auftrag erledigt!', 46),
(48, 'Job_Done', 0, 'Auftrag erledigt!', 47),
(49, 'Poltergeist', 1, 'Ein Poltergeist! Achtung, die Möbel!', 48),
(50, 'Poltergeist', 0, 'Ein Poltergeist! Achtung, die Möbel!', 49),
(51, 'Slimeball', 1, 'Igitt, Schleim!', 50),
(52, 'Slimeball', 0, 'Igitt, Schleim!', 51),
(53, 'Pest_Slimeball', 1, 'Plagegeister und Schleim. Herrlich.', 52),
(54, 'Pest_Slimeball', 0, 'Plagegeister und Schleim. Herrlich.', 53),
(55, 'Pest_Pestling', 1, 'Da sind auch Kleine!', 54),
(56, 'Pest_Pestling', 0, 'Da sind auch Kleine!', 55),
(57, 'Swarm_Swarmling', 1, 'Das ist ein ganzer Schwarm!', 56),
(58, 'Swarm_Swarmling', 0, 'Das ist ein ganzer Schwarm!', 57),
(59, 'Lich_Ghoul', 1, 'Ein Lich mit seinen Ghulen!', 58),
(60, 'Lich_Ghoul', 0, 'Ein Lich mit seinen Ghulen!', 59),
(61, 'Lich_Ghoul_Fluent_App', 1, 'Da kommen noch mehr Ghule!', 60),
(62, 'Lich_Ghoul_Fluent_App', 0, 'Da kommen noch mehr Ghule!', 61);
CREATE TABLE ShoutoutsFRA (ShoutoutID INTEGER PRIMARY KEY, Condition TEXT, IsMaleSound INTEGER, Text TEXT, SoundID INTEGER);
INSERT INTO ShoutoutsFRA VALUES
(1, 'Random', 1, 'Bel endroit. Dommage pour les fantômes.', 0),
(2, 'Random', 0, 'Bel endroit. Dommage pour les fantômes.', 1),
(3, 'Entering_the_scene', 1, 'Au travail !', 2),
(4, 'Entering_the_scene', 0, 'Au travail !', 3),
(5, 'Nacht', 1, 'Pourquoi toujours la nuit ?', 4),
(6, 'Nacht', 0, 'Pourquoi toujours la nuit ?', 5),
(7, 'Kinderzimmer', 1, 'Des poupées flippantes. Évidemment.', 6),
(8, 'Kinderzimmer', 0, 'Des poupées flippantes. Évidemment.', 7),
(9, 'Friedhof', 1, 'Je déteste les cimetières.', 8),
(10, 'Friedhof', 0, 'Je déteste les cimetières.', 9),
(11, 'Halloween', 1, 'Des bonbons ou un sort !', 10),
(12, 'Halloween', 0, 'Des bonbons ou un sort !', 11),
(13, 'Discovered', 1, 'Il y a quelque chose ici !', 12),
(14, 'Discovered', 0, 'Il y a quelque chose ici !', 13),
(15, 'Discovered_Ghost', 1, 'Fantôme repéré !', 14),
(16, 'Discovered_Ghost', 0, 'Fantôme repéré !', 15),
(17, 'Geist_geht_ausser_Sicht', 1, 'Où est-il passé ?', 16),
(18, 'Geist_geht_ausser_Sicht', 0, 'Où est-il passé ?', 17),
(19, 'Viele_Geister', 1, 'Ça fait beaucoup de fantômes !', 18),
(20, 'Viele_Geister', 0, 'Ça fait beaucoup de fantômes !', 19),
(21, 'Shooting', 1, 'Prends ça !', 20),
(22, 'Shooting', 0, 'Prends ça !', 21),
(23, 'Schuss_verfehlt', 1, 'Raté !', 22),
(24, 'Schuss_verfehlt', 0, 'Raté !', 23),
(25, 'Getroffen', 1, 'Touché !', 24),
(26, 'Getroffen', 0, 'Touché !', 25),
(27, 'Falle_platziert', 1, 'Piège posé.', 26),
(28, 'Falle_platziert', 0, 'Piège posé.', 27),
(29, 'Falle_ausgeloest', 1, 'Le piège s''est déclenché !', 28),
(30, 'Falle_ausgeloest', 0, 'Le piège s''est déclenché !', 29),
(31, 'Falle_verfehlt', 1, 'Il s''est échappé !', 30),
(32, 'Falle_verfehlt', 0, 'Il s''est échappé !', 31),
(33, 'Geist_gefangen', 1, 'Je te tiens !', 32),
(34, 'Geist_gefangen', 0, 'Je te tiens !', 33),
(35, 'Sensor', 1, 'Voyons ce qu''on a.', 34),
(36, 'Sensor', 0, 'Voyons ce qu''on a.', 35),
(37, 'Low_Sanity', 1, 'Je n''en peux plus.', 36),
(38, 'Low_Sanity', 0, 'Je n''en peux plus.', 37),
(39, 'Hit_Sanity_below70', 1, 'J''ai la tête qui tourne...', 38),
(40, 'Hit_Sanity_below70', 0, 'J''ai la tête qui tourne...', 39),
(41, 'Hit_Sanity_above70', 1, 'C''est tout ce que tu as ?', 40),
(42, 'Hit_Sanity_above70', 0, 'C''est tout ce que tu as ?', 41),
(43, 'High_Damage', 1, 'Aïe ! Ça fait mal !', 42),
(44, 'High_Damage', 0, 'Aïe ! Ça fait mal !', 43),
(45, 'Schaden_am_Haus', 1, 'Oups. Ça va coûter cher.', 44),
(46, 'Schaden_am_Haus', 0, 'Oups. Ça va coûter cher.', 45),
(47, 'Job_Done', 1, 'Mission accomplie !', 46),
(48, 'Job_Done', 0, 'Mission accomplie !', 47),
(49, 'Poltergeist', 1, 'Un esprit frappeur ! Attention aux meubles !', 48),
(50, 'Poltergeist', 0, 'Un esprit frappeur ! Attention aux meubles !', 49),
(51, 'Slimeball', 1, 'Beurk, de la bave !', 50),
(52, 'Slimeball', 0, 'Beurk, de la bave !', 51),
(53, 'Pest_Slimeball', 1, 'Des fléaux et de la bave. Charmant.', 52),
(54, 'Pest_Slimeball', 0, 'Des fléaux et de la bave. Charmant.', 53),
(55, 'Pest_Pestling', 1, 'Il y a aussi des petits !', 54),
(56, 'Pest_Pestling', 0, 'Il y a aussi des petits !', 55),
(57, 'Swarm_Swarmling', 1, 'C''est tout un essaim !', 56),
(58, 'Swarm_Swarmling', 0, 'C''est tout un essaim !', 57),
(59, 'Lich_Ghoul', 1, 'Une liche et ses goules !', 58),
(60, 'Lich_Ghoul', 0, 'Une liche et ses goules !', 59),
(61, 'Lich_Ghoul_Fluent_App', 1, 'D''autres goules arrivent !', 60),
(62, 'Lich_Ghoul_Fluent_App', 0, 'D''autres goules arrivent !', 61);
