/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Battle
{
    public class UserFlickScript : MonoBehaviour
    {
    }
}
