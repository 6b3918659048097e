/*
 * Plain data holders for the setup tool: a list of scanned Wi-Fi networks with a security flag, a
 * signal value and a display icon for each entry, and a device record that pairs a nested detail
 * object with the network name and password chosen during setup. The constructors give each list
 * an empty array and each record a detail object, so these start non-null.
 */
using System.Windows.Media;

namespace LansaNo.LinkTime.Tools.LinkTimeSetupTool.Entity {
  public class NameValueData {
    public string Name { get; set; }
    public int Value { get; set; }
  }

  public class SsidData {
    public string ssid;
    /// <summary>
    /// Read-only property over the ssid field, because WPF data binding works on properties and not
    /// on fields.
    /// </summary>
    public string Ssid => this.ssid;
    /// <summary>
    /// EditNetworkPage treats any nonzero value as a protected network and compares signal against
    /// 25, 50 and 75 to pick an icon.
    /// </summary>
    public int secure;
    public int signal;
    public ImageSource WifiIconSource { get; set; }
  }

  public class SsidList {
    public SsidList() {
      this.ssids = new SsidData[0];
    }

    public SsidData[] ssids { get; set; }
  }

  public class DeviceData {
    public DeviceData() {
      this.device = new DeviceDetailData();
    }

    public DeviceDetailData device { get; set; }
    /// <summary>
    /// Filled by EditNetworkPage.OnNext only after its checks pass.
    /// </summary>
    public string ssid;
    public string password;
  }

  public class DeviceDetailData {

    public int eland_id { get; set; }

    public string user_id { get; set; }

    public string eland_name { get; set; }

    public int timezone_offset_sec { get; set; }

    public string serial_number { get; set; }

    public string firmware_version { get; set; }

    public string mac_address { get; set; }

    public int dhcp_enabled { get; set; }

    public string ip_address { get; set; }

    public string subnet_mask { get; set; }

    public string default_gateway { get; set; }

    public string primary_dns { get; set; }

    public int time_display_format { get; set; }

    public int brightness_normal { get; set; }

    public int brightness_night { get; set; }

    public int led_normal { get; set; }

    public int led_night { get; set; }

    public int notification_volume_normal { get; set; }

    public int notification_volume_night { get; set; }

    public int night_mode_enabled { get; set; }

    public string night_mode_begin_time { get; set; }

    public string night_mode_end_time { get; set; }

    public int area_code { get; set; }
  }
}
