namespace Velnelin.Core {
	/// <summary>
	/// Runnable has ability to start and to stop, that's it.
	/// </summary>
	public interface IRunnable {
		void Start();
		void Stop();

		/// <summary>
		/// Reports whether Start has been called without a later Stop.
		/// </summary>
		bool Started { get; }
	}
}
