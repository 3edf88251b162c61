namespace RalraTo {
	/// <summary>
	/// A store catalogue, handed to VirtualStorage.Initialize.
	/// </summary>
	public interface IVirtualAssets {
		VirtualItem[] GetVirtualItems ();
	}
}
