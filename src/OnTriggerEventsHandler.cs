using UnityEngine;

/// <summary>
/// Edge trigger of a parking bay: remembers the collider inside it.
/// </summary>
public class OnTriggerEventsHandler : MonoBehaviour {

	private string result = string.Empty;

	void OnTriggerEnter(Collider other){
		result = other.name;
	}

	void OnTriggerExit(Collider other){
		if(other.name == result){
			result = string.Empty;
		}
	}

	public string GetResult(){
		return result;
	}
}
