/*
 * Discovers DirectSound capture devices and turns each into a SoundInputDriver with one
 * SoundInputChannel per device channel, publishing the channels as data interfaces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Driver;
using Microsoft.DirectX.DirectSound;


namespace SoundCardInputDriver {
  public sealed class SoundInputEnumerator : Enumerator {
    /// <summary>
    /// Static, so discovery runs at most once per process across all enumerator instances; typeLock
    /// makes the check-and-set atomic.
    /// </summary>
    private static bool enumerated = false;
    private static object typeLock = new object();
    List<SoundInputDriver> soundInputDrivers = new List<SoundInputDriver>();

    public SoundInputEnumerator() { }
    public SoundInputEnumerator(IContainer container) : base(container) { }

    public override string ToString() {
      return "Sound Card Input Enumerator";
    }

    protected override void FindDevices() {
      lock (typeLock) {
        if (!enumerated) {
          enumerated = true;
        } else {
          return;
        }
      }

      CaptureDevicesCollection captureDevicesCollection
          = new CaptureDevicesCollection();

      // An empty collection ends discovery with no drivers.
      if (!captureDevicesCollection.MoveNext()) { return; }

      while (captureDevicesCollection.MoveNext()) {
        // Create sound input driver
        try {
          DeviceInformation captureDeviceInformation
              = (DeviceInformation)captureDevicesCollection.Current;
          SoundInputDriver driver = new SoundInputDriver(captureDeviceInformation);

          // Each channel is both exposed in dataInterfaces and registered on its driver, so the
          // driver includes it when computing the shared capture format.
          for (uint j = 0; j < (uint)driver.Channels; j++) {
            SoundInputChannel channel = new SoundInputChannel(driver, j);
            dataInterfaces.Add(channel);
            driver.RegisterSoundInputChannel(channel);
          }

          soundInputDrivers.Add(driver);

        } catch (NullReferenceException) {
        }
      }
      captureDevicesCollection.Reset();
    }
  }
}
