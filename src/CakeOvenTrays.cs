/*
 * Adds no members, so it behaves exactly as a plain BaseObject.
 */
using UnityEngine;

public class CakeOvenTrays : BaseObject
{
}
