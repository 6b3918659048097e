/*
 * Checks the tool's sign-in calls and its reading and writing of the clock against running
 * services, expecting fixed account and clock values. The static constructor sets up both clients
 * once before any test runs. The upload test changes the clock's shared data, so it puts the data
 * back afterwards.
 */
using LansaNo.LinkTime.Tools.LinkTimeSetupTool.Models;
using Xunit;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Tests
{
    /// <summary>
    /// The tool's own clients against the stand-ins in stubs/, which must be running (tests/run.sh starts them).
    /// </summary>
    public class ClientTests
    {
        /// <summary>
        /// Runs once, before the first test in the class, so every test finds both clients already
        /// set up.
        /// </summary>
        static ClientTests()
        {
            DeviceClient.Initialize();
            WebApiClient.Initialize();
        }

        [Fact]
        public void SignInWithMailAddressGivesTheAccountsUserId()
        {
            Assert.Equal("U0000001", WebApiClient.AuthByMailAddress("taro@example.com", "taro-pass-1"));
            // The same known address with another account's password gives null, so a match needs
            // both the address and its password.
            Assert.Null(WebApiClient.AuthByMailAddress("taro@example.com", "hanako-pass-2"));
        }

        [Fact]
        public void SignInWithGoogleGivesTheAccountsUserId()
        {
            Assert.Equal("U0000002", WebApiClient.AuthByGoogle("100000000000000000002"));
            // A Google id that matches no account gives null rather than a user id.
            Assert.Null(WebApiClient.AuthByGoogle("100000000000000000009"));
        }

        [Fact]
        public void ConnectReadsTheClocksData()
        {
            var deviceData = DeviceClient.QueryDeviceData();

            Assert.Equal(10001, deviceData.device.eland_id);
            Assert.Equal("LinkTime", deviceData.device.eland_name);
            Assert.Equal("02:00:00:00:10:01", deviceData.device.mac_address);
        }

        [Fact]
        public void SentSettingsAreWhatTheClockThenAnswers()
        {
            var original = DeviceClient.QueryDeviceData();
            // This second read is the one that gets edited, and the first read is kept for the
            // restore in finally.
            var deviceData = DeviceClient.QueryDeviceData();
            deviceData.device.eland_name = "Living room";
            deviceData.device.user_id = "U0000001";
            deviceData.ssid = "home-network";
            deviceData.password = "home-pass";
            try
            {
                // The upload has to report success before the read-back below means anything.
                Assert.True(DeviceClient.UploadDeviceData(deviceData));

                // A fresh read checks that the clock kept each field that was sent.
                var answered = DeviceClient.QueryDeviceData();
                Assert.Equal("Living room", answered.device.eland_name);
                Assert.Equal("U0000001", answered.device.user_id);
                Assert.Equal("home-network", answered.ssid);
                Assert.Equal("home-pass", answered.password);
            }
            finally
            {
                // Puts the clock's data back for the other tests.
                DeviceClient.UploadDeviceData(original);
            }
        }
    }
}
