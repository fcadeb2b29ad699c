/*
 * Lazily created singleton that keeps the registered helipads and the pool of helicopters. Pads
 * register themselves, with any starting helicopter, through AddHelipad during their Initialize.
 * GetAvaialbleHelicopter hands out an inactive pooled helicopter, and ResetHelipads hides every
 * helicopter and then gives each pad a new one. The manager also puts the player into the first
 * enterable pad, charging a ticket except at pad 4, and reports helicopter stats to the
 * achievement system. The two lists stay null until AddHelipad or ResetHelipads creates them.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Achievements.Classes;
using Assets.RoadSegments;

namespace Assets.Helicopter
{
    public class HelipadManager
    {
        private static HelipadManager m_Current;
        private List<Helipad> m_Helipads;
        private List<Helicopter> m_Helicopters;

        public static HelipadManager Current
        {
            get
            {
                // Created on first access and then reused for every later call.
                if (m_Current == null)
                {
                    m_Current = new HelipadManager();
                }

                return m_Current;
            }
        }

        public Helipad GetHelipad(int helipadNumber)
        {
            return m_Helipads.FirstOrDefault(x => x.HelipadNumber == helipadNumber);
        }

        public void AddHelipad(Helipad helipad)
        {
            // A list holding any null entry is replaced wholesale. For example, pads [A, destroyed
            // B] plus C gives [C], so A must register again.
            if (m_Helipads == null || m_Helipads.Any(h => h == null))
            {
                m_Helipads = new List<Helipad>();
            }

            m_Helipads.Add(helipad);

            // Helicopter is a MonoBehaviour, so a destroyed one compares equal to null, and any
            // such entry rebuilds the pool from empty.
            if (m_Helicopters == null || m_Helicopters.Any(h => h == null))
            {
                m_Helicopters = new List<Helicopter>();
            }

            // The pad's starting helicopter joins the pool; a pad without one adds nothing.
            if (helipad.HelicoptetAtPad != null)
            {
                m_Helicopters.Add(helipad.HelicoptetAtPad);
            }
        }


        public void EnterNearestHelipad()
        {
            // Takes the first pad in registration order whose PlayerCanEnter is true; distance
            // plays no part.
            var helipad = m_Helipads.FirstOrDefault(s => s.PlayerCanEnter);
            if (helipad != null)
            {
                helipad.EnterPlatform();

                // Pad 4 is free of ticket cost; CanEnterParkHelipad tests the same number.
                if (helipad.HelipadNumber != 4)
                {
                    Player.Current.PlayerUsedAHelicopterTicket();
                }
            }
        }

        public bool CanPlayerEnterAnyHelipads()
        {
            return m_Helipads.Any(s => s.PlayerCanEnter);
        }

        public bool CanEnterParkHelipad()
        {
            return m_Helipads.Any(s => s.PlayerCanEnter && s.HelipadNumber == 4);
        }

        public Helicopter GetAvaialbleHelicopter()
        {
            // Inactive means free, because Spawn activates helicopters and Hide deactivates them.
            // The result is null when every pooled helicopter is in use.
            return m_Helicopters.FirstOrDefault(x => !x.gameObject.activeSelf);
        }

        public void ClearHelicoptersForLanding(Helipad currentHelipad)
        {
            foreach (var item in m_Helipads)
            {
                if (item != currentHelipad)
                {
                    item.ClearCurrentHelicopterOnpad();
                }
            }
        }

        public void ResetHelipads()
        {
            if (m_Helipads == null)
            {
                m_Helipads = new List<Helipad>();
            }

            if (m_Helicopters == null)
            {
                m_Helicopters = new List<Helicopter>();
            }

            // Every helicopter is hidden first so that each is free for the respawn loop. With
            // fewer helicopters than pads, the later pads get null and stay empty.
            foreach (var helicopter in m_Helicopters)
            {
                helicopter.Hide();
            }

            foreach (var pad in m_Helipads)
            {
                pad.SpawnHelicopter();
            }
        }

        public void RaiseAchievementEvent()
        {
            // Needs the train and the helicopter used this mission and at least one car entered.
            // The flag is set to 1 and never cleared here.
            if (RoadManager.HasPlayerUsedTrainInCurrentMission
                && RoadManager.HasPlayerUsedHelicopterInCurrentMission
                && Player.Current.NumberOfCarsEnteredInCurrentMission > 0)
            {
                Player.Current.HasUsedAllTransportTypes = 1;
            }

            var achievementDic = new Dictionary<string, object>
            {
                { "NumberOfHelicoptersEntered", Player.Current.NumberOfHelicoptersEntered },
                { "HasUsedAllTransportTypes", Player.Current.HasUsedAllTransportTypes }
            };

            // Sends the running helicopter count and the flag under the key "Helicopters".
            AchievementManager.Current.RaiseAchievementEvent("Helicopters", achievementDic);
        }
    }
}
