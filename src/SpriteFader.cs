/*
 * Sets a tk2d sprite's alpha from a tween callback hashtable, which holds the float alpha under
 * "value" and the sprite under "param".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteAlphaUpdater : MonoBehaviour
{
	public List<tk2dSprite> allWalls = new List<tk2dSprite>();

    public void UpdateSpriteAlpha(Hashtable parameter)
	{
        //get the parameters
        float value = (float)parameter["value"];
        // Both entries must be present with these types, or the casts or the color access below
        // throw.
        tk2dSprite sprite = (tk2dSprite)parameter["param"];

        //update the color
        Color c = sprite.color;
        // Only the alpha changes; the sprite's RGB is kept.
        c.a = value;
        sprite.color = c;
    }
}
