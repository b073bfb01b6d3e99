using Xunit;

namespace Tests
{
    public class BuildTests : World
    {
        [Fact]
        public void GarageStartsWithCarsStatsAndMoney()
        {
            StartGame();
            var shown = Do("show");
            Assert.Contains("scene Garage", shown);
            Assert.Contains("toggle car_0: on", shown);
            Assert.Contains("text engine_type: 1.6 petrol", shown);
            Assert.Contains("text money: 5000", shown);
        }
    }
}
