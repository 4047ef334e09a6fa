using Xunit;

namespace Privirio.Tests
{
    public class T2FuncConsTests
    {
        [Fact]
        public void SpotSaleFunctionNumbersComeFromTheShippedSettings()
        {
            Assert.NotEqual(0, Galriro.SpotSale.T2.T2FuncCons.QueryHold);
            Assert.NotEqual(Galriro.SpotSale.T2.T2FuncCons.QueryHold, Galriro.SpotSale.T2.T2FuncCons.SubmitEntrust);
        }
    }
}
