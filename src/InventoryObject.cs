/*
 * Every frame, keeps this object at the interactive agent singleton's position plus a fixed
 * offset.
 */
using UnityEngine;

public class InventoryObject : MonoBehaviour
{
    [SerializeField]
    private Vector3 offset;
	
	private void Update ()
    {
        transform.position = LocalSingletonBehaviour<KattyInteractiveAgent>.I.transform.position + offset;
	}
}
