/*
 * Holds only a window prefab reference and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Home
{
    public class BtnColorFix : MonoBehaviour
    {
        public GameObject ColorFixWindowPrefab;

    }
}
