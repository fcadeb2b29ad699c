using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>
    /// A player's session in one running game (HostRun.Send), a command at a time, for play that
    /// depends on what is on screen; it keeps a transcript for a failing test's message.
    /// </summary>
    public sealed class LivePlay
    {
        readonly HostRun m_Run;
        readonly ITestOutputHelper m_Output;

        /// <summary>The commands, what changed on screen and the log.</summary>
        public StringBuilder Transcript { get; } = new StringBuilder();

        /// <summary>A session of RUN; the transcript also goes to OUTPUT, which xunit shows for a failed test.</summary>
        public LivePlay(HostRun run, ITestOutputHelper output = null) => (m_Run, m_Output) = (run, output);

        /// <summary>Runs the command (or the lines of it) and returns what it printed, a line each.</summary>
        public List<string> Do(string command)
        {
            var lines = m_Run.Send(command.Split('\n')).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
            foreach (var line in lines.Where(l => Regex.IsMatch(l, "^(> |[+-] |log: |error: )") && !l.StartsWith("> screen") && !l.StartsWith("> objects")))
            {
                Transcript.AppendLine(line);
                m_Output?.WriteLine(line);
            }
            return lines;
        }

        /// <summary>Every text on screen now, as `screen` prints it: "[Owner] text".</summary>
        public List<string> Screen() => Do("screen").SkipWhile(l => l != "> screen").Skip(1).Select(l => l.Trim()).ToList();

        /// <summary>Should the mission's time have run out, extends it (the failed dialog's Extend); true if it did.</summary>
        public bool Extend()
        {
            if (!Screen().Contains("[LevelFailedDialogScript] Mission Failed!")) return false;
            Do("click LevelFailedDialogScript.OkButtonClicked");
            return true;
        }

        /// <summary>The objects of that name, nearest the camera (the car it follows) first.</summary>
        public List<(float x, float z)> NearestFirst(string name)
        {
            var camera = Find("Main Camera").Value;
            return Do("objects " + name).Where(l => l.StartsWith(name + " (")).Select(Pos).OrderBy(p => Math.Abs(p.x - camera.x) + Math.Abs(p.z - camera.z)).ToList();
        }

        /// <summary>The position of the first object of that name, or null when none is in the world.</summary>
        public (float x, float z)? Find(string name) => Do("objects " + name).Where(l => l.StartsWith(name + " (")).Select(l => ((float, float)?)Pos(l)).FirstOrDefault();

        /// <summary>The x and z of a line of `objects`: "NAME (x, y, z)".</summary>
        public static (float x, float z) Pos(string line)
        {
            var m = Regex.Match(line, @"\((-?[\d.]+), -?[\d.]+, (-?[\d.]+)\)$");
            return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// A player who gets the character to its destination, as one would watching the screen: it
    /// hails the car nearest the character and calls it over, then rides it. It reads the positions
    /// `objects` lists (the camera follows the selected car), the arrows the Direction item shows for
    /// that car's next junction and the turns left, and before each junction takes the arrow that
    /// leads nearer its target; it boosts the car, and U-turns it when it drives away down the
    /// character's road. Traffic keeps to the right (the profile's SideOfRoad 1).
    /// </summary>
    public sealed class MissionDriver
    {
        static readonly string[] s_Names = { "Up", "Down", "Left", "Right" };
        static readonly (int x, int z)[] s_Ways = { (0, 1), (0, -1), (-1, 0), (1, 0) };
        static readonly Regex s_Car = new Regex(@"^Car(Ambulence|Police)Prefab\(Clone\) ");
        readonly LivePlay m_Play;
        readonly string m_Model;
        readonly HashSet<(int x, int z)> m_Junctions;
        readonly (float x, float z) m_Destination;
        (int x, int z) m_Start, m_Way, m_Behind;
        (float x, float z)? m_Last;
        (string way, (int, int) at)? m_Pending;
        (int, int)? m_Done;
        int? m_Turns;
        int m_Still, m_Hailing;
        readonly HashSet<(int x, int z)> m_Roads;
        readonly Dictionary<((int x, int z), bool), Dictionary<(int x, int z), int>> m_Maps = new Dictionary<((int x, int z), bool), Dictionary<(int x, int z), int>>();
        bool m_Called, m_InCar;

        /// <summary>How many times to Extend when the time runs out.</summary>
        public int Extensions;
        public bool Boosts = true;
        /// <summary>Where to get out instead (Play returns "out"): in one of these cells, driving WAY (else it U-turns there); it keeps off the destination's road.</summary>
        public (int x, int z)[] StopCells;
        public (int x, int z) StopWay;
        /// <summary>A place to pass first while there is one (a challenge's nearest pot).</summary>
        public Func<(float x, float z)?> Via;

        public MissionDriver(LivePlay play, string model)
        {
            m_Play = play;
            m_Model = model;
            var world = play.Do("objects");
            m_Junctions = world.Where(l => Regex.IsMatch(l, @"^(CrossRoads|TJunction|RoadCorner)Prefab\(Clone\) ")).Select(l => Cell(LivePlay.Pos(l))).ToHashSet();
            m_Destination = LivePlay.Pos(world.First(l => l.StartsWith("DestinationRoadSegment")));
            // A toll booth that is still closed bars its road.
            var screen = play.Screen();
            var roads = screen.Any(l => l.EndsWith(" to open")) ? "StraightRoad|CrossRoads|TJunction|RoadCorner" : "StraightRoad|CrossRoads|TJunction|RoadCorner|TollBooth";
            m_Roads = world.Where(l => Regex.IsMatch(l, $@"^({roads})Prefab\(Clone\) ")).Select(l => Cell(LivePlay.Pos(l))).ToHashSet();
        }

        /// <summary>Plays until the mission is complete or failed ("complete", "failed"), or gives up.</summary>
        public string Play(int steps = 400)
        {
            for (int i = 0; i < steps; i++)
                if (Step() is string result) return result;
            return "gave up";
        }

        public static (int x, int z) Cell((float x, float z) p) => ((int)Math.Round(p.x), (int)Math.Round(p.z));

        static string Name((int x, int z) way) => s_Names[Array.IndexOf(s_Ways, way)];

        /// <summary>The way a car goes, from the lane it is in (0.15 right of the road's middle).</summary>
        public static (int x, int z)? Lane((float x, float z) p)
        {
            float ox = p.x - (float)Math.Round(p.x), oz = p.z - (float)Math.Round(p.z);
            bool inX = Math.Abs(ox) > 0.05f && Math.Abs(ox) < 0.3f, inZ = Math.Abs(oz) > 0.05f && Math.Abs(oz) < 0.3f;
            if (inX && !inZ) return (0, Math.Sign(ox));
            if (inZ && !inX) return (-Math.Sign(oz), 0);
            return null;
        }

        /// <summary>The way the character at AT faces: it stands 0.4 from the road's middle, beside its lane.</summary>
        public static (int x, int z)? Facing((float x, float z) at)
        {
            var c = Cell(at);
            return Lane((c.x + (at.x - c.x) * 0.4f, c.z + (at.z - c.z) * 0.4f));
        }

        /// <summary>How many cells on from C going WAY the next junction is.</summary>
        int Ahead((int x, int z) c, (int x, int z) way)
        {
            int k = 1;
            while (k < 40 && !m_Junctions.Contains((c.x + way.x * k, c.z + way.z * k))) k++;
            return k;
        }

        void Click(string label) => m_Play.Do("click MenuItemScript.ButtonClicked " + label);

        /// <summary>
        /// Taps the car nearest the character (none near AVOID: a car that did not come), hails it
        /// and has the camera follow it.
        /// </summary>
        void Call((float x, float z)? avoid = null)
        {
            if (!(m_Play.Find(m_Model) is { } at)) return;
            // Put out at a corner, the character stands off both roads: it takes the one it is nearer.
            var o = (x: at.x - Cell(at).x, z: at.z - Cell(at).z);
            var way = Facing(at) ?? (Math.Abs(o.x) >= Math.Abs(o.z) ? (0, o.x >= 0 ? 1 : -1) : (o.z >= 0 ? -1 : 1, 0));
            m_Start = Cell(at);
            m_Way = way;
            int k = Ahead(m_Start, (-way.x, -way.z));
            m_Behind = (m_Start.x - way.x * k, m_Start.z - way.z * k);
            var cars = m_Play.Do("objects").Where(l => s_Car.IsMatch(l) && !(avoid is { } a && Math.Abs(LivePlay.Pos(l).x - a.x) + Math.Abs(LivePlay.Pos(l).z - a.z) < 1.5f)).ToList();
            // Best a car already coming down the character's lane, else the nearest.
            float Behind((float x, float z) c) => (at.x - c.x) * way.x + (at.z - c.z) * way.z;
            bool Coming((float x, float z) c) => Lane(c) == way && Math.Abs((c.x - at.x) * way.z) + Math.Abs((c.z - at.z) * way.x) < 0.5f && Behind(c) > 0.5f && Behind(c) < 8;
            var car = cars.Where(l => Coming(LivePlay.Pos(l))).OrderBy(l => Behind(LivePlay.Pos(l)))
                .Concat(cars.OrderBy(l => Math.Abs(LivePlay.Pos(l).x - at.x) + Math.Abs(LivePlay.Pos(l).z - at.z))).First();
            m_Play.Do("tap " + car);
            Click("Get In");
            Click("(SelectedCarIcon)");
            m_Play.Do("wait 2");
            (m_Called, m_Hailing, m_Still, m_Last, m_Done, m_Pending) = (true, 0, 0, null, null, null);
        }

        string Step()
        {
            var screen = m_Play.Screen();
            if (screen.Any(l => Regex.IsMatch(l, @"\] Mission \d+ Complete$"))) return "complete";
            if (screen.Contains("[LevelFailedDialogScript] Mission Failed!"))
            {
                if (Extensions-- <= 0) return "failed";
                m_Play.Do("click LevelFailedDialogScript.OkButtonClicked");
                return null;
            }
            var arrows = s_Names.Where(n => screen.Contains($"[MenuItemScript] ({n}Arrow)")).ToList();
            var i = screen.IndexOf("[MenuItemScript] Direction");
            // The Direction item shows its arrows once clicked, and again after each delivery of a time trial.
            if (!arrows.Any() && i >= 0) Click("Direction");
            int? turns = i >= 0 && i + 1 < screen.Count && int.TryParse(screen[i + 1].Split("] ")[1], out var left) ? left : null;
            if (turns < m_Turns && m_Pending != null)
            {
                m_Done = m_Pending.Value.at;
                m_Pending = null;
            }
            m_Turns = turns;
            var inCar = screen.Contains("[MenuItemScript] Get Out");
            if (m_InCar && !inCar && StopCells != null) return "out";
            if (inCar && !m_InCar && m_Pending != null && arrows.Any())
            {
                // The arrow chosen while calling the car is for a junction past the character.
                Click($"({arrows[0]}Arrow)");
                m_Pending = null;
            }
            m_InCar = inCar;
            if (!inCar && screen.Contains("[MenuItemScript] Get In")) Call();
            else if (inCar || m_Called) Drive(inCar, arrows);
            m_Play.Do("wait 0.5");
            return null;
        }

        void Drive(bool inCar, List<string> arrows)
        {
            var camera = m_Play.Find("Main Camera").Value;
            var p = (x: camera.x, z: camera.z + 0.5f);
            var c = Cell(p);
            // Gold turns (∞) do not count down: a turn is taken once the car is at its junction.
            if (m_Pending is { } taken && taken.at == c && m_Turns == null) (m_Done, m_Pending) = (c, null);
            var moved = m_Last is { } last ? (x: p.x - last.x, z: p.z - last.z) : (x: 0f, z: 0f);
            m_Last = p;
            // A car held up for 30 s (traffic locked at a junction) turns back.
            m_Still = moved.x == 0 && moved.z == 0 ? m_Still + 1 : 0;
            // A hailed car held up for 20 s, or not come in two minutes, is given up for another.
            m_Hailing = inCar ? 0 : m_Hailing + 1;
            if (!inCar && (m_Still > 40 || m_Hailing > 240))
            {
                Call(p);
                return;
            }
            if (inCar && m_Still > 60)
            {
                Click("U Turn");
                (m_Still, m_Done, m_Pending) = (0, null, null);
                return;
            }
            var way = Math.Abs(moved.x) > 0.05f && Math.Abs(moved.z) < 0.03f ? (Math.Sign(moved.x), 0)
                : Math.Abs(moved.z) > 0.05f && Math.Abs(moved.x) < 0.03f ? (0, Math.Sign(moved.z)) : Lane(p);
            var v = m_Way;
            var stop = StopCells == null ? m_Destination : (x: (float)StopCells.Average(s => s.x), z: (float)StopCells.Average(s => s.z));
            // The car's back half must be in: its door is where the character gets out.
            if (inCar && StopCells != null && way is { } w && StopCells.Contains(Cell((p.x - 0.3f * w.x, p.z - 0.3f * w.z))))
            {
                Click(w == StopWay ? "Get Out" : "U Turn");
                return;
            }
            // Not near the character: the car can go faster than the character could get in.
            if (Boosts && (inCar || Math.Abs(c.x - m_Start.x) + Math.Abs(c.z - m_Start.z) > 6) && Math.Abs(c.x - stop.x) + Math.Abs(c.z - stop.z) > 6) Click("Boost");
            bool onRoad = Math.Abs((p.x - m_Start.x) * v.z) + Math.Abs((p.z - m_Start.z) * v.x) < 0.5f;
            bool behind = (p.x - m_Start.x) * v.x + (p.z - m_Start.z) * v.z < -0.5f;
            if (!inCar && way == (-v.x, -v.z) && onRoad && behind && !m_Junctions.Contains(c))
            {
                Click("U Turn");
                m_Done = null;
                m_Last = null;
                return;
            }
            if (!(way is { } h) || !arrows.Any() || m_Junctions.Contains(c)) return;
            int k = Ahead(c, h);
            var next = (c.x + h.x * k, c.z + h.z * k);
            // The arrows shown change only once the car has left the junction behind it.
            if ((p.x - c.x) * h.x + (p.z - c.z) * h.z + Ahead(c, (-h.x, -h.z)) < 0.8f) return;
            if (m_Pending is { } pending && pending.at != next)
            {
                // Not taken there (the car could not turn that way): another arrow clears it.
                Click($"({arrows[0]}Arrow)");
                m_Pending = null;
            }
            if (m_Pending != null || next == m_Done) return;
            var target = inCar ? Via?.Invoke() ?? stop : (x: m_Behind.x - 2f * v.x, z: m_Behind.z - 2f * v.z);
            // Off to a stop, a road that leads through the destination would end the mission.
            (int x, int z) d = Cell(m_Destination);
            bool Through(string a) { var t = s_Ways[Array.IndexOf(s_Names, a)]; int n = (d.x - next.Item1) * t.x + (d.z - next.Item2) * t.z; return StopCells != null && n > 0 && n <= Ahead(next, t) && (d.x - next.Item1) * t.z == (d.z - next.Item2) * t.x; }
            // A hailed car comes to the junction behind the character by another road than hers.
            var goals = !inCar ? new[] { m_Behind } : StopCells ?? new[] { Cell(target) };
            if (!m_Maps.TryGetValue((goals[0], inCar), out var map))
            {
                // How many cells of road each road cell is from the goal (the city's streets do not all meet).
                m_Maps[(goals[0], inCar)] = map = goals.ToDictionary(s => s, s => 0);
                for (var queue = new Queue<(int x, int z)>(goals); queue.Count > 0;)
                {
                    var q = queue.Dequeue();
                    foreach (var n in s_Ways.Select(t => (q.x + t.x, q.z + t.z)))
                        if (m_Roads.Contains(n) && (inCar || n != (m_Behind.x + v.x, m_Behind.z + v.z)) && map.TryAdd(n, map[q] + 1)) queue.Enqueue(n);
                }
            }
            int ToGoal(string a) => map.GetValueOrDefault((next.Item1 + s_Ways[Array.IndexOf(s_Names, a)].x, next.Item2 + s_Ways[Array.IndexOf(s_Names, a)].z), 999);
            var want = !inCar && next == m_Behind && arrows.Contains(Name(v)) ? Name(v)
                : arrows.OrderBy(Through).ThenBy(ToGoal).ThenByDescending(a => s_Ways[Array.IndexOf(s_Names, a)].x * (target.x - next.Item1) + s_Ways[Array.IndexOf(s_Names, a)].z * (target.z - next.Item2)).First();
            Click($"({want}Arrow)");
            m_Pending = (want, next);
        }
    }
}
