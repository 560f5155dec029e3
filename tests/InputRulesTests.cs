/*
 * Checks that empty model, firmware or family arguments throw WebServiceManagerExceptions with
 * their fixed messages. The assembly attribute runs all test classes one at a time, since they
 * share the manager.
 */
using NGWebServiceManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NGWebServiceManager.Tests
{
    public class InputRulesTests
    {
        [Fact]
        public void EmptyInputsThrowWithTheResourceText()
        {
            WebServiceManager manager = WebServiceManager.GetWebServiceManager();
            Assert.Equal("Invalid input",
                Assert.Throws<WebServiceManagerExceptions>(() => manager.GetPluginListByModel("")).Message);
            Assert.Equal("Invalid input",
                Assert.Throws<WebServiceManagerExceptions>(() => manager.GetPluginListByModelandFirmwareVersion("X", "")).Message);
            Assert.Equal("Family name is not given or empty string",
                Assert.Throws<WebServiceManagerExceptions>(() => manager.GetPluginListByFamily("")).Message);
        }
    }
}
