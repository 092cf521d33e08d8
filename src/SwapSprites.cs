/*
 * Swaps an Image's sprite to spriteToSwap on request, and by default records the starting sprite
 * in oriSprite at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapSprites : MonoBehaviour
{

    public Image image;
    public Sprite oriSprite;
    public Sprite spriteToSwap;

    public bool getOrispriteOnStart = true;

	void Start ()
    {
        if(getOrispriteOnStart)
        {
            oriSprite = image.sprite;
        }
	}

    public void swapSprite()
    {
        image.sprite = spriteToSwap;
    }
}
