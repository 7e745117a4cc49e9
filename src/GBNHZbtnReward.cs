using UnityEngine;

public class GBNHZbtnReward : MonoBehaviour
{
	/// <summary>
	/// Ends the loading state that the button shows while its reward ad loads: the spinner hides.
	/// </summary>
	public void EndLoading ()
	{
		foreach (rotate spinner in GetComponentsInChildren<rotate> ()) {
			spinner.gameObject.SetActive (false);
		}
	}
}
