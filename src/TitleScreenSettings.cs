using UnityEngine;

/// <summary>
/// Options screen; on closing it gives input back to the title screen under it.
/// </summary>
public class TitleScreenSettings : MonoBehaviour {

	public void DestroyTitleScreenSettings(){
		if(GameObject.Find("TitleScreen(Clone)")){
			GameObject.Find("TitleScreen(Clone)").GetComponent<TitleScreenManager>().enabled = true;
		}
		Destroy(gameObject);
	}
}
