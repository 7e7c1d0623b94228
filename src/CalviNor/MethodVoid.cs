/*
 * A parameterless callback used for completion and update notices, as in CountDownTMPro,
 * GeneralPopupAnimation and Localization.
 */
namespace CalviNor
{
	public delegate void MethodVoid();
}
