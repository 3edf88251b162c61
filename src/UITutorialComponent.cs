/*
 * Forwards a UI trigger as a static event carrying this component's TutorialComponent type.
 */
using UnityEngine;

public class UITutorialComponent : MonoBehaviour {

    public TutorialComponent CompType;

    public static event System.Action<TutorialComponent> onComponentEvent;
    

    public void OnComponentEvent()
    {
        if (onComponentEvent != null)
        {
            onComponentEvent(CompType);
        }
    }

}
