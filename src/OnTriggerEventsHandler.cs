using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Edge trigger of a parking bay: remembers the colliders inside it.
/// </summary>
public class OnTriggerEventsHandler : MonoBehaviour {

	// Names of the colliders inside, so one leaving does not hide another still there.
	private List<string> inside = new List<string>();

	void OnTriggerEnter(Collider other){
		inside.Add(other.name);
	}

	void OnTriggerExit(Collider other){
		inside.Remove(other.name);
	}

	public string GetResult(){
		return inside.Count > 0 ? inside[inside.Count - 1] : string.Empty;
	}
}
