using Assets.TimeTrials;
using Xunit;

namespace Game.Tests
{
    public class TimeTrialAndChallengeTests
    {
        [Theory]
        [InlineData(2, TimeTrialGrade.F)]
        [InlineData(3, TimeTrialGrade.C)]
        [InlineData(4, TimeTrialGrade.C)]
        [InlineData(5, TimeTrialGrade.B)]
        [InlineData(9, TimeTrialGrade.B)]
        [InlineData(10, TimeTrialGrade.A)]
        public void TheGradeStepsUpAtThreeFiveAndTenDeliveries(int deliveries, TimeTrialGrade grade)
        {
            var trial = new TimeTrialManager();
            for (int i = 0; i < deliveries; i++) trial.CharacterDelievered();

            Assert.Equal(grade, trial.TimeTrialGrade);
        }
    }
}
