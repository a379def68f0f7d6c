namespace Zenleza.OC.Design.Common {
	/// <summary>
	/// Provides access to a progress bar.
	/// </summary>
	public interface IProgressBarProvider {
		/// <summary>
		/// Absolute position of the bar, while IncrementProgressBar takes a relative amount.
		/// </summary>
		int CurrentProgressValue { get; set; }

		void IncrementProgressBar( int value );
	}
}
