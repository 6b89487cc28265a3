/*
 * Drives the team marker through a city's junction network. Build turns the Junction components
 * under the current city's container into a distance-weighted undirected graph. StartRoute picks a
 * route, by A* on that graph or as a direct hop for flying cars, and starts an iTween value tween
 * toward the first node whose completion message is NodeDone or PathDone. iTweenNodeDone advances
 * CurrentNodeIndex and tweens the next leg, while iTweenPathDone resets the drive flags and raises
 * OnArrive. Abort only raises flags, so a cancelled drive ends when the running leg finishes;
 * speed changes rebuild the running tween, and simulator moves burn fuel until a tow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using Garvetra.Core;
using Garvetra.Pathfinding.Core;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Selnotor.Ghostcontrol.Management
{
    public class CityPathfinding
    {
        /// <summary>
        /// Vertices hold the junction GameObjects and are looked up by object name; edge weights
        /// are the rounded distance between junctions, and each edge carries a random Color as
        /// data.
        /// </summary>
        public readonly UndirectedGraph<Color, GameObject> Graph;
        /// <summary>
        /// Starts as an empty delegate so it can be invoked without a null check; iTweenPathDone,
        /// Abort and ConsumeFuel raise it, and StopAll replaces it with a fresh empty delegate,
        /// dropping every subscriber.
        /// </summary>
        public NotifyEvent OnArrive = () => { };
        public NotifyEvent OnStartTween = () => { };
        public NotifyEvent OnBeginMainMove = () => { };
        public NotifyEvent OnEndMainMove = () => { };

        private int _currentNode;
        /// <summary>
        /// A* result for the latest ground route, with the start vertex removed before it is copied
        /// into Currentpath.
        /// </summary>
        private Path<Vertex<GameObject>> _path;
        private Vector3 _pathTargetPosition;
        private Vector3 _lastTarget;
        private string _completeEvent;

        /// <summary>
        /// Transforms the marker visits in order; Currentpath[CurrentNodeIndex] is the node the
        /// running tween heads toward. For flying cars it holds start, target, target.
        /// </summary>
        public Transform[] Currentpath;
        /// <summary>
        /// Only the rounded distance of the first leg, measured in StartRoute, not the length of
        /// the whole route.
        /// </summary>
        public int CurrentPathLength;

        /// <summary>
        /// Raised by Abort, by StartRoute when a battle blocks driving, and briefly by ConsumeFuel
        /// around its OnArrive call; cleared when a drive ends.
        /// </summary>
        public bool Aborted;
        /// <summary>
        /// Read by both done handlers: when set, the leg that just finished ends the drive instead
        /// of continuing or arriving normally.
        /// </summary>
        public bool AbortDrive;

        /// <summary>
        /// Destination to route to once an aborted drive has stopped; null means the drive simply
        /// ends.
        /// </summary>
        public GameObject NextTarget;
        /// <summary>
        /// Index into Currentpath of the node the current leg drives toward; reset to 0 whenever a
        /// route starts or ends.
        /// </summary>
        private int CurrentNodeIndex;
        /// <summary>
        /// True while a drive tween runs; RestartTween and ConsumeFuel do nothing when it is false.
        /// </summary>
        public bool TweenActive;
        public bool Stolen;
        /// <summary>
        /// Destination passed to the latest StartRoute; Abort places the team here when it cannot
        /// stop at an intermediate node, and StopAll sets it to the team's current position.
        /// </summary>
        public GameObject Target;

        /// <summary>
        /// Set by Abort when the team was already placed on Target, so the done handlers skip
        /// overwriting CurrentTeamPositionOnMap with the current path node.
        /// </summary>
        public bool lastNodeAbort;

        /// <summary>
        /// Subscribes to game-speed changes, which retime the running tween, and to simulator
        /// moves, each of which burns fuel through ConsumeFuel while a drive is active.
        /// </summary>
        public CityPathfinding()
        {
            Graph = new UndirectedGraph<Color, GameObject>();

            GameManager.GameTime.OnGameSpeedChanged += OnGameSpeedChanged;
            GameManager.GameTimeSimulator.OnMove += ConsumeFuel;
        }

        /// <summary>
        /// Switches all three time-frame buttons off, then lights only the one for the new speed.
        /// Pause freezes the marker's tweens in place; Normal and Quick rebuild the current leg so
        /// its duration uses the new GetSpeedFactor.
        /// </summary>
        private void OnGameSpeedChanged(GameTime.SimulationSpeed from, GameTime.SimulationSpeed to)
        {
            GameManager.GuiReference.MainGui.TimeFrame.ButtonFFActive.enabled = false;
            GameManager.GuiReference.MainGui.TimeFrame.ButtonPlayActive.enabled = false;
            GameManager.GuiReference.MainGui.TimeFrame.ButtonPauseActive.enabled = false;

            if (to == GameTime.SimulationSpeed.Pause)
            {
                GameManager.GuiReference.MainGui.TimeFrame.ButtonPauseActive.enabled = true;
                // The paused tween is not resumed later: the switch back to Normal or Quick stops
                // it and builds a new one from the marker's current position through RestartTween.
                iTween.Pause(GameManager.MarkerManager.GetMarker().Team);
            }

            if (to == GameTime.SimulationSpeed.Normal)
            {
                GameManager.GuiReference.MainGui.TimeFrame.ButtonPlayActive.enabled = true;
                RestartTween(to);
            }

            if (to == GameTime.SimulationSpeed.Quick)
            {
                GameManager.GuiReference.MainGui.TimeFrame.ButtonFFActive.enabled = true;
                RestartTween(to);
            }
        }

        /// <summary>
        /// Rebuilds the graph from scratch for GameManager.CurrentCity; it must run before
        /// StartRoute after a city change, since routing looks vertices up by junction name.
        /// </summary>
        public void Build()
        {
            Graph.Clear();

            // Takes the first object tagged CityPathfinding whose parent is named after the
            // current city; if none matches, indexing the empty array throws
            // IndexOutOfRangeException.
            var citycontainer = GameObject.FindGameObjectsWithTag("CityPathfinding")
                                          .Where(g => g.transform.parent.name == GameManager.CurrentCity.ToString())
                                          .ToArray()[0];
            var junctions = citycontainer.GetComponentsInChildren<Junction>().ToList();

            Debug.Log("Found " + junctions.Count + " Junctions");

            // create vertex
            foreach (var junction in junctions)
            {
                // All vertices are created before any edge so that FindFirst below can resolve
                // every neighbour; junctions sharing a name resolve to the first vertex created.
                Graph.CreateVertex(junction.gameObject, junction.gameObject.name);
            }

            // connect
            foreach (var junction in junctions)
            {
                // Null neighbour slots are skipped, and a neighbour whose vertex cannot be found
                // is dropped by the null check below.
                foreach (var neighbour in junction.Neighbours.Where(n => n != null))
                {
                    var v1 = Graph.FindFirst(junction.gameObject.name);
                    var v2 = Graph.FindFirst(neighbour.gameObject.name);

                    if (v1 == null || v2 == null)
                    {
                        continue;
                    }

                    // When two junctions list each other, the second AddEdge for the same
                    // undirected pair raises DuplicateEdgeException, which the catch swallows so
                    // the pair keeps a single edge.
                    try
                    {
                        // Edge weight is the straight-line distance rounded to an int; junctions
                        // at (0,0,0) and (3,4,0) get weight 5, and A* sums these weights along a
                        // route.
                        var distance = Mathf.RoundToInt(Vector3.Distance(v1.data.transform.position,
                                                                         v2.data.transform.position));

                        Graph.AddEdge(v1, v2, distance)
                             .Data = new Color(Random.value, Random.value, Random.value);
                    }
                    catch (Garvetra.Pathfinding.Core.DuplicateEdgeException)
                    {
                        // probably already connected. ignore.
                    }
                }
            }
        }

        /// <summary>
        /// Starts a drive from CurrentTeamPositionOnMap to targetPosition: builds Currentpath,
        /// stops any tween still running on the marker and tweens the first leg. For ground cars
        /// both positions must carry a Junction whose name exists in Graph.
        /// </summary>
        public void StartRoute(GameObject targetPosition)
        {
            Debug.Log("startroute Current Pos = " +
                      GameManager.CurrentTeamPositionOnMap.name);
            CurrentNodeIndex = 0;

            // nicht bewegen wenn kampf aktiv
            if (GameManager.ContainsState(GameManager.GameState.Battle))
            {
                Camera.main.GetComponent<CenterCamera>().CenterNow();
                GameManager.CityPathfinding.Aborted = true;
                Debug.Log("FEHLER - Kampf aktiv");
                return;
            }

            Target = targetPosition;

            // Shows the team marker before any tween is attached to it.
            GameManager.MarkerManager.GetMarker()
                       .Team.SetActive(true);

            // Flying cars skip the graph: the path is start, target, target, and the first-leg
            // distance below reads index 1, the target.
            if (GameManager.CurrentCar.Stats.IsFlying)
            {
                var ListPath = new List<Transform>()
                               {
                                   GameManager.CurrentTeamPositionOnMap.transform,
                                   targetPosition.transform,
                                   targetPosition.transform
                               };
                Currentpath = ListPath.ToArray();
            }
            else
            {
                // Vertices are looked up by the Junction's name, matching the names Build
                // registered.
                var v1 =
                        Graph.FindFirst(GameManager.CurrentTeamPositionOnMap.GetComponent<Junction>()
                                                   .name);
                var v2 = Graph.FindFirst(targetPosition.GetComponent<Junction>()
                                                       .name);

                // With a heuristic that always returns 0, A* orders nodes by path cost alone, so
                // the route minimises the summed rounded edge distances.
                _path = Graph.AStar(v1,
                                    v2,
                                    10000,
                                    edge => false,
                                    v => false,
                                    HeuristicDelegate);

                // A path of fewer than two vertices, such as one holding only the start vertex,
                // has no leg to drive, so the marker is sent PathDone straight away and no tween
                // starts.
                if (_path.Count < 2)
                {
                    GameManager.MarkerManager.GetMarker()
                               .Team.gameObject.SendMessage("PathDone",
                                                            SendMessageOptions.RequireReceiver);
                    return;
                }

                if (_path.Count >= 2)
                {
                    // Drops the start vertex, where the team already stands, so Currentpath[0] is
                    // the first junction to drive to; a path A, B, C becomes B, C.
                    _path.RemoveAt(0);
                }

                // Currentpath stores transforms, so each later leg reads the junctions' positions
                // at the time it starts.
                var path = _path.Select(v => v.data.transform).ToList();
                Currentpath = path.ToArray();
            }

            // First-leg distance from the team's position to the first node it drives to:
            // Currentpath[0] on the ground, Currentpath[1] when flying. It feeds the ground tween
            // durations and CurrentPathLength.
            var distance = Mathf.RoundToInt(Vector3.Distance(GameManager.CurrentTeamPositionOnMap.transform.position,
                                                             Currentpath[CurrentNodeIndex +
                                                                         (GameManager.CurrentCar.Stats.IsFlying ? 1 : 0)]
                                                                     .position));
            CurrentPathLength = distance;

            try
            {
                // Clears any tween still on the marker so a previous drive does not keep moving
                // it; a destroyed marker raises MissingReferenceException, which is ignored.
                iTween.Stop(GameManager.MarkerManager.GetMarker()
                                       .Team.gameObject);
            }
            catch (MissingReferenceException)
            {
            }

            CurrentNodeIndex = 0;

            // For ground legs nitro doubles the divisor in the duration formula, halving leg time;
            // for a flying first leg this factor is used directly as the tween time.
            var nitroFaktor = 1f;
            if (GameManager.CurrentCar.NitroZeit > 0)
            {
                nitroFaktor = 2f;
            }

            // The flying first leg lasts nitroFaktor seconds, 1 or 2, whatever the distance;
            // ground legs below derive their time from distance.
            if (GameManager.CurrentCar.Stats.IsFlying)
            {
                if (Currentpath.Length == 1)
                {
                    // ValueTo does not move the object itself: it interpolates from the marker's
                    // position to the node, hands each value to the marker's PositionUpdate
                    // message and sends the oncomplete message when done.
                    iTween.ValueTo(GameManager.MarkerManager.GetMarker()
                                              .Team.gameObject,
                                   iTween.Hash("name", "CityPathfinding", "from",
                                               GameManager.MarkerManager.GetMarker()
                                                          .Team.gameObject.transform.position,
                                               "to", Currentpath[0].position,
                                               "axis", "xy",
                                               "time", nitroFaktor,
                                               "easetype", iTween.EaseType.linear,
                                               "lookahead", 0f,
                                               "onupdate", "PositionUpdate",
                                               "oncomplete", "PathDone"));
                }
                else
                {
                    iTween.ValueTo(GameManager.MarkerManager.GetMarker()
                                              .Team.gameObject,
                                   iTween.Hash("name", "CityPathfinding", "from",
                                               GameManager.MarkerManager.GetMarker()
                                                          .Team.gameObject.transform.position,
                                               "to", Currentpath[0].position,
                                               "axis", "xy",
                                               "time", nitroFaktor,
                                               "easetype", iTween.EaseType.linear,
                                               "lookahead", 0f,
                                               "onupdate", "PositionUpdate",
                                               "oncomplete", "NodeDone"));
                }
            }
            else
            {
                // A single-node Currentpath finishes with the PathDone message; a longer one sends
                // NodeDone so the next leg can be started.
                if (Currentpath.Length == 1)
                {
                    // Leg time in seconds is distance times GlobalSpeedFactor times
                    // GetSpeedFactor() divided by (Speed times nitroFaktor divided by 3.6).
                    // Distance 100, GlobalSpeedFactor 1, Normal speed 0.75, Speed 36 and no nitro
                    // give 75 / 10 = 7.5 s; nitro makes it 3.75 s and Quick speed 0.15 gives 1.5
                    // s.
                    iTween.ValueTo(GameManager.MarkerManager.GetMarker().Team.gameObject, iTween.Hash(
                                                                                                 "name",
                                                                                                 "CityPathfinding",
                                                                                                 "from",
                                                                                                 GameManager
                                                                                                         .MarkerManager
                                                                                                         .GetMarker()
                                                                                                         .Team
                                                                                                         .gameObject
                                                                                                         .transform
                                                                                                         .position,
                                                                                                 "to",
                                                                                                 Currentpath[0]
                                                                                                         .position,
                                                                                                 "axis",
                                                                                                 "xy",
                                                                                                 "time",
                                                                                                 ((float)
                                                                                                         distance *
                                                                                                  GameManager
                                                                                                          .Settings
                                                                                                          .GetFloat("GlobalSpeedFactor") *
                                                                                                  GetSpeedFactor() /
                                                                                                  (GameManager
                                                                                                           .CurrentCar
                                                                                                           .Stats
                                                                                                           .Speed *
                                                                                                   nitroFaktor /
                                                                                                   3.6f)),
                                                                                                 "easetype",
                                                                                                 iTween.EaseType
                                                                                                       .linear,
                                                                                                 "lookahead",
                                                                                                 0f,
                                                                                                 "onupdate",
                                                                                                 "PositionUpdate",
                                                                                                 "oncomplete",
                                                                                                 "PathDone"));
                }
                else
                {
                    // Same duration formula as the single-node case, but finishing with NodeDone
                    // because more nodes follow.
                    iTween.ValueTo(GameManager.MarkerManager.GetMarker().Team.gameObject, iTween.Hash(
                                                                                                 "name",
                                                                                                 "CityPathfinding",
                                                                                                 "from",
                                                                                                 GameManager
                                                                                                         .MarkerManager
                                                                                                         .GetMarker()
                                                                                                         .Team
                                                                                                         .gameObject
                                                                                                         .transform
                                                                                                         .position,
                                                                                                 "to",
                                                                                                 Currentpath[0]
                                                                                                         .position,
                                                                                                 "axis",
                                                                                                 "xy",
                                                                                                 "time",
                                                                                                 ((float)
                                                                                                         distance *
                                                                                                  GameManager
                                                                                                          .Settings
                                                                                                          .GetFloat("GlobalSpeedFactor") *
                                                                                                  GetSpeedFactor() /
                                                                                                  (GameManager
                                                                                                           .CurrentCar
                                                                                                           .Stats
                                                                                                           .Speed *
                                                                                                   nitroFaktor /
                                                                                                   3.6f)),
                                                                                                 "easetype",
                                                                                                 iTween.EaseType
                                                                                                       .linear,
                                                                                                 "lookahead",
                                                                                                 0f,
                                                                                                 "onupdate",
                                                                                                 "PositionUpdate",
                                                                                                 "oncomplete",
                                                                                                 "NodeDone"));
                }
            }

            // Stop and nitro controls are shown only for ground drives.
            if (!GameManager.CurrentCar.Stats.IsFlying)
            {
                GameManager.GuiReference.StopSign.SetActive(true);
                GameManager.GuiReference.ActivateNitroSign();
            }

            // Enables RestartTween and ConsumeFuel for this drive.
            TweenActive = true;

            GameManager.GuiReference.MainGui.CarFrame.Show();

            // Start sound, drive loop, music change and the Driving state happen only when no
            // drive is already under way, so a reroute to NextTarget after an abort keeps the loop
            // that is already playing.
            if (!GameManager.ContainsState(GameManager.GameState.Driving))
            {
                switch (GameManager.CurrentCity)
                {
                    case GameManager.City.London:
                        // Sound arrays are indexed by car ID minus 1, so car ID 1 maps to element
                        // 0; the drive loop is delayed by the start clip's length so the two clips
                        // do not overlap.
                        GameManager.SoundManager.Play2DSound(GameManager.SoundManager
                                                                        .CarStartLondon[
                                                                                GameManager
                                                                                        .CurrentCar
                                                                                        .Stats.ID -
                                                                                1],
                                                             SoundGroup.Effects);
                        GameManager.SoundManager.driveSound.clip = GameManager.SoundManager.CarRideLondon[
                                GameManager
                                        .CurrentCar
                                        .Stats.ID - 1];
                        GameManager.SoundManager.driveSound.volume =
                                GameManager.SoundManager.GetSoundGroupLanguage(SoundGroup.Effects);
                        GameManager.SoundManager.driveSound.PlayDelayed(GameManager.SoundManager
                                                                                   .CarStartLondon[
                                                                                           GameManager.CurrentCar
                                                                                                      .Stats
                                                                                                      .ID - 1]
                                                                                   .length);
                        break;
                    // Cologne and San Francisco have no start or drive sound; any other city value
                    // throws ArgumentOutOfRangeException.
                    case GameManager.City.Cologne:
                        break;
                    case GameManager.City.SanFrancisco:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                GameManager.MusicLoop.FadeTo(GameManager.GameTimeSimulator.IsNighttime ? 2 : 1);
                GameManager.AddState(GameManager.GameState.Driving);
            }

            GameManager.GuiReference.Tutorial.Hide();
        }

        /// <summary>
        /// Ends the drive when the last leg completes or iTweenNodeDone finds no node left. With
        /// AbortDrive set it runs the abort shutdown instead and does not raise OnArrive, because
        /// Abort already raised it.
        /// </summary>
        public void iTweenPathDone()
        {
            if (AbortDrive)
            {
                GameManager.GuiReference.MainGui.CarFrame.Hide();

                // Unless Abort already put the team on Target, the team's map position becomes the
                // node this leg just reached.
                if (!lastNodeAbort)
                {
                    GameManager.CurrentTeamPositionOnMap = Currentpath[CurrentNodeIndex].gameObject;
                }
                Aborted = false;
                AbortDrive = false;
                TweenActive = false;
                lastNodeAbort = false;
                Stolen = false;
                CurrentNodeIndex = 0;
                // A pending NextTarget starts a new route from that node while Driving stays set;
                // otherwise the drive sound stops and Driving is cleared.
                if (NextTarget != null)
                {
                    StartRoute(NextTarget);
                }
                else
                {
                    GameManager.SoundManager.driveSound.Stop();
                    GameManager.RemoveState(GameManager.GameState.Driving);
                }

                return;
            }

            // Normal arrival: hides the car frame, raises OnArrive, clears every drive flag and
            // NextTarget, stops the drive sound and hides the stop and nitro signs. The team's map
            // position is not changed here.
            GameManager.GuiReference.MainGui.CarFrame.Hide();

            TweenActive = false;
            OnArrive();
            CurrentNodeIndex = 0;
            Aborted = false;
            AbortDrive = false;
            Stolen = false;
            NextTarget = null;
            lastNodeAbort = false;
            GameManager.SoundManager.driveSound.Stop();
            GameManager.RemoveState(GameManager.GameState.Driving);
            GameManager.GuiReference.StopSign.SetActive(false);
            GameManager.GuiReference.NitroSign.SetActive(false);
        }

        /// <summary>
        /// Requests a stop without touching the tween: the current leg keeps running, and the done
        /// handler that ends it sees AbortDrive, shuts the drive down and starts a route to target
        /// if one was given.
        /// </summary>
        public void Abort(GameObject target = null)
        {
            Debug.Log("abort");
            AbortDrive = true;
            Aborted = true;

            // With no new target, or when the running leg is the last (index plus 1 reaches the
            // length), the team is placed on Target now. A Currentpath of length 3 at index 2
            // takes this branch; index 1 with a target takes the else branch and stops at node 1.
            if (target == null || CurrentNodeIndex >= Currentpath.Length ||
                CurrentNodeIndex + 1 >= Currentpath.Length)
            {
                GameManager.CurrentTeamPositionOnMap = Target;

                // With a target, lastNodeAbort keeps this placement when the leg ends; without one
                // the done handler still moves the team to Currentpath[CurrentNodeIndex].
                if (target != null)
                {
                    lastNodeAbort = true;
                }
            }
            else
            {
                lastNodeAbort = false;
            }

            // OnArrive is raised now rather than when the leg ends; the abort branch of the done
            // handlers does not raise it again.
            GameManager.CityPathfinding.OnArrive(); // failsave
            NextTarget = target;
        }

        /// <summary>
        /// Runs when a leg completes with NodeDone: unless aborting, it measures the next leg,
        /// advances CurrentNodeIndex and tweens to the new node, choosing PathDone when that node
        /// is the last. With length 3, index 0 moves to 1 with NodeDone, then 1 moves to 2 with
        /// PathDone.
        /// </summary>
        public void iTweenNodeDone()
        {
            // Abort shutdown, matching the one in iTweenPathDone.
            if (AbortDrive)
            {
                GameManager.GuiReference.MainGui.CarFrame.Hide();

                if (!lastNodeAbort)
                {
                    GameManager.CurrentTeamPositionOnMap = Currentpath[CurrentNodeIndex].gameObject;
                }
                Aborted = false;
                AbortDrive = false;
                TweenActive = false;
                lastNodeAbort = false;
                Stolen = false;
                CurrentNodeIndex = 0;
                if (NextTarget != null)
                {
                    StartRoute(NextTarget);
                }
                else
                {
                    GameManager.SoundManager.driveSound.Stop();
                    GameManager.RemoveState(GameManager.GameState.Driving);
                }
                return;
            }

            // No further node to drive to, so this counts as arrival.
            if (CurrentNodeIndex >= Currentpath.Length ||
                CurrentNodeIndex + 1 >= Currentpath.Length)
            {
                iTweenPathDone();
                return;
            }

            // Leg distance runs from the node just reached to the next one, and is measured before
            // the index advances.
            var distance = Mathf.RoundToInt(Vector3.Distance(Currentpath[CurrentNodeIndex].position,
                                                             Currentpath[CurrentNodeIndex + 1]
                                                                     .position));
            CurrentNodeIndex++;

            var nitroFaktor = 1f;
            if (GameManager.CurrentCar.NitroZeit > 0)
            {
                nitroFaktor = 2f;
            }

            iTween.ValueTo(GameManager.MarkerManager.GetMarker().Team
                                      .gameObject, iTween.Hash("name", "CityPathfinding", "from",
                                                               GameManager.MarkerManager.GetMarker()
                                                                          .Team.gameObject.transform
                                                                          .position,
                                                               "to", Currentpath[CurrentNodeIndex]
                                                                       .position,
                                                               "axis", "xy",
                                                               "time", (float)distance *
                                                                        GameManager.Settings
                                                                                   .GetFloat(
                                                                                           "GlobalSpeedFactor") *
                                                                        GetSpeedFactor() /
                                                                        (GameManager.CurrentCar
                                                                                    .Stats.Speed *
                                                                         nitroFaktor /
                                                                         3.6f),
                                                               "easetype",
                                                               iTween.EaseType.linear,
                                                               "lookahead", 0f,
                                                               "onupdate", "PositionUpdate",
                                                               "oncomplete",
                                                               CurrentNodeIndex ==
                                                               Currentpath.Length - 1 ? "PathDone" : "NodeDone"));
        }

        /// <summary>
        /// Constant 0 heuristic: A* still returns the cheapest route by summed edge weight, only
        /// without guiding the search toward the goal.
        /// </summary>
        public int HeuristicDelegate(Vertex<GameObject> start, Vertex<GameObject> finish,
                                     Graph<Color, GameObject> graph)
        {
            return 0;
        }

        /// <summary>
        /// Rebuilds the running leg after a speed change: stops the marker tween and tweens again
        /// toward Currentpath[CurrentNodeIndex] with a duration from the current GetSpeedFactor.
        /// </summary>
        public void RestartTween(GameTime.SimulationSpeed to)
        {
            if (!TweenActive)
            {
                return;
            }

            iTween.Stop(GameManager.MarkerManager.GetMarker().Team.gameObject);
            // Distance starts at the marker's current position, so a leg interrupted halfway is
            // timed only for what remains of it.
            var distance =
                    Mathf.RoundToInt(
                                     Vector3.Distance(
                                                      GameManager.MarkerManager.GetMarker()
                                                                 .Team.gameObject.transform
                                                                 .position,
                                                      Currentpath[CurrentNodeIndex].position));
            var nitroFaktor = 1f;
            if (GameManager.CurrentCar.NitroZeit > 0)
            {
                nitroFaktor = 2f;
            }

            // Always completes with NodeDone, even toward the last node; iTweenNodeDone then finds
            // no next node and calls iTweenPathDone.
            iTween.ValueTo(GameManager.MarkerManager.GetMarker().Team
                                      .gameObject, iTween.Hash("name", "CityPathfinding", "from",
                                                               GameManager.MarkerManager.GetMarker()
                                                                          .Team.gameObject.transform
                                                                          .position,
                                                               "to", Currentpath[CurrentNodeIndex]
                                                                       .position,
                                                               "axis", "xy",
                                                               "time", (float)distance *
                                                                        GameManager.Settings
                                                                                   .GetFloat(
                                                                                           "GlobalSpeedFactor") *
                                                                        GetSpeedFactor() /
                                                                        (GameManager.CurrentCar
                                                                                    .Stats.Speed *
                                                                         nitroFaktor /
                                                                         3.6f),
                                                               "easetype",
                                                               iTween.EaseType.linear,
                                                               "lookahead", 0f,
                                                               "onupdate", "PositionUpdate",
                                                               "oncomplete", "NodeDone"));
        }

        /// <summary>
        /// Multiplies leg time, so smaller is faster: Quick (0.15) legs take a fifth of Normal
        /// (0.75) ones, and Pause gives zero-length tweens. Any other speed value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public float GetSpeedFactor()
        {
            switch (GameManager.GameTime.Speed)
            {
                case GameTime.SimulationSpeed.Pause:
                    return 0f;
                case GameTime.SimulationSpeed.Normal:
                    return 0.75f;
                case GameTime.SimulationSpeed.Quick:
                    return 0.15f;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Runs on each simulator move while a drive tween is active; each call burns Mileage times
        /// 0.125 fuel, so Mileage 8 burns 1 unit per move.
        /// </summary>
        private void ConsumeFuel()
        {
            if (!TweenActive)
            {
                return;
            }

            var boost = GameManager.CurrentCar.Stats.Mileage * 0.125f;
            GameManager.CurrentCar.CurrentFuel -= boost;

            // Fill level in percent; 14 of a 50 capacity gives 28, which triggers the warning
            // below.
            var fuelPercent = GameManager.CurrentCar.CurrentFuel / GameManager.CurrentCar.
                                                                               Stats.FuelCapacity *
                              100;

            // Clearing FuelWarning makes the low-fuel log entry appear once rather than on every
            // move.
            if (GameManager.CurrentCar.FuelWarning && fuelPercent < 30)
            {
                GameManager.BattleLog.Add(GameManager.Localization.GetString("BattlelogFuel2"),
                                          Color.red);
                GameManager.CurrentCar.FuelWarning = false;
            }

            // Empty tank: the drive is cancelled on the spot and the team is towed to the first
            // gas station.
            if (GameManager.CurrentCar.CurrentFuel <= 0.0f)
            {
                // Aborted is true only during this OnArrive call, so subscribers can tell an
                // out-of-fuel stop from a normal arrival.
                GameManager.CityPathfinding.Aborted = true;
                GameManager.CityPathfinding.OnArrive(); // failsave
                GameManager.CityPathfinding.Aborted = false;
                Stolen = false;
                TweenActive = false;
                // Stopping the tween means no completion message is sent for this leg, so this
                // block does the end-of-drive cleanup itself.
                iTween.Stop(GameManager.MarkerManager.GetMarker().Team.gameObject);
                iTween.Stop(GameManager.MarkerManager.GetMarker().Team);
                GameManager.GuiReference.MainGui.CarFrame.Hide();
                // Both the map position and the marker's local position move to GasStations[0], so
                // the next StartRoute begins from the gas station.
                GameManager.CurrentTeamPositionOnMap =
                        GameManager.MarkerManager.GetMarker().GasStations[0];
                GameManager.MarkerManager.GetMarker().Team.transform.localPosition =
                        GameManager.MarkerManager.GetMarker().GasStations[0].transform.localPosition;

                // Tow cost is the refill price plus the TowCosts setting, withdrawn once before
                // the tank is filled.
                var towcost = GameManager.Finances.FillPrice + GameManager.Settings.GetInteger("TowCosts");
                GameManager.Finances.Withdraw(towcost);

                GameManager.CurrentCar.FillUp();

                GameManager.SoundManager.Play2DSound(GameManager.SoundManager.Tanken,
                                                     SoundGroup.Effects);
                GameManager.BattleLog.Add(
                                          GameManager.Localization.GetString("BattlelogTow") +
                                          GameManager.Finances.GetMoneyText(towcost), Color.red);

                GameManager.GuiReference.StopSign.SetActive(false);
                GameManager.GuiReference.NitroSign.SetActive(false);

                // A phone call with a single decline answer tells the player about the tow and its
                // cost.
                var c = new Call(0, 0, 0, 0, 0)
                        {
                            Text = GameManager.Localization.GetString("TowedCar") +
                                   GameManager.Finances.GetMoneyText(towcost)
                        };
                c.Answer1.Text = GameManager.Settings.GetString("PhoneCallAnswerColor") + "1. " +
                                 GameManager.Localization.GetString("CloseWindow");
                c.Answer1.Action = Call.AnswerAction.Decline;
                c.Answer1.Active = true;

                GameManager.GuiReference.MainGui.PhoneCall.Prepare(c);
                GameManager.AddState(GameManager.GameState.PhoneCall);
                GameManager.RemoveState(GameManager.GameState.Driving);
                // Any RestartTween call after this speed change returns early, because TweenActive
                // is already false.
                GameManager.GameTime.Speed = GameTime.SimulationSpeed.Normal;
                GameManager.GuiReference.MainGui.PhoneCall.Show();
            }
        }

        /// <summary>
        /// Cancels movement without arrival handling: clears flags, drops every OnArrive
        /// subscriber, makes Target the team's current position and stops the marker tween. The
        /// Driving state, drive sound and CurrentNodeIndex are left as they are.
        /// </summary>
        public void StopAll()
        {
            TweenActive = false;
            Stolen = false;
            Aborted = false;

            OnArrive = () => { };

            Target = GameManager.CurrentTeamPositionOnMap;

            iTween.Stop(GameManager.MarkerManager.GetMarker().Team.gameObject);
        }
    }
}
