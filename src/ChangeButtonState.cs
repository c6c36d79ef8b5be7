/*
 * Swaps this object's texture each frame between normal, hover and click. The choice depends on
 * whether the click manager names this object as hovered and whether a button is pressed.
 */
using UnityEngine;

public class ChangeButtonState : MonoBehaviour
{
    public Texture2D normalTexture;
    public Texture2D hoverTexture;
    public Texture2D clickTexture;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (ProjectReferences.ClickManagerRef.GetHoverObjectName() == gameObject.name)
        {
                if (ProjectReferences.ClickManagerRef.ButtonPressed())
                {
                    // Compares before assigning so the same texture is not set again every frame.
                    if (gameObject.renderer.material.mainTexture != clickTexture)
                        gameObject.renderer.material.mainTexture = clickTexture;
                }
                else
                {
                    if (gameObject.renderer.material.mainTexture != hoverTexture)
                        gameObject.renderer.material.mainTexture = hoverTexture;
                }
            
        }
        else
        {
            if (gameObject.renderer.material.mainTexture != normalTexture)
                gameObject.renderer.material.mainTexture = normalTexture;
        }
    }
}
