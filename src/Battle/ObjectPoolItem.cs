/*
 * Reuse flag for ObjectPool: an object is handed out again only while IsActive is false. OnActive
 * sets the flag and fires Active, and ReturnToPoolItem clears it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Battle
{
    public class ObjectPoolItem : MonoBehaviour
    {
        public UnityEvent Active = new UnityEvent();
        public bool IsActive = true;

        public void OnActive()
        {
            IsActive = true;
            Active.Invoke();
        }

        public void ReturnToPoolItem()
        {
            IsActive = false;
        }
    }
}
