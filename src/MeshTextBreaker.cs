using UnityEngine;

/// <summary>
/// Word wrap for TextMesh, measured with the mesh itself.
/// </summary>
public class MeshTextBreaker {

	/// <summary>
	/// Starts a new line before each word that would make the line wider than width; a single word
	/// wider than width keeps a line of its own.
	/// </summary>
	public static string breakTextToMatchWidth(string text, TextMesh textMesh, float width){
		string brokenText = string.Empty;
		string line = string.Empty;
		foreach(string word in text.Split(' ')){
			textMesh.text = line == string.Empty ? word : line + " " + word;
			if(line != string.Empty && textMesh.renderer.bounds.size.x > width){
				brokenText += line + "\n";
				line = word;
			}
			else{
				line = textMesh.text;
			}
		}
		textMesh.text = brokenText + line;
		return textMesh.text;
	}
}
