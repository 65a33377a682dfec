/*
 * Base class for menu views. Start and Update are overridable no-ops, and each transition
 * coroutine ends after one frame unless a subclass overrides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIView : MonoBehaviour
{
    protected virtual void Start()
    {
        
    }

    protected virtual void Update()
    {
        
    }

    public virtual IEnumerator DoTransitionIn ()
    {
        yield return null;
    }

    public virtual IEnumerator DoTransitionOut()
    {
        yield return null;
    }
}
