/*
 * Declares an empty MonoBehaviour that adds no fields or behaviour.
 */
using UnityEngine;
using Prime31;
 
 
public class IDStoreKitEventListener : MonoBehaviour
{
}
