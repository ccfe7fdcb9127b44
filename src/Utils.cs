/*
 * Math helpers for sprite depth ordering and quadratic Bezier curves.
 */
using UnityEngine;

public static class Utils {
  
	public static float SortSprite(float value){
		return -value * 0.001f;
	}
	
    /// <summary>
    /// With t 0.5 the point is 0.25 start + 0.5 control + 0.25 end.
    /// </summary>
    public static Vector3 GetBezier2Point(Vector3 start, Vector3 control, Vector3 end, float t){
		return (1f - t)*(1f - t)*start + 2f*t*(1f - t)*control + t*t*end;
	}
}
