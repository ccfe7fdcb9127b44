/*
 * Hit-tests screen points against the GraphicRaycaster on the object named Canvas2D, which is
 * looked up again on every call. Each method builds a PointerEventData with no EventSystem and
 * fills a list of RaycastResult. It then reduces that list in one of three ways: all hit objects,
 * the single active object with the highest depth, or whether a given object was hit. No state is
 * kept between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Проверка под тачем UI.
/// </summary>
public class PointOverUIChecker : LocalSingletonBehaviour<PointOverUIChecker>
{
    #region Методы
    /// <summary>
    /// Кидает луч в позицию тача и формирует список
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public List<GameObject> RaycastAll(Vector2 pos)
    {
        // GameObject.Find returns null when no active object is named Canvas2D, which makes
        // GetComponent throw.
        var m_Raycaster = GameObject.Find("Canvas2D").GetComponent<GraphicRaycaster>();
        var pointerEventData = new PointerEventData(null);
        pointerEventData.position = pos;
        var results = new List<RaycastResult>();
        m_Raycaster.Raycast(pointerEventData, results);
        List<GameObject> res = new List<GameObject>();
        foreach (RaycastResult r in results)
        {
            // Inactive objects are not filtered here, unlike in RaycastIt.
            res.Add(r.gameObject);
        }

        return res;
    }

    public GameObject RaycastIt(Vector2 pos)
    {
        var m_Raycaster = GameObject.Find("Canvas2D").GetComponent<GraphicRaycaster>();
        PointerEventData pointerEventData = new PointerEventData(null);
        pointerEventData.position = pos;
        List<RaycastResult> results = new List<RaycastResult>();
        m_Raycaster.Raycast(pointerEventData, results);

        // topIndex stays -1 when nothing is hit or every hit is inactive, and then null is
        // returned. Strict > keeps the earlier result on a tie: depths 3, 5, 5 select index 1.
        int topIndex = -1;
        var maxDepth = int.MinValue;
        for (int i = 0; i < results.Count; i++)
        {
            if (results[i].gameObject.activeSelf)
            {
                if (results[i].depth > maxDepth)
                {
                    topIndex = i;
                    maxDepth = results[i].depth;
                }
            }
        }

        return topIndex.Equals(-1) ? null : results[topIndex].gameObject;
    }

    public bool RaycastObj(Vector2 pos, GameObject obj)
    {
        var m_Raycaster = GameObject.Find("Canvas2D").GetComponent<GraphicRaycaster>();
        var pointerEventData = new PointerEventData(null);
        pointerEventData.position = pos;
        var results = new List<RaycastResult>();
        m_Raycaster.Raycast(pointerEventData, results);

        foreach (RaycastResult r in results)
        {
            if (r.gameObject == obj)
            {
                return true;
            }
        }

        return false;
    }
    #endregion
}
