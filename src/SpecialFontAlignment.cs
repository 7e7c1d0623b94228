using UnityEngine;

using CalviNor;
/// <summary>
/// Adjusts the pivot of the RectTransform by the pivot offset of the current localization font.
/// </summary>
public class SpecialFontAlignment : MonoBehaviour
{
	protected RectTransform rTransform;
	/// <summary>
	/// The original pivot is kept so that offsets are added to it, not piled up: (0.5,0.5) with
	/// offset (0,-0.1) always gives (0.5,0.4).
	/// </summary>
	protected Vector2 origPivot;
	protected bool mStarted;
	private void Awake ()
	{
		rTransform = GetComponent<RectTransform>();
		if(rTransform)
		{
			origPivot = rTransform.pivot;
		}
	}

	protected virtual void Start () 
	{ mStarted = true; OnLocalize(); }
	
	/// <summary>
	/// Register the delegate that is able to localize the UI.
	/// </summary>
	
	protected virtual void OnEnable ()
	{
		Localization.LocalizeUpdate += OnLocalize;
		
		// Before Start nothing runs here, because Start does the first update itself.
		if (mStarted) OnLocalize();
	}
	
	/// <summary>
	/// Unregister the delegate.
	/// </summary>
	
	protected virtual void OnDisable ()
	{
		Localization.LocalizeUpdate -= OnLocalize;
	}

	public virtual void OnLocalize ()
	{
		if(rTransform)
		{
			rTransform.pivot = new Vector2(origPivot.x + Localization.instance.currentFontPivotOffset.x, origPivot.y + Localization.instance.currentFontPivotOffset.y);
		}
	}
}
