/*
 * CharacterPowerUp holds the character bonuses as one shared instance, created on first use. The
 * carousel items write to it when selected and deselected, and ResetAll returns every bonus to its
 * neutral value, including the road's patience reduction. Personality keeps four trait levels,
 * which can be set directly or randomly from a pool of points, and scores how far apart two
 * personalities are.
 */
using System;
using System.Collections.Generic;
using Assets.Achievements.Classes;
using Assets.RoadSegments;

namespace Assets.Characters
{
    public class CharacterPowerUp
    {
        private static CharacterPowerUp m_Current;
        public int AdditionalTime;
        /// <summary>
        /// The multipliers start at 1, the neutral value, which ResetAll restores.
        /// </summary>
        public int CoinMultipler = 1;
        public bool HasGoldBoosts;
        public bool HasGoldHelicopterTickets;
        public bool HasGoldOvertakes;
        public bool HasGoldRoadCrosses;
        public bool HasGoldTrainTickets;
        public bool HasGoldUTurns;
        public int XpMultipler = 1;

        public static CharacterPowerUp Current
        {
            // Created on first access, so Current is never null.
            get { return m_Current ?? (m_Current = new CharacterPowerUp()); }
        }

        public void ResetAll()
        {
            XpMultipler = 1;
            CoinMultipler = 1;
            AdditionalTime = 0;
            HasGoldRoadCrosses = false;
            HasGoldBoosts = false;
            HasGoldOvertakes = false;
            HasGoldUTurns = false;
            HasGoldTrainTickets = false;
            HasGoldHelicopterTickets = false;
            RoadManager.PatienceReductionLevel = RoadManager.DefaultPatienceReduction;
        }
    }

    public class Personality
    {
        private readonly int m_MaxLevel = 10;
        private readonly int m_BaseLevel = 1;
        private List<int> m_Attributes;
        private int m_PointsRemaining;
        public int CharismaLevel;
        public int PersonalHygieneLevel;
        public int CommunicationLevel;
        public int SpontaneityLevel;

        private int AvaialblePersonailityPoints
        {
            get
            {
                // Half of the maximum total: 10 × 4 / 2 = 20 points for four attributes.
                return (m_MaxLevel * m_Attributes.Count) / 2;
            }
        }

        /// <summary>
        /// The sum of absolute differences across the four traits, where 0 means identical. For
        /// example, 3,5,2,8 against 4,5,6,8 gives 1 + 0 + 4 + 0 = 5.
        /// </summary>
        public float Compare(Personality personality)
        {
            var charsimaDifference = Math.Abs(CharismaLevel - personality.CharismaLevel);
            var hygeineDifference = Math.Abs(PersonalHygieneLevel - personality.PersonalHygieneLevel);
            var communicationDifference = Math.Abs(CommunicationLevel - personality.CommunicationLevel);
            var spontatinatyDifference = Math.Abs(SpontaneityLevel - personality.SpontaneityLevel);

            return charsimaDifference + hygeineDifference + communicationDifference + spontatinatyDifference;
        }

        public void SetAttributes(int charisma, int personHygiene, int communication, int spontaneity)
        {
            CharismaLevel = charisma;
            PersonalHygieneLevel = personHygiene;
            CommunicationLevel = communication;
            SpontaneityLevel = spontaneity;
        }

        public void SetRandomAttributes()
        {
            // Built from the current values only to count the traits; the values themselves are
            // overwritten below.
            m_Attributes = new List<int>();
            m_Attributes.Add(CharismaLevel);
            m_Attributes.Add(PersonalHygieneLevel);
            m_Attributes.Add(CommunicationLevel);
            m_Attributes.Add(SpontaneityLevel);

            // 20 available points minus the base level of 1 for each of the four traits leaves 16
            // to distribute, in the order the calls below run.
            m_PointsRemaining = AvaialblePersonailityPoints - (m_BaseLevel * m_Attributes.Count);
            

            SetVairlables(ref CharismaLevel);
            SetVairlables(ref PersonalHygieneLevel);
            SetVairlables(ref CommunicationLevel);
            SetVairlables(ref SpontaneityLevel);
        }

        private void SetVairlables(ref int attribute)
        {
            attribute = m_BaseLevel;
            if (m_PointsRemaining > 0)
            {
                // Draws an extra amount with an upper bound of m_MaxLevel - 2 = 8 whenever any
                // points remain. The draw is not capped by what remains: with 3 points left, a
                // draw of 6 takes the pool to -3, and the remaining traits stay at 1.
                var pointsToAdd = RoadManager.Random.Next(0, m_MaxLevel - 2);
                attribute += pointsToAdd;
                m_PointsRemaining -= pointsToAdd;
            }
        }

    }
}
