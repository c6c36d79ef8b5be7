using UnityEngine;
 
 
 
public class DrawGizmos : MonoBehaviour {
 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Draws a unit cube at this object and every child, because GetComponentsInChildren includes
	/// the parent's own transform.
	/// </summary>
	void OnDrawGizmos(){
		Transform[] childTransform = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform child in childTransform){
			Gizmos.DrawCube(child.position, Vector3.one);
		}
	}
}
