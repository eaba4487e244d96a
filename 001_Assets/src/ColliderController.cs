/*
 * Caches the BoxColliders on this object and its children that share this object's layer, so
 * EnableCollider can switch them on or off together. Collect runs at Start and again whenever a
 * CellTable adds or removes cells.
 */
using UnityEngine;


public class ColliderController : MonoBehaviour
{
    void Start()
    {
        Collect();
    }
    
    BoxCollider[] _colliders;

    public void Collect()
    {
        BoxCollider[] array = GetComponentsInChildren<BoxCollider>();
        BoxCollider parentCollider = GetComponent<BoxCollider>();
        
        // Adds one extra slot for this object's own collider, which goes after the child
        // colliders.
        _colliders = new BoxCollider[parentCollider ? array.Length + 1 : array.Length];
        array.CopyTo(_colliders, 0);
        if (parentCollider)
        {
            _colliders[array.Length] = parentCollider;
        }
        
        for (int i = 0; i < _colliders.Length; ++i)
        {
            // Colliders on other layers are left as null entries, and EnableCollider skips them.
            if (_colliders[i].gameObject.layer != gameObject.layer)
            {
                _colliders[i] = null;
            }
        }
    }
    
    public void EnableCollider(bool enable)
    {
        if (_colliders != null)
        {
            for (int i = 0; i < _colliders.Length; ++i)
            {
                if (_colliders[i] != null)
                {
                    _colliders[i].enabled = enable;
                }
            }
        }
    }
}
