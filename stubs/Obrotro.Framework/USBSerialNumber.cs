// Stand-in for USBSerialNumber of Obrotro.Framework (the maker's framework, not available). The real
// class reads the serial number of the USB device behind a drive (a dongle check); this plain
// stand-in finds no USB device, so no master dongle is ever matched.
namespace Obrotro.Framework
{
	public class USBSerialNumber
	{
		/// <summary>Serial number of the USB device behind the drive ("C:"); null when there is none.</summary>
		public string GetSerialNumberFromDriveLetter(string driveLetter)
		{
			return null;
		}
	}
}
