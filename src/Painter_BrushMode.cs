/*
 * Defines two brush mode values, PAINT (0) and DECAL (1).
 */
using UnityEngine;

public enum Painter_BrushMode
{
    
	PAINT ,
	DECAL 
}
