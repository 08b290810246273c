namespace FwCore
{
	/// <summary>
	/// Marks the assembly whose embedded resource "FwCore.Firmwares.xsd" checks the manifests.
	/// </summary>
	public static class FirmwareLoader
	{
	}
}
