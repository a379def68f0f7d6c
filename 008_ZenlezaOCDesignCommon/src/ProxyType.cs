/*
 * Distinguishes the two interview proxy kinds: questionnaire and tree.
 */
namespace Zenleza.OC.Design.Common {
	public enum ProxyType {
		Questionnaire,
		Tree,
	}
}
