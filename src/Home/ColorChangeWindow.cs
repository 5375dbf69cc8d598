/*
 * MonoBehaviour with no members, acting only as a component marker.
 */
using UnityEngine;
using Common;

namespace Home
{
    public class ColorChangeWindow : MonoBehaviour
    {

    }
}
