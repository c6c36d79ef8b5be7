using UnityEngine;
using System;

/// <summary>
/// Saved game values in PlayerPrefs: each car's camera, each profile's coins, the last share's time.
/// </summary>
public class SaveManager : MonoBehaviour {

	/// <summary>
	/// Values go under car + "Camera" + index; car + "Camera" itself holds their count.
	/// </summary>
	public void SaveCarCamera(string car, params float[] values){
		for(int i = 0; i < values.Length; i++){
			PlayerPrefs.SetFloat(car + "Camera" + i, values[i]);
		}
		PlayerPrefs.SetInt(car + "Camera", values.Length);
	}

	public float[] GetCarCamera(string car){
		float[] values = new float[PlayerPrefs.GetInt(car + "Camera")];
		for(int i = 0; i < values.Length; i++){
			values[i] = PlayerPrefs.GetFloat(car + "Camera" + i);
		}
		return values;
	}

	public int GetCoins(int profile){
		return PlayerPrefs.GetInt("Coins" + profile);
	}

	public void SaveCoins(int coins, int profile){
		PlayerPrefs.SetInt("Coins" + profile, coins);
	}

	public void SaveTime(){
		PlayerPrefs.SetString("ShareTime", DateTime.UtcNow.Ticks.ToString());
	}

	/// <summary>
	/// "ShowFacebook" when nothing was shared yet or 24 hours have passed, else the whole hours
	/// left.
	/// </summary>
	public string GetTimeDifference(){
		if(!PlayerPrefs.HasKey("ShareTime")){
			return "ShowFacebook";
		}
		double hoursLeft = 24 - (DateTime.UtcNow - new DateTime(long.Parse(PlayerPrefs.GetString("ShareTime")))).TotalHours;
		if(hoursLeft <= 0){
			return "ShowFacebook";
		}
		return Math.Ceiling(hoursLeft).ToString();
	}
}
