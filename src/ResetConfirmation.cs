using UnityEngine;

/// <summary>
/// Reset confirmation over the options screen; on closing it gives input back to that screen.
/// </summary>
public class ResetConfirmation : MonoBehaviour {

	public void DestroyResetConfirmation(){
		if(GameObject.Find("TitleScreenSettings(Clone)")){
			GameObject.Find("TitleScreenSettings(Clone)").GetComponent<TitleScreenSettings>().enabled = true;
		}
		Destroy(gameObject);
	}
}
