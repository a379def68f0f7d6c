/*
 * Minimal command that runs through Execute and reports whether it modifies state.
 */
namespace Zenleza.OC.Design.Common.LegacyFramework {
	public interface ICommand {
		bool ModifiesState { get; }
		void Execute();
	}
}
