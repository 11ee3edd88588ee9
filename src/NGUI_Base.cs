/*
 * Base for panel scripts; NGUIManager.ReturnLast calls BackLastMenu, empty unless overridden.
 */
using UnityEngine;

public class NGUI_Base : MonoBehaviour {
	public string strNone = string.Empty;
	public virtual void BackLastMenu()
	{
	
	}
}
