/*
 * Adds no behaviour; it only holds the inspector-set index and flags that derived select buttons
 * pass into their events.
 */
using UnityEngine;
using WelbeVel.Events;

namespace Bus_UI
{
    public class SelectIdButton : OverrideButton
    {
        [SerializeField] protected int index;
        [SerializeField] protected bool addToCurrentIndex;
        [SerializeField] protected bool stopAtEnd;
    }   
}
