using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Game.Tests
{
    /// <summary>
    /// A player on the city's roads, who reads the map and watches the screen a step at a time: at
    /// the roadside hails a car that comes along the character's side of the road and drives on
    /// toward the target; in a car, picks at each junction the way of the shortest route to the
    /// target, and turns the car around when it drives away from it.
    /// </summary>
    public sealed class Driver
    {
        static readonly (string name, int x, int z)[] s_Arrows = { ("Up", 0, 1), ("Down", 0, -1), ("Left", -1, 0), ("Right", 1, 0) };
        readonly HostRun m_Run;
        readonly string m_Character;
        HashSet<(int x, int z)> m_Roads;
        Dictionary<(int x, int z), int> m_Distance;
        List<(string line, float x, float z)> m_Cars = new List<(string, float, float)>();
        int m_Car = -1;
        (int x, int z) m_Heading;
        string m_Picked;
        (int x, int z) m_PickedAt;
        bool m_OutOfTurns;

        public Driver(HostRun run, string character) => (m_Run, m_Character) = (run, character);

        /// <summary>Seconds of game time played.</summary>
        public float Seconds { get; private set; }

        public List<string> Screen() => m_Run.Send("screen").Split('\n').Where(l => l.StartsWith("  [")).Select(l => l.Trim()).ToList();

        public List<(string line, float x, float z)> Objects(string name) =>
            Regex.Matches(m_Run.Send("objects " + name), @"^(.+) \((-?[\d.]+), -?[\d.]+, (-?[\d.]+)\)\r?$", RegexOptions.Multiline)
                .Select(m => (m.Value.TrimEnd(), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture))).ToList();

        static (int x, int z) Cell((string, float x, float z) p) => ((int)Math.Round(p.x), (int)Math.Round(p.z));

        int Distance((int x, int z) cell) => m_Distance.TryGetValue(cell, out var d) ? d : int.MaxValue;

        /// <summary>
        /// Plays until done says so for what is on screen (or the time given runs out); true if it did.
        /// The target is chosen from where the character's car (or the character) is.
        /// </summary>
        public bool Play(Func<(float x, float z), (float x, float z)> target, Func<List<string>, bool> done, float seconds)
        {
            // The map: the road pieces (a toll booth closes its road).
            var all = Objects("");
            var tolls = all.Where(o => o.line.StartsWith("TollBoothPrefab")).Select(Cell).ToHashSet();
            m_Roads = all.Where(o => Regex.IsMatch(o.line, @"^(StraightRoad|RoadCorner|TJunction|CrossRoads)Prefab\(Clone\) ")).Select(Cell).Where(c => !tolls.Contains(c)).ToHashSet();
            for (int uTurnWait = 0, waiting = 0; Seconds < seconds; Seconds++, uTurnWait--)
            {
                var screen = Screen();
                if (done(screen)) return true;
                var cars = Objects("CarPolicePrefab(Clone)").Concat(Objects("CarAmbulencePrefab(Clone)")).ToList();
                if (cars.Count != m_Cars.Count) m_Cars = cars;
                var character = Objects(m_Character).FirstOrDefault();
                var here = m_Car >= 0 ? cars[m_Car] : character;
                if (m_Car >= 0 && Cell(cars[m_Car]) != Cell(m_Cars[m_Car])) m_Heading = (Cell(cars[m_Car]).x - Cell(m_Cars[m_Car]).x, Cell(cars[m_Car]).z - Cell(m_Cars[m_Car]).z);
                if (screen.Contains("[LevelFailedDialogScript] Extend")) m_Run.Send("click LevelFailedDialogScript.OkButtonClicked");
                else if (screen.Any(l => l.StartsWith("[DialogScript] Get more"))) { m_Run.Send("click DialogScript.CancelButtonClicked"); m_OutOfTurns = true; }
                else if (screen.Contains("[MenuItemScript] Get In") || screen.Contains("[MenuItemScript] Hailing"))
                {
                    // The hailed car is led to the character; it stops there when it comes along the character's side.
                    Route(target((character.x, character.z)));
                    Hail(cars, character, waiting++ > 30);
                    Route((character.x, character.z));
                    if (screen.Contains("[MenuItemScript] Hailing") && !m_OutOfTurns) Turn(screen, Cell(cars[m_Car]));
                }
                else if (m_Car >= 0 && screen.Contains("[MenuItemScript] Get Out"))
                {
                    waiting = 0;
                    Route(target((here.x, here.z)));
                    var (car, ahead) = (Cell(here), (Cell(here).x + m_Heading.x, Cell(here).z + m_Heading.z));
                    if (uTurnWait <= 0 && !m_OutOfTurns && m_Roads.Contains(ahead) && Distance(ahead) > Distance(car))
                    {
                        m_Run.Send("click MenuItemScript.ButtonClicked U Turn");
                        uTurnWait = 6;
                    }
                    else if (!m_OutOfTurns) Turn(screen, car);
                }
                m_Cars = cars;
                m_Run.Send("wait 1");
            }
            return false;
        }

        /// <summary>The length of the shortest route from each road piece to the target.</summary>
        void Route((float x, float z) target)
        {
            var start = ((int)Math.Round(target.x), (int)Math.Round(target.z));
            m_Distance = new Dictionary<(int x, int z), int> { [start] = 0 };
            for (var queue = new Queue<(int x, int z)>(new[] { start }); queue.Count > 0;)
            {
                var cell = queue.Dequeue();
                foreach (var a in s_Arrows)
                {
                    var next = (cell.x + a.x, cell.z + a.z);
                    if (m_Roads.Contains(next) && !m_Distance.ContainsKey(next)) { m_Distance[next] = m_Distance[cell] + 1; queue.Enqueue(next); }
                }
            }
        }

        /// <summary>
        /// Hails the nearest car coming along the character's side of the road (its lane passes
        /// within 0.45 of the character, the far lane farther) and driving on along a route to the
        /// target, or any such car after a long wait.
        /// </summary>
        void Hail(List<(string line, float x, float z)> cars, (string line, float x, float z) c, bool anyCar)
        {
            if (c.line == null) return;
            bool Coming(int i)
            {
                var (car, before) = (cars[i], m_Cars[i]);
                var alongZ = Math.Abs(car.z - before.z) > Math.Abs(car.x - before.x);
                int dx = alongZ ? 0 : Math.Sign(car.x - before.x), dz = alongZ ? Math.Sign(car.z - before.z) : 0;
                float ahead = (c.x - car.x) * dx + (c.z - car.z) * dz;
                return ahead > 0.3f && ahead < 4 && Math.Abs(alongZ ? car.x - c.x : car.z - c.z) < 0.45f
                    && (anyCar || Distance((Cell(c).x + dx, Cell(c).z + dz)) <= Distance(Cell(c)));
            }
            var coming = Enumerable.Range(0, cars.Count).Where(Coming).OrderBy(i => Math.Abs(cars[i].x - c.x) + Math.Abs(cars[i].z - c.z)).DefaultIfEmpty(-1).First();
            if (coming < 0 || coming == m_Car) return;
            (m_Car, m_Heading, m_Picked) = (coming, (0, 0), null);
            m_Run.Send("tap " + cars[coming].line, "click MenuItemScript.ButtonClicked Get In");
        }

        /// <summary>
        /// Opens the turn items and, for the next junction ahead, picks the way of the shortest
        /// route. A way picked stays picked until the car takes it (a second pick of any arrow
        /// clears it first).
        /// </summary>
        void Turn(List<string> screen, (int x, int z) car)
        {
            string Icon(string arrow) => screen.FirstOrDefault(l => l == $"[MenuItemScript] ({arrow}Arrow)" || l == $"[MenuItemScript] (Gold{arrow}Arrow)")?.Substring(17);
            if (!s_Arrows.Any(a => Icon(a.name) != null))
            {
                m_Run.Send("click MenuItemScript.ButtonClicked Direction");
                screen = Screen();
            }
            var (cell, heading) = (car, m_Heading);
            for (int i = 0; i < 60 && heading != (0, 0); i++) // along the road ahead, round its corners
            {
                var next = (cell.x + heading.x, cell.z + heading.z);
                if (!m_Roads.Contains(next))
                    heading = s_Arrows.Select(a => (a.x, a.z)).FirstOrDefault(a => a != (-heading.x, -heading.z) && m_Roads.Contains((cell.x + a.x, cell.z + a.z)));
                else if (s_Arrows.Count(a => m_Roads.Contains((next.Item1 + a.x, next.Item2 + a.z))) > 2) { cell = next; break; }
                else cell = next;
            }
            var shown = s_Arrows.Where(a => Icon(a.name) != null).ToList();
            if (shown.Count == 0 || cell == car || car == m_PickedAt) return;
            if (m_Picked != null && cell != m_PickedAt && m_Heading == s_Arrows.Where(a => a.name == m_Picked).Select(a => (a.x, a.z)).First()) m_Picked = null;
            var best = shown.OrderBy(a => Distance((cell.x + a.x, cell.z + a.z))).First();
            m_PickedAt = cell;
            if (best.name == m_Picked) return;
            if (m_Picked != null) m_Run.Send("click MenuItemScript.ButtonClicked " + Icon(shown[0].name));
            m_Picked = best.name;
            m_Run.Send("click MenuItemScript.ButtonClicked " + Icon(best.name));
        }
    }
}
