namespace Velnelin.Core {
	public enum TransportStatus {
		/// <summary>
		/// Status reports progress, unlike Started, Completed and Error.
		/// </summary>
		Started = 0,
		Completed = 1,
		Error = 2,
		Status = 3
	}
}
