/*
 * Swaps the player's sprite on the object's SpriteRenderer, which is cached once in Start.
 */
using UnityEngine;
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS0414 // Field is assigned but its value is never used
#pragma warning disable 162
public class PlayerSpriteChange : MonoBehaviour {

    private SpriteRenderer MainSpriteRenderer;
    public Sprite upSprite;
    public Sprite rightSprite;
    public Sprite downSprite;
    void Start()
    {
        MainSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }


    /// <summary>
    /// Sets the down-facing sprite; MainSpriteRenderer is only assigned in Start, so this needs
    /// Start to have run.
    /// </summary>
    void ChangeStateToHold()
    {
        MainSpriteRenderer.sprite = downSprite;
    }

}
